/*
 * Drives the bottom navigation bar: five buttons forward taps to the footer model, Render mirrors
 * the model's atoms into badges and counters, and a highlight rect named Toggle slides under the
 * button that OnScroll selects. Start waits a frame, then sizes Toggle to the play button.
 * m_toggleRoutine keeps at most one slide running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DraneTro;
using DraneTro.Arch.View;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.views.footerPanel
{
    public sealed class FooterPanelView : UIAnimatedView<IFooterPaneModel>
    {
        public RectTransform Toggle;
        
        [Header("Buttons")]
        public Button m_rouletteButton   = null;
        public Button m_playButton = null;
        public Button m_collectionButton = null;
        public Button m_shopButton       = null;
        public Button m_SetsButton       = null;

        [Header("Texts")]
        public TMP_Text m_newSets        = null;
        public TMP_Text m_spinCount      = null;

        [Header("Notifications")]
        public GameObject[] m_newSetsGroup = null;
        public GameObject[] m_spinAnimRoot = null;
        public GameObject[] m_storeNewBonusGroup = null;

        /// <summary>
        /// OnScroll indexes into this list, which Awake fills in the order shop, sets, play,
        /// collection, roulette, so index 2 is the play button.
        /// </summary>
        private List<RectTransform> buttonList = new List<RectTransform>();

        private Coroutine m_toggleRoutine;

        protected override void Awake()
        {
            base.Awake();
            buttonList.Add(m_shopButton.transform as RectTransform);
            buttonList.Add(m_SetsButton.transform as RectTransform);
            buttonList.Add(m_playButton.transform as RectTransform);
            buttonList.Add(m_collectionButton.transform as RectTransform);
            buttonList.Add(m_rouletteButton.transform as RectTransform);
            
            m_rouletteButton.Click(() => model.OnRouletteClick);
            m_collectionButton.Click(() => model.OnCollectionClick);
            m_shopButton.Click(() => model.OnShopClick);
            m_SetsButton.Click(() => model.OnSetsClick);
            m_playButton.Click(() => model.OnPlayClick);
            
            
            // When this call returns true for "roulette", the roulette button is hidden, and so is
            // a "ButtonsForeground/RouletteButton" object found under the button's grandparent if
            // both ancestors exist.
            if(UE.ASDK.instance.removeGameContent("roulette")){
				if(m_rouletteButton != null){
					m_rouletteButton.gameObject.SetActive (false);
					if (m_rouletteButton.gameObject.transform.parent != null && m_rouletteButton.gameObject.transform.parent.parent != null) {
							Transform rt = m_rouletteButton.gameObject.transform.parent.parent.FindChild("ButtonsForeground/RouletteButton");
							if(rt!=null)
								rt.gameObject.SetActive(false);
					}
						
				}
			}
            
        }
        

        protected override void Start()
        {
            base.Start();
            StartCoroutine(YieldWidthButtin());
        }

        /// <summary>
        /// Waits until the end of the first frame so the play button's rect has been laid out, then
        /// copies its width and height into Toggle.
        /// </summary>
        IEnumerator YieldWidthButtin()
        {
            yield return new WaitForEndOfFrame();
            RectTransform rect = m_playButton.GetComponent<RectTransform>();
            Toggle.sizeDelta = new Vector2(rect.rect.width, rect.rect.height);
        }
        
        
        /// <summary>
        /// A null index hides the highlight and stops. An index outside 0..4 leaves it shown but
        /// unmoved. For example, index 4 slides it under the roulette button.
        /// </summary>
        public void OnScroll(int? index)
        {
            Toggle.gameObject.SetActive(index != null);
            if (index == null) return;
            if (index >= 0 && index < buttonList.Count)
                ToggleMoveTo(buttonList[(int) index]);
        }

        protected override void Render()
        {
            base.Render();
            
            // Each marker group is shown only for non-empty text, so "3" shows the new-sets badges
            // while null or "" hides them. The spin markers follow the same rule.
            m_newSets.text = model.newSets.value;
            for(int i = 0;i<m_newSetsGroup.Length;i++)
            {
                m_newSetsGroup[i].SetActive(!string.IsNullOrEmpty(model.newSets.value));
            }
            
            m_spinCount.text = model.canSpin.value;

            for(int i = 0;i<m_spinAnimRoot.Length;i++)
            {
                m_spinAnimRoot[i].SetActive(!string.IsNullOrEmpty(model.canSpin.value));
            }

            for (int i = 0; i < m_storeNewBonusGroup.Length; i++)
            {
                m_storeNewBonusGroup[i].SetActive(model.newBonus.value);
            }
        }
        
        void ToggleMoveTo(RectTransform rect)
        {
            if(m_toggleRoutine!=null)StopCoroutine(m_toggleRoutine);
            m_toggleRoutine = StartCoroutine(toggleMoveTo(rect));
        }

        IEnumerator toggleMoveTo(RectTransform rect)
        {
            // Each frame moves Toggle a fraction 20 × smoothDeltaTime of the way toward the target
            // button's x, keeping its own y and z; at 60 fps that is about a third of the
            // remaining distance.
            while (rect.localPosition != Toggle.localPosition)
            {
                var newpos = new Vector3(rect.localPosition.x, Toggle.localPosition.y, Toggle.localPosition.z);
                float velocity = 20;
                Toggle.localPosition =
                    Vector3.Lerp(Toggle.localPosition, newpos,
                        velocity * Time.smoothDeltaTime);
                yield return null;
            }
        }
    }
}
