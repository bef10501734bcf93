/*
 * Builds the home page of the menu: single player and PvP buttons, the next level number and
 * tutorial progress. These are atoms computed from the account, the level repository and the
 * tutorial logic. The constructor sets the header, creates the view, wires the Facebook button to
 * the router and starts the week bonus flow. Back either exits at once or asks first, depending on
 * the SDK's exitGame content switch.
 */
using System;
using System.Linq;
using Assets._GetOverIt.Content._Programmers.Scripts.Utils;
using Assets.game.logic.account;
using Assets.game.logic.analytics;
using Assets.game.logic.levelsRepo;
using Assets.game.logic.tutorialChapter;
using Assets.game.logic.weekBonus;
using Assets.game.model.levels;
using Assets.game.views.alertBox;
using Assets.game.views.mainMenu;
using DraneTro.Async;
using DraneTro.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.scenes.main
{
    internal class MainMenuScene : SingleViewScene<MainMenuView, IMainMenuModel>
    {
        public override string analyticsName { get { return "MainMenuScreen"; } }

        private readonly WeekBonus m_weekBonus = Locator.Resolve<WeekBonus>();
        private readonly IAccount  m_account   = Locator.Resolve<IAccount>();
        private readonly IAnalytics m_analytics = Locator.Resolve<IAnalytics>();
        
        private readonly TutorialChapterLogic _tutorialChapterLogic = Locator.Resolve<TutorialChapterLogic>();
        private readonly LevelsRepo _levelsRepo  = Locator.Resolve<LevelsRepo>();
        

        //--------------------------------------------------------------------------------------------------------------

        

        public MainMenuScene(Transform parent = null)
        {
            SetHeader(new HeaderState
            {
                back     = false,
                gold     = true,
                ticket   = true,
                energy   = true,
                settings = true,
                footer   = true
            });

            CreateView(Defines.UI.MainMenu, CreateMainMenuModel(), parent);
            // The Facebook button is looked up by child name on the created view, so this must run
            // after CreateView.
            view.transform.FindChild("FacebookButton").GetComponent<Button>().onClick.AddListener(() => router.OpenFacebookPromo());

            var future = Future.Value();

            // A day of 0 activates the next bonus before the claim check below, so the week bonus
            // popup can open on the first visit.
            if(m_weekBonus.currentDay.value == 0)
                m_weekBonus.ActivateNextBonus();

            if(m_weekBonus.canGetNextBonus.value)
                future = future.Then(() => router.OpenWeekBonus());
        }

        //--------------------------------------------------------------------------------------------------------------

        protected override void OnBack()
        {
            var title = DraneTro.Localization.Localization.Localize("EXITGAME_POPUP_TITLE");
            var msg = DraneTro.Localization.Localization.Localize("EXITGAME_POPUP_DESC");
            var positiveButton = DraneTro.Localization.Localization.Localize("EXITGAME_POPUP_OK");
            var negativeButton = DraneTro.Localization.Localization.Localize("EXITGAME_POPUP_NO");

            // When the SDK reports the exitGame content as removed, the game exits without
            // confirmation. Otherwise it exits only if the alert resolves to the Negative button.
            if (UE.ASDK.instance.removeGameContent("exitGame"))
            {
                UE.ASDK.instance.exitGame("MainMenu");
            }
            else
            {
                router.Alert(title, msg, true, negativeButton, positiveButton).Then(button => { if (button == AlertButton.Negative) UE.ASDK.instance.exitGame("MainMenu"); });
            }
        }

        //--------------------------------------------------------------------------------------------------------------

        private IMainMenuModel CreateMainMenuModel()
        {
            // Flattens every chapter's levels into one array in chapter order, so an index in it
            // is the overall level position.
            var allLevels = Atom.Func(() => _levelsRepo.GetChapters().SelectMany(c => c.levels).ToArray());

            // The next level is the one whose key matches the last entry of the account's unlocked
            // levels. It is null if no level has that key.
            var nextLevel = Atom.Func(() =>
            {
                var unlockedLevels = m_account.levels.value;  // your unlocked levels
                return allLevels.value.FirstOrDefault(l => l.key == unlockedLevels.Last());
            });

            // One-based position: a level at index 4 gives 5, and a null or unknown level gives
            // IndexOf -1 and so 0.
            var nextLevelNum = Atom.Func(() => Array.IndexOf(allLevels.value, nextLevel.value) + 1);

            var playSinglePlayerAction = new Action(() =>
            {
                m_analytics.FirstInteraction("play_single");
                // Without a matching level the tap is still recorded for analytics, but nothing
                // opens.
                if (nextLevel.value != null)
                {
                    GEvents.MainMenu.ButtonPressed.DispatchImmediate("play_buttonsingle");

                    router.OpenPlayground(new SingleGameBundle(nextLevel.value, nextLevelNum.value));
                }
            });

            var playMultiPlayerAction = new Action(() =>
            {
                // PvP opens only after the tutorial chapter is completed; the first-interaction
                // event is sent either way.
                if (_tutorialChapterLogic.isCompleted)
                {
                    m_analytics.FirstInteraction("play_pvp");
                    GEvents.MainMenu.ButtonPressed.DispatchImmediate("play_buttonmultiplayer");
                    router.OpenPvpChooseMode();
                }
                else
                {
                    m_analytics.FirstInteraction("play_pvp");
                }
            });
            
            

            var level = Atom.Func(()=>nextLevelNum.value.ToString());
            var pvpLocked = Atom.Func(()=>_tutorialChapterLogic.isCompleted == false);
            // Produces text such as "3/10" from the completed and total tutorial levels.
            var tutorialProgress = Atom.Func(() =>
            {
                return $"{_tutorialChapterLogic.completedLevels}/{_tutorialChapterLogic.totalLevels}";
            });

            return new MainMenuModel(
                playSinglePlayerAction,
                playMultiPlayerAction,
                tutorialProgress,
                pvpLocked,
                level
            );
        }
    }
}
