/*
 * An authors view model implementing its interface, with no members.
 */
namespace Assets.game.views.authors
{
    public class AuthorsViewModel : IAuthorsViewModel
    {

    }
}
