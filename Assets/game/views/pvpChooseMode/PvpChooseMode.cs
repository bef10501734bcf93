/*
 * Binds the PvP mode-selection screen: Render copies the player's name, rating and stats texts
 * from the model and passes the three mode entries to their item views. The edit-profile button
 * forwards taps to the model's callback. Awake hides any panel named "RaceSpeep Panel" under this
 * view.
 */
using System;
using DraneTro;
using DraneTro.Arch.View;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.views.pvpChooseMode
{
    public class PvpChooseModeView : UIAnimatedView<PvpChooseMode>
    {
        [Header("Texts")]
        [SerializeField, NotNull]
        TMP_Text m_userName = null;

        [SerializeField, NotNull]
        TMP_Text m_ratingText = null;

        [SerializeField, NotNull]
        TMP_Text m_statsText  = null;

        [Header("Buttons")]
        [SerializeField, NotNull]
        Button m_editProfileButton = null;

        [Header("items"), SerializeField, NotNull]
        private PvpChooseModeItemView m_race = null;

        [SerializeField, NotNull]
        private PvpChooseModeItemView m_deadRace = null;
        [SerializeField, NotNull]
        private PvpChooseModeItemView m_royalRace = null;

        protected override void Awake()
        {
            m_editProfileButton.Click(() => model.onEditProfile);
            #region Race Mod
            // GetComponentsInChildren with no arguments returns only active objects, including
            // this one, so only a "RaceSpeep Panel" that is active at Awake is hidden.
            foreach (Transform t1 in this.gameObject.GetComponentsInChildren<Transform>())
            {
                if (t1 != null)
                {
                    if (t1.name.Equals("RaceSpeep Panel"))
                    {
                        
                        t1.gameObject.SetActive(false);
                    }
                    
                }
            }
            #endregion
        }

        protected override void Render()
        {
            base.Render();
            m_userName.text = model.userName;
            m_ratingText.text = model.rating;
            m_statsText.text = model.stats;
            // Each item view receives its mode's Mem and handles lock state and taps itself.
            m_race.source = model.race;
            m_deadRace.source = model.deadRace;
            m_royalRace.source = model.royalRace;
        }
    }

    /// <summary>
    /// Plain data for the screen: Mem-wrapped texts and mode items plus an edit-profile callback,
    /// all as public fields.
    /// </summary>
    public class PvpChooseMode
    {
        public Mem<string> stats;
        public Mem<string> userName;
        public Mem<string> rating;
        public Mem<PvpChooseModeItem> race;
        public Mem<PvpChooseModeItem> deadRace;
        public Mem<PvpChooseModeItem> royalRace;
        
        public Action onEditProfile;
    }
}
