/*
 * Flags for the header and footer elements a scene shows; SceneBase passes them to
 * IAppContext.ShowHeader.
 */
namespace Assets.game.scenes
{
    public class HeaderState
    {
        public bool back;
        public bool gold;
        public bool ticket;
        public bool energy;
        public bool settings;
        public bool footer;
    }
}
