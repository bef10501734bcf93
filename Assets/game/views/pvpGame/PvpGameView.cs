/*
 * Renders the PvP race screen: Render passes the joystick model on and shows the status text, and
 * Update repositions player icons along the progress bar each frame. Icons for other players are
 * cloned from _otherPlayerIcon on demand and kept in _playerIcons for reuse, while _myPlayerIcon
 * tracks MyProgress.
 */
using System;
using System.Collections.Generic;
using Assets.game.views.game;
using DraneTro;
using DraneTro.Arch.View;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.views.pvpGame
{
    public class PvpGameView : UIAnimatedView<IPvpGame>
    {
        [SerializeField, NotNull]
        private GameJoystickView m_joystickView = null;

        [Header("Texts"), SerializeField, NotNull]
        private TMP_Text m_statusText          = null;
        [SerializeField, NotNull] private Image _myPlayerIcon;
        [SerializeField, NotNull] private Image _otherPlayerIcon;
        [SerializeField, NotNull] private RectTransform _fillRect;

        [Header("Sliders"), SerializeField, NotNull]
        private Slider m_progressSlider        = null;

        private RectTransform _sliderRectTransform;

        private Func<float> m_progress;

        private int _previous;

        private List<Image> _playerIcons = new List<Image>();

        public IGameJoystickView joystick { get { return m_joystickView; } }

        
        protected override void Awake()
        {
           
            _sliderRectTransform = m_progressSlider.transform as RectTransform;
        }

        protected override void WillModelReset()
        {
            base.WillModelReset();
            m_progress =null;
        }

        protected override void Render()
        {
            base.Render();
            m_joystickView.model = model.joystick;
            m_statusText.text = model.status.value;
        }

        void Update()
        {
            UpdateProgress();
        }

        void UpdateProgress()
        {
            if (model.Progress == null || model.Progress.value == null) return;
            
            
            var list = model.Progress.value;
            for (int i = 0; i < list.Count; i++)
            {
                Image playerIcon;
                // The pool grows to the largest list seen. Each missing slot is filled by cloning
                // the template under the slider at the template's world position, and the clone is
                // then activated.
                if (_playerIcons.Count - 1 < i)
                {
                    var newPlayerIcon = UnityEngine.Object.Instantiate(_otherPlayerIcon, _otherPlayerIcon.transform.position,
                        Quaternion.identity, m_progressSlider.transform);
                    
                    newPlayerIcon.gameObject.SetActive(true);
                    _playerIcons.Add(newPlayerIcon);
                }

                playerIcon = _playerIcons[i];
                playerIcon.enabled = true;
                SetProgressPosition(playerIcon, list[i]);
            }

            // Surplus icons are hidden by disabling their Image, not their GameObject. With 3
            // values and 5 pooled icons, icons 3 and 4 are hidden and kept for later.
            for (int i = list.Count; i < _playerIcons.Count; i++)
            {
                _playerIcons[i].enabled = false;
            }
            SetProgressPosition(_myPlayerIcon, model.MyProgress.value);
        }

        void SetProgressPosition(Image icon, float progress)
        {
            // Lerp clamps progress to 0..1, so the icon's x runs from 0 to the fill rect's width:
            // a 400-wide fill and 0.25 give x = 100, and 1.5 gives 400.
            var sliderWidth = _fillRect.rect.width;
            float newWidth = Mathf.Lerp(0, sliderWidth, progress);
            var rectTransform = icon.rectTransform;
            rectTransform.anchoredPosition = new Vector2(newWidth, rectTransform.anchoredPosition.y);
            
        }
        
        public void Progress(float progress)
        {
            
            m_progressSlider.value = 0;

        }
    }
}
