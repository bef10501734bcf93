using DraneTro.Arch.View;
namespace Assets.game.views.game
{
    /// <summary>
    /// Animated overlay whose model carries no data.
    /// </summary>
    public sealed class GameDoorView : UIAnimatedView<GameDoorViewModel>
    {
    }
    public class GameDoorViewModel
    {
    }
}
