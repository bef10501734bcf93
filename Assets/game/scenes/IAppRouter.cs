/*
 * Contract that scenes and models use to open screens and popups. Each call returns a Future, and
 * the set, collection and ad-bonus code chains later steps on it with Then.
 */
using Assets.game.model.levels;
using Assets.game.model.shared.award;
using Assets.game.scenes.pvpGame;
using DraneTro.Async;

namespace Assets.game.scenes
{
    /// <summary>
    /// Opens the app's screens; a popup's future completes once the popup has closed.
    /// </summary>
    public interface IAppRouter
    {
        /// <summary>
        /// The future carries the AlertButton the user chose.
        /// </summary>
        Future<AlertButton> Alert(string title, string message, bool cancellable, string positive, string negative);
        Future NameInputAlert();
        Future OpenGrab(string title, AwardDef award, bool overlay);
        Future OpenWeekBonus();
        Future OpenStarterpack();
        Future OpenHome();
        Future OpenSets();
        Future OpenFacebookPromo();
        Future OpenPlayground(SingleGameBundle bundle);
        Future OpenChooseGameControl();
        Future OpenGameResult(GameResultBundle bundle);
        Future OpenPvpChooseMode();
        Future OpenNoEnergy();
        Future OpenPvpPlayground(PvpGameBundle bundle);
        Future OpenPvpGameResult(PvpGameResultBundle result);
        /// <summary>
        /// SceneBase.OnBack calls this with the scene itself and ignores the bool result.
        /// </summary>
        bool RouteBack(SceneBase scene);
    }
}
