/*
 * In-level HUD. Buttons forward to the model's jump, pause and settings actions, and Render hands
 * the sub-models to the chest, the gold counter and the joystick. Update polls two functions
 * supplied from outside to drive the time bar and the star icons. Other code reaches the child
 * views through the accessors and toggles jumping and the tutorial finger.
 */
using System;
using Assets.game.views.currencies;
using DraneTro.Arch.View;
using DraneTro.ViewTools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.views.game
{
    /// <summary>
    /// The level's HUD. The time bar and the stars follow their functions every frame.
    /// </summary>
    public class GameView : UIAnimatedView<IGameViewModel>
    {
        public GameChestView m_chest;
        public CurrencyView m_gold;
        public GameQueryView m_query;
        public GameJoystickView m_joystick;
        public Slider m_timeBar;
        public GameObject[] m_stars;
        public GameObject m_tutorialMoveFinger;
        public Button m_jumpButton;
        public Button m_pauseButton;
        public Button m_settingsButton;

        /// <summary>
        /// Supplied through SetTime; while it is null, Update leaves the time bar untouched.
        /// </summary>
        private Func<float> m_time;
        /// <summary>
        /// Supplied through SetStars and polled every frame once it is set.
        /// </summary>
        private Func<int> m_starsCount;

        public IGameChestView chest { get { return m_chest; } }
        public CurrencyView gold { get { return m_gold; } }
        public GameQueryView query { get { return m_query; } }
        public IGameJoystickView joystick { get { return m_joystick; } }
        public bool isTutorialMoveFingerActive { get { return m_tutorialMoveFinger.activeSelf; } }

        protected override void Awake()
        {
            base.Awake();
            m_jumpButton.Click(() => model.onJump);
            m_pauseButton.Click(() => model.onPause);
            m_settingsButton.Click(() => model.onSettings);
        }

        protected override void Render()
        {
            base.Render();
            m_chest.model = model.chest;
            m_gold.model = model.gold;
            m_joystick.model = model.joystick;
        }

        void Update()
        {
            if (m_time != null) m_timeBar.value = m_time();
            // Without a stars function, the star icons keep their last state.
            if (m_starsCount == null) return;
            var stars = m_starsCount();
            // Turns on the first icons up to the count: with 3 icons and 2 stars, icons 0 and 1
            // show and icon 2 hides, while a count of zero or less hides them all.
            for (int i = 0; i < m_stars.Length; i++)
                m_stars[i].SetActive(i < stars);
        }

        public void SetTime(Func<float> time) => m_time = time;

        public void SetStars(Func<int> stars) => m_starsCount = stars;

        /// <summary>
        /// This only changes interactable, so the button stays visible while it is disabled.
        /// </summary>
        public void SetCanJump(bool canJump) => m_jumpButton.interactable = canJump;

        public void SetTutorialMoveFingerActive(bool active) => m_tutorialMoveFinger.SetActive(active);
    }
}
