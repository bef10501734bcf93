using System;
using System.Collections.Generic;
using System.Linq;
using Assets.game.commands;
using Assets.game.logic.starterpack;
using Assets.game.logic.weekBonus;
using Assets.game.model.levels;
using Assets.game.model.shared.award;
using Assets.game.model.shared.price;
using Assets.game.scenes.alertBox;
using Assets.game.scenes.facebookPromo;
using Assets.game.scenes.mainScrollView;
using Assets.game.scenes.helpers;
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
        private MainScrollScene m_hub;
        private List<Action> m_hubPopups;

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

        /// <summary>
        /// Lists the current pack's awards with its price on the buy button; one payment grants
        /// every award.
        /// </summary>
        public Future OpenStarterpack()
        {
            var pack = Locator.Resolve<Starterpack>().currentItem;
            var price = PriceDef.NewReal();
            var priceText = new PriceHelper().GetLocalizedPrice(pack.key, price);
            var awards = string.Join("\n", pack.awards.Select(o => L("AWARD_AMOUNT", "num", o.amount) + " " + (string.IsNullOrEmpty(o.awardKey) ? o.type.GetAwardTypeKey() : o.awardKey)));

            return Alert(L("STARTERPACK_TITLE"), awards, true, priceText, null).Then(button => button != AlertButton.Positive
                ? Future.Value()
                : Locator.Resolve<IAppContext>().ExecuteCommand(new BuyItemCommand(pack.key, price, pack.awards[0])).Then(result => result == BuyItemCommandResult.Full
                    ? Future.ForEach(pack.awards.Skip(1), o => new GrantAwardCommand(o).Execute())
                    : Future.Value()));
        }

        public Future OpenHome()
        {
            return OpenHub(ScreenType.Home);
        }

        public Future OpenSets()
        {
            return OpenHub(ScreenType.Sets);
        }

        /// <summary>
        /// A hub already open is brought back to the top and paged; otherwise a new hub replaces
        /// every screen, loads its backdrop and then pages. Popups its pages open while it is
        /// built open over it once it is in place.
        /// </summary>
        internal Future OpenHub(ScreenType screen, ProgressHandler progress = null)
        {
            if (m_hub != null)
            {
                while (activeScene != m_hub)
                    RouteBack(activeScene);
                m_hub.GoToScreen(screen);
                return Future.Value();
            }

            MainScrollScene hub = null;
            m_hubPopups = new List<Action>();
            SetScene(() => hub = m_hub = new MainScrollScene());
            var popups = m_hubPopups;
            m_hubPopups = null;
            popups.ForEach(o => o());
            return hub.Load(progress ?? ((value, text) => { })).Then(() => hub.GoToScreen(screen));
        }

        public Future OpenFacebookPromo()
        {
            var completer = new Completer();
            PushScene(() => new FacebookPromoScene(), true, completer.Complete);
            return completer.future;
        }

        public Future OpenPlayground(SingleGameBundle bundle)
        {
            throw new NotSupportedException("issue 9: the level");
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
            Action open = () => PushScene(() => scene = create(() => RouteBack(scene)), true, completer.Complete);
            if (m_hubPopups != null)
                m_hubPopups.Add(open);
            else
                open();
            return completer.future;
        }

        protected override void OnCreated(SceneBase scene)
        {
            m_sceneCount++;
        }

        protected override void OnDropped(SceneBase scene)
        {
            m_sceneCount--;
            if (scene == m_hub)
                m_hub = null;
        }
    }
}
