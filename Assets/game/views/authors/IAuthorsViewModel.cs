/*
 * Empty interface used only as the model type for an authors view.
 */
namespace Assets.game.views.authors
{
    public interface IAuthorsViewModel
    {
    }
}
