using System;
using System.Collections.Generic;
using System.Linq;
using _GetOverIt.Content._Programmers.Scripts.Character;
using Assets.game.commands;
using Assets.game.logic.adSkinnerBox;
using Assets.game.logic.ads;
using Assets.game.logic.account;
using Assets.game.logic.analytics;
using Assets.game.logic.starterpack;
using Assets.game.logic.weekBonus;
using Assets.game.model.levels;
using Assets.game.model.shared.award;
using Assets.game.model.shared.price;
using Assets.game.scenes.alertBox;
using Assets.game.scenes.facebookPromo;
using Assets.game.scenes.game;
using Assets.game.scenes.mainScrollView;
using Assets.game.scenes.pvpChooseMode;
using Assets.game.scenes.pvpGame;
using Assets.game.scenes.helpers;
using Assets.game.scenes.storeGrab;
using Assets.game.views.game;
using Assets.game.views.pvpSearchOpponent;
using DraneTro.Arch.View;
using DraneTro.Async;
using DraneTro.Unity;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using static DraneTro.Localization.StaticImport;

namespace Assets.game.scenes
{
    /// <summary>
    /// Popups open over the current screen, which keeps running and only loses focus, and close
    /// themselves through the router. Going to the background pauses the active scene; coming
    /// back resumes it.
    /// </summary>
    internal class AppRouter : Router<SceneBase>, IAppRouter
    {
        private int m_sceneCount;
        private MainScrollScene m_hub;
        private List<Action> m_hubPopups;

        public AppRouter()
        {
            Engine.applicationPause.Connect(OnApplicationPause);
        }

        internal void Drop()
        {
            Engine.applicationPause.Disconnect(OnApplicationPause);
        }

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

            return Alert(L("STARTERPACK_TITLE"), AwardsText(pack.awards), true, priceText, null).Then(button => button != AlertButton.Positive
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

        /// <summary>
        /// The chosen mode is saved under the key the level scenes read.
        /// </summary>
        public Future OpenChooseGameControl()
        {
            return Alert(L("GAME_CONTROL_TITLE"), L("GAME_CONTROL_MESSAGE"), false, L("GAME_CONTROL_JOYSTICK"), L("GAME_CONTROL_FINGER")).Then(button =>
                PlayerPrefs.SetInt(GameScene.PREFS_CONTROL_MODE_KEY, (int)(button == AlertButton.Positive ? GameControlMode.Joystick : GameControlMode.Finger)));
        }

        /// <summary>
        /// The door covers the screen while the level loads.
        /// </summary>
        public Future OpenPlayground(SingleGameBundle bundle)
        {
            var door = UIViews.Resolve<GameDoorView, GameDoorViewModel>(Defines.UI.GameDoor, new GameDoorViewModel());
            door.Show();
            SingleGameScene scene = null;
            SetScene(() => scene = new SingleGameScene(bundle));
            return scene.Load((progress, text) => { }).WhenComplete(() => door.HideAndDrop());
        }

        /// <summary>
        /// Closing grants the run's awards and goes home; the double button, offered unless the
        /// bundle forbids it, grants them once more after a rewarded ad.
        /// </summary>
        public Future OpenGameResult(GameResultBundle bundle)
        {
            var ads = Locator.Resolve<Ads>();
            var message = L("GAMERESULT_STARS", "old", bundle.oldStars, "new", bundle.newStars) + (bundle.awards.Any() ? "\n" + AwardsText(bundle.awards) : "");
            var canDouble = !bundle.forceNoGameDoubleAd && ads.IsGameDoubleRewardedReady;
            Func<AwardDef[], Future> grant = awards => Future.ForEach(awards, o => new GrantAwardCommand(o).Execute());

            return Alert(L("GAMERESULT_LEVEL_NUM", "level", bundle.levelNum), message, false, L("GAMERESULT_OK"), canDouble ? L("GAMERESULT_DOUBLE") : null)
                .Then(button => (button == AlertButton.Negative ? ads.ShowGameDoubleRewarded().Then(() => grant(Locator.Resolve<AdSkinnerBox>().PutAward(bundle.awards))) : Future.Value()).Catch<OperationCanceledException>(ex => { }))
                .Then(() => grant(bundle.awards))
                .Then(() => OpenHome());
        }

        /// <summary>
        /// The mode picker opens over the hub and connects, so the server's counts reach it.
        /// </summary>
        public Future OpenPvpChooseMode()
        {
            PushScene(() => new PvpChooseModeScene(), false);
            PvpManager.instance.Connect(Locator.Resolve<IAccount>().userName.value);
            return Future.Value();
        }

        public Future OpenNoEnergy()
        {
            return Alert(L("NO_ENERGY_TITLE"), L("NO_ENERGY_MESSAGE"), true, L("NO_ENERGY_OK"), null);
        }

        /// <summary>
        /// Leaving the mode picker disconnects, so the room is joined only after it has gone. The
        /// search screen shows while connecting and joining, and cancelling it leaves.
        /// </summary>
        public Future OpenPvpPlayground(PvpGameBundle bundle)
        {
            RouteBack(activeScene);
            var pvp = PvpManager.instance;
            var account = Locator.Resolve<IAccount>();
            PvpSearchOpponentView search = null;
            search = UIViews.Resolve<PvpSearchOpponentView, IPvpSearchOpponent>(Defines.UI.PvpSearchOpponent, new PvpSearchOpponent(() =>
            {
                pvp.LeaveRoomAndDisconnect();
                var layer = LayerMask.NameToLayer("Player");
                Physics.IgnoreLayerCollision(layer, layer, false);
                search.HideAndDrop();
            }));
            search.Show();
            return pvp.JoinRoom(account.userName.value).Then(() =>
            {
                search.HideAndDrop();
                var op = SceneManager.LoadSceneAsync(bundle.Level.Level);
                return Future.DoWhile(() => !op.isDone);
            }).Then(() =>
            {
                PhotonNetwork.Instantiate("pvp/Character", UnityEngine.Object.FindObjectOfType<StartPoint>().transform.position, Quaternion.identity);
                SetScene(() => new PvpGameSceneView(bundle, account, Locator.Resolve<IAnalytics>(), pvp));
            });
        }

        /// <summary>
        /// Closing the result grants its rating and awards, then goes home.
        /// </summary>
        public Future OpenPvpGameResult(PvpGameResultBundle result)
        {
            var title = result.position > 0 ? L("PVP_RESULT_PLACE", "place", result.position) : L("PVP_RESULT_NOT_FINISHED");
            var message = L("PVP_RESULT_REWARD", "rating", result.rating, "gold", result.awards.Sum(o => o.amount));
            return Alert(title, message, true, L("PVP_RESULT_OK"), null).Then(button =>
            {
                Locator.Resolve<IAccount>().AddRating(result.rating);
                return Future.ForEach(result.awards, o => new GrantAwardCommand(o).Execute());
            }).Then(() => OpenHome());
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

        private static string AwardsText(IEnumerable<AwardDef> awards)
        {
            return string.Join("\n", awards.Select(o => L("AWARD_AMOUNT", "num", o.amount) + " " + (string.IsNullOrEmpty(o.awardKey) ? o.type.GetAwardTypeKey() : o.awardKey)));
        }

        private Future Popup<TScene>(Func<Action, TScene> create) where TScene : SceneBase
        {
            var completer = new Completer();
            TScene scene = null;
            Action open = () => PushScene(() => scene = create(() => RouteBack(scene)), false, completer.Complete);
            if (m_hubPopups != null)
                m_hubPopups.Add(open);
            else
                open();
            return completer.future;
        }

        private void OnApplicationPause(params object[] args)
        {
            if (m_sceneCount > 0)
                activeScene.ApplySceneEvent((bool)args[0] ? SceneEvent.Pause : SceneEvent.Resume);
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
