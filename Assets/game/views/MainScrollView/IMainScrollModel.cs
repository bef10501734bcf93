/*
 * Empty interface that serves only as the model type for the main scroll view.
 */
namespace Assets.game.views.MainScrollView
{
    public interface IMainScrollModel
    {
    }
}
