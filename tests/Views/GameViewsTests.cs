/*
 * Builds the game's UI prefabs through UIViews.Resolve with hand-made models, then checks what
 * they show and which model callbacks taps reach. Tests record tapped actions in the shared taps
 * list, change atoms, then step frames with Frames. Several assertions show that an atom change
 * stays invisible until a frame runs. The tests cover the footer panel, preloader, PvP mode
 * chooser, opponent search and main menu, including its Chinese labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.game;
using Assets.game.views.footerPanel;
using Assets.game.views.mainMenu;
using Assets.game.views.preloader;
using Assets.game.views.pvpChooseMode;
using Assets.game.views.pvpSearchOpponent;
using DraneTro.Arch.View;
using DraneTro.Async;
using TMPro;
using UE;
using UnityEngine;
using Xunit;

namespace Tests.Views {
    public class GameViewsTests : TestBase {
        readonly List<string> taps = new List<string>();

        /// <summary>
        /// These helpers find a child by a slash-separated path under the view.
        /// </summary>
        static string Text(Component view, string path) => view.transform.Find(path).GetComponent<TMP_Text>().text;
        static bool Active(Component view, string path) => view.transform.Find(path).gameObject.activeSelf;
        static void Tap(Component view, string path) => Host.Tap(view.transform.Find(path).gameObject);

        [Fact]
        public void FooterButtonsCallTheModelAndBadgesFollowTheAtoms() {
            IMutableAtom<string> sets = Atom.Value(""), spins = Atom.Value("2");
            var bonus = Atom.Value(false);
            var view = UIViews.Resolve<FooterPanelView, IFooterPaneModel>("prefabs/ui/FooterPanel", new FooterPanelModel {
                onShopClick = () => taps.Add("shop"), onSetsClick = () => taps.Add("sets"), onPlayClick = () => taps.Add("play"),
                onCollectionClick = () => taps.Add("collection"), onRouletteClick = () => taps.Add("roulette"),
                newSets = sets, canSpin = spins, newBonus = bonus });
            view.Show();
            foreach(var name in new[] { "shopButton", "SetsButton", "playButton", "collectionButton", "rouletteButton" })
                Tap(view, name);
            Assert.Equal(new[] { "shop", "sets", "play", "collection", "roulette" }, taps);
            Assert.Equal("2", view.m_spinCount.text);
            // An empty newSets string keeps the new-sets badge hidden.
            Assert.False(view.m_newSetsGroup[0].activeSelf);

            sets.value = "3";
            spins.value = "";
            bonus.value = true;
            // Atom changes do not reach the view until a frame runs, so the spin count still shows
            // the old value here.
            Assert.Equal("2", view.m_spinCount.text);
            Frames(1);
            Assert.Equal("3", view.m_newSets.text);
            Assert.True(view.m_newSetsGroup[0].activeSelf);
            // After one frame, the empty canSpin string has hidden the spin animation, while the
            // new sets count and the bonus flag show their groups.
            Assert.False(view.m_spinAnimRoot[0].activeSelf);
            Assert.True(view.m_storeNewBonusGroup[0].activeSelf);

            view.m_collectionButton.transform.localPosition = new Vector3(300, 0, 0);
            // A null index hides the toggle. Index 3 shows it, and three frames later it sits at
            // the collection button's x of 300, within two decimal places.
            view.OnScroll(null);
            Assert.False(view.Toggle.gameObject.activeSelf);
            view.OnScroll(3);
            Frames(3);
            Assert.True(view.Toggle.gameObject.activeSelf);
            Assert.Equal(300f, view.Toggle.localPosition.x, 2);
        }

        [Fact]
        public void PreloaderBarMovesAtItsSpeedAndAuthAnswersOnce() {
            var progress = Atom.Value(50);
            var view = UIViews.Resolve<PreloaderView, IPreloaderViewModel>("prefabs/ui/Preloader", new PreloaderViewModel { progress = progress });
            view.m_progress.maxValue = 100;
            view.Show();
            Frames(1);
            // With a maximum of 100 and a target of 50, each 0.1 s frame moves the bar by 20. So
            // it reads 20 after one frame, and a third frame would reach 60 but stops at 50.
            Assert.Equal(20f, view.m_progress.value, 3);
            Frames(2);
            Assert.Equal(50f, view.m_progress.value, 3);

            var answers = new List<bool>();
            view.ShowAuth(answers.Add);
            Assert.True(view.m_authRoot.activeSelf);
            Assert.False(view.m_loadingRoot.activeSelf);
            // The auth tap answers true and uses up the callback, so the play tap right after it
            // adds nothing. A second ShowAuth arms it again, and play then answers false.
            Host.Tap(view.m_authButton.gameObject);
            Host.Tap(view.m_playButton.gameObject);
            view.ShowAuth(answers.Add);
            Host.Tap(view.m_playButton.gameObject);
            Assert.Equal(new[] { true, false }, answers);

            view.SetAds(true);
            // ShowLoading hides the auth panel and also the ads lock, even right after
            // SetAds(true).
            view.ShowLoading();
            Assert.False(view.m_authRoot.activeSelf);
            Assert.False(view.m_adsLock.activeSelf);
            Assert.True(view.m_loadingRoot.activeSelf);
        }

        [Fact]
        public void PvpChooseModeShowsLockedAndUnlockedModesAndTheirActions() {
            // Only race is unlocked. The locked items carry the lockText shown inside their
            // lockedRoot.
            var view = UIViews.Resolve<PvpChooseModeView, PvpChooseMode>(Defines.UI.PvpChooseMode, new PvpChooseMode {
                userName = "Ann", rating = "1200", stats = "3/5", onEditProfile = () => taps.Add("edit"),
                race = new PvpChooseModeItem(Key.Of("race")) { unlocked = true, onTap = () => taps.Add("race") },
                deadRace = new PvpChooseModeItem(Key.Of("deadRace")) { lockText = "Level 5" },
                royalRace = new PvpChooseModeItem(Key.Of("royalRace")) { lockText = "Level 9" } });
            view.Show();
            Assert.Equal("Ann 1200 3/5", Text(view, "userName") + " " + Text(view, "ratingText") + " " + Text(view, "statsText"));
            Assert.True(Active(view, "race/unlockedRoot"));
            Assert.False(Active(view, "race/lockedRoot"));
            Assert.True(Active(view, "deadRace/lockedRoot"));
            Assert.False(Active(view, "deadRace/unlockedRoot"));
            Assert.Equal("Level 9", Text(view, "royalRace/lockedRoot/lockText"));
            Tap(view, "race/buttons0");
            Tap(view, "deadRace/buttons0");
            Tap(view, "editProfileButton");
            // Tapping the locked deadRace button records nothing, so only race and edit appear.
            Assert.Equal(new[] { "race", "edit" }, taps);
        }

        [Fact]
        public void SearchOpponentCountsSecondsAndRestartsWithANewModel() {
            // The null cancel action is never tapped in this first model.
            var view = UIViews.Resolve<PvpSearchOpponentView, IPvpSearchOpponent>("prefabs/pvpSearchOpponent/PvpSearchOpponent", new PvpSearchOpponent(null));
            view.Show();
            // Four 0.25 s frames make one second, so the timer reads 1, then 2 after four more.
            Frames(4, 0.25f);
            Assert.Equal("1", Text(view, "timerText"));
            Frames(4, 0.25f);
            Assert.Equal("2", Text(view, "timerText"));
            // Assigning a new model sets the timer back to 0 at once, without a frame.
            view.model = new PvpSearchOpponent(() => taps.Add("cancel"));
            Assert.Equal("0", Text(view, "timerText"));
            Frames(4, 0.25f);
            Assert.Equal("1", Text(view, "timerText"));
            Tap(view, "cancelButton");
            Assert.Equal(new[] { "cancel" }, taps);
        }

        [Fact]
        public void MainMenuButtonsRootsLabelsAndEventOnEachRender() {
            var log = new List<string>();
            Application.LogCallback onLog = (message, stack, type) => log.Add(message);
            // The log handler is attached only around creation and around the re-render, so it
            // counts the MainMenu events those two points raise.
            Application.logMessageReceived += onLog;
            var locked = Atom.Value(true);
            var view = UIViews.Resolve<MainMenuView, IMainMenuModel>(Defines.UI.MainMenu,
                new MainMenuModel(() => taps.Add("play"), () => taps.Add("pvp"), Atom.Value("Level 3"), locked, Atom.Value("12")));
            Application.logMessageReceived -= onLog;
            view.gameObject.SetActive(true);
            Host.Tap(view.m_playButton.gameObject);
            Host.Tap(view.m_pvpButton.gameObject);
            Assert.Equal(new[] { "play", "pvp" }, taps);
            Assert.True(view.pvpLockedRoot.activeSelf);
            Assert.False(view.pvpUnlockedRoot.activeSelf);
            // The WorldNum label shows the word Level, separate from the model's lock text and
            // counter.
            Assert.Equal("Level 3 12 Level", view.pvpLockText.text + " " + view.pveCounterText.text + " " + Text(view, "playButton/Image/WorldNum"));

            Application.logMessageReceived += onLog;
            locked.value = false;
            Frames(1);
            Application.logMessageReceived -= onLog;
            Assert.False(view.pvpLockedRoot.activeSelf);
            Assert.True(view.pvpUnlockedRoot.activeSelf);
            // One event is logged at the first render and one when unlocking triggers the next
            // render, which gives two.
            Assert.Equal(2, log.Count(m => m == "ASDK.onEvent MainMenu"));
        }

        [Fact]
        public void MainMenuLabelsAreChineseWhenTheSdkSaysSo() {
            // Adding isChinese to ASDK.on switches the label texts, which resolving alone already
            // applies, with no Show or frame.
            ASDK.on.Add("isChinese");
            var view = UIViews.Resolve<MainMenuView, IMainMenuModel>(Defines.UI.MainMenu,
                new MainMenuModel(null, null, Atom.Value(""), Atom.Value(false), Atom.Value("")));
            Assert.Equal("关卡 福利 免费", Text(view, "playButton/Image/WorldNum") + " " + Text(view, "FacebookButton/Text_Bonus") + " " + Text(view, "FacebookButton/Text_Free"));
        }
    }
}
