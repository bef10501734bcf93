/*
 * Runs the loading screen: Update eases the slider toward the model's integer progress,
 * DidModelSet writes the app version, and ShowAuth and ShowLoading swap between an auth panel and
 * a loading panel. The play and auth buttons report the player's choice through a one-shot
 * callback that ShowAuth sets.
 */
using System;
using DraneTro;
using DraneTro.Arch.View;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.views.preloader
{
    public sealed class PreloaderView : UIAnimatedView<IPreloaderViewModel>
    {
        public Slider m_progress;
        public TMP_Text m_versionText;
        public GameObject m_loadingRoot;
        public GameObject m_authRoot;
        public UnityEngine.UI.Button m_playButton;
        public UnityEngine.UI.Button m_authButton;
	    public GameObject m_adsLock;
        public float m_progressSpeed = 200;
        
        public string m_versionFormat = "v{0}";

        /// <summary>
        /// Set by ShowAuth and cleared after its first call, so only the first tap on either button
        /// reports: false for play, true for auth.
        /// </summary>
        private Action<bool> m_callback;

        protected override void Awake()
        {
            base.Awake();

            m_playButton.onClick.AddListener(() =>
            {
                if (m_callback != null)
                {
                    m_callback.Invoke(false);
                    m_callback = null;
                }
            });

            m_authButton.onClick.AddListener(() =>
            {
                if (m_callback != null)
                {
                    m_callback.Invoke(true);
                    m_callback = null;
                }
            });
	        var versionText = GameObject.Find ("Version Text");
	        if(versionText!=null)versionText.SetActive(false);
        }
	    

        protected override void DidModelSet()
        {
            base.DidModelSet();
            m_versionText.text = string.Format(m_versionFormat, Application.version);
        }

        private void Update()
        {
            if (model == null) return;
            // MoveTowards moves at most m_progressSpeed × deltaTime per frame. With 200 and a 0.02
            // s frame the slider gains up to 4, so going from 0 to 100 takes about 25 frames.
            m_progress.value = Mathf.MoveTowards(m_progress.value, model.progress.value, m_progressSpeed * Time.deltaTime);
        }

        public void ShowAuth(Action<bool> callback)
        {
            m_callback = callback;
            SetAuth(true);
        }

        public void ShowLoading()
        {
            SetAuth(false);
        }

        /// <summary>
        /// The two panels are exclusive, and either switch hides the ads lock, so SetAds must come
        /// afterward to show it.
        /// </summary>
        void SetAuth(bool flag)
        {
            m_authRoot.SetActive(flag);
            m_loadingRoot.SetActive(!flag);
	        m_adsLock.SetActive (false);
        }
	    public void SetAds(bool visible)
	    {
		    m_adsLock.SetActive(visible);
	    }
    }

    public class PreloaderViewModel : IPreloaderViewModel
    {
        public DraneTro.Async.IAtom<int> progress { get; set; }
    }
}
