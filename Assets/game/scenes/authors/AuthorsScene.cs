/*
 * Shows the authors screen as one view with a fresh view model, under a header whose only enabled
 * control is the back button.
 */
using Assets.game.views.authors;
using DraneTro.Unity;

namespace Assets.game.scenes.authors
{
    internal class AuthorsScene : SingleViewScene<AuthorsView, IAuthorsViewModel>
    {
        public AuthorsScene()
        {
            SetHeader(new HeaderState
            {
                back = true,
                gold = false,
                ticket = false,
                settings = false
            });
            
            CreateView(Defines.UI.Authors, new AuthorsViewModel());
        }
    }
}
