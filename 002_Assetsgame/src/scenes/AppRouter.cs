using System;
using Assets.game.commands;
using Assets.game.logic.weekBonus;
using Assets.game.model.shared.award;
using Assets.game.scenes.alertBox;
using Assets.game.scenes.storeGrab;
using DraneTro.Async;
using DraneTro.Unity;
using static DraneTro.Localization.StaticImport;

namespace Assets.game.scenes
{
    /// <summary>
    /// Popups open as overlays over the current screen and close themselves through the router.
    /// </summary>
    internal class AppRouter : Router<SceneBase>, IAppRouter
    {
        private int m_sceneCount;

        //--------------------------------------------------------------------------------------------------------------

        public Future<AlertButton> Alert(string title, string message, bool cancellable, string positive, string negative)
        {
            var result = AlertButton.Close;
            return Popup(close => new AlertBoxScene(title, message, cancellable, positive, negative, AlertMode.Default, button =>
            {
                result = (AlertButton)button;
                close();
            })).Then(() => Future.Value(result));
        }

        public Future NameInputAlert()
        {
            return Popup(close => new NameAlertBox(close));
        }

        public Future OpenGrab(string title, AwardDef award, bool overlay)
        {
            return Popup(close => new StoreGrabScene(title, award, close, overlay));
        }

        /// <summary>
        /// Today's award is claimed and granted before its grab screen opens; with nothing to
        /// claim nothing opens.
        /// </summary>
        public Future OpenWeekBonus()
        {
            var weekBonus = Locator.Resolve<WeekBonus>();
            if (!weekBonus.canGetNextBonus.value)
                return Future.Value();

            var award = weekBonus.award;
            weekBonus.Claim();
            return new GrantAwardCommand(award).Execute().Then(() => OpenGrab(L("YOUR_AWARD"), award, true));
        }

        public Future OpenStarterpack()
        {
            throw new NotImplementedException();
        }

        public Future OpenHome()
        {
            throw new NotSupportedException("issue 8: the hub");
        }

        public Future OpenSets()
        {
            throw new NotSupportedException("issue 8: the hub");
        }

        public Future OpenChooseGameControl()
        {
            throw new NotSupportedException("issue 9: the level");
        }

        public Future OpenPvpChooseMode()
        {
            throw new NotSupportedException("issue 10: PvP");
        }

        public Future OpenNoEnergy()
        {
            throw new NotSupportedException("issue 10: PvP");
        }

        /// <summary>
        /// The device back key goes to the scene on top.
        /// </summary>
        internal void Back()
        {
            if (m_sceneCount > 0)
                activeScene.Back();
        }

        //--------------------------------------------------------------------------------------------------------------

        private Future Popup<TScene>(Func<Action, TScene> create) where TScene : SceneBase
        {
            var completer = new Completer();
            TScene scene = null;
            PushScene(() => scene = create(() => RouteBack(scene)), true, completer.Complete);
            return completer.future;
        }

        protected override void OnCreated(SceneBase scene)
        {
            m_sceneCount++;
        }

        protected override void OnDropped(SceneBase scene)
        {
            m_sceneCount--;
        }
    }
}
