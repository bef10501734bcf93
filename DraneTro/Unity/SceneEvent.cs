/*
 * Enter, Leave and Drop share the values of Focus, Unfocus and Destroy.
 */
namespace DraneTro.Unity {
    public enum SceneEvent {
        Focus,
        Unfocus,
        Pause,
        Resume,
        Destroy,
        Enter = Focus,
        Leave = Unfocus,
        Drop = Destroy,
    }
}
