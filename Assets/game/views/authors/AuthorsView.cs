/*
 * An animated authors view with no members beyond its base class.
 */
using DraneTro.Arch.View;

namespace Assets.game.views.authors
{
    public sealed class AuthorsView : UIAnimatedView<IAuthorsViewModel>
    {
        
    }
    
}
