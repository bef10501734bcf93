/*
 * Shows the main menu: play and PvP buttons forward taps to model callbacks, and Render switches
 * the locked and unlocked PvP roots and fills the lock and PvE texts from the model's atoms.
 * Render also relabels scene objects found by name, using Chinese text when the "isChinese" check
 * is true. Awake may add an extra mirrored button beside FacebookButton.
 */
using System;
using DraneTro;
using DraneTro.Arch.View;
using DraneTro.Async;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.views.mainMenu
{
    public sealed class MainMenuView : UIView<IMainMenuModel>
    {
        [Header("Texts")] public TMP_Text pveCounterText;
        public TMP_Text pvpLockText;
        [Header("Roots")] public GameObject pvpLockedRoot;
        public GameObject pvpUnlockedRoot;
        [Header("Buttons")] public Button m_playButton;
        public Button m_pvpButton;
       
        protected override void Awake()
        {
            base.Awake();
            m_playButton.Click(() => model.onPlay);
            m_pvpButton.Click(() => model.onPvp);
            
    	    UE.ASDK.instance.checkPay();
	        InitMoreGame();
        }

        protected override void Render()
        {
            base.Render();
            // The two PvP roots are mutually exclusive: locked true shows pvpLockedRoot and hides
            // pvpUnlockedRoot, and false does the reverse.
            var locked = model.pvpLocked.value;
            pvpLockedRoot.SetActive(locked);
            pvpUnlockedRoot.SetActive(!locked);
            pvpLockText.text = model.pvpLockText.value;
            pveCounterText.text = model.pveCounterText.value;
			bool isChinese = UE.ASDK.instance.isIt("isChinese");
			if(m_playButton!=null){
				// The WorldNum label under the play button reads "Level" unless the isChinese
				// check is true, in which case it gets the Chinese equivalent.
				GameObject go = m_playButton.transform.FindChild("Image/WorldNum").gameObject;
				if(go !=null)
					if(isChinese)
						go.gameObject.GetComponent<TextMeshProUGUI>().text = "关卡";
					else
						go.gameObject.GetComponent<TextMeshProUGUI>().text = "Level";
			}
			// GameObject.Find searches every active object in the scene by name, so these lookups
			// can match objects outside this view's hierarchy.
			GameObject Text_Bonus = GameObject.Find("Text_Bonus");
			if(isChinese && Text_Bonus!=null)
				Text_Bonus.gameObject.GetComponent<TextMeshProUGUI>().text = "福利";
			
			GameObject text_Free = GameObject.Find("Text_Free");
			if(text_Free != null)
			{
                if (isChinese)
                    text_Free.gameObject.GetComponent<TextMeshProUGUI>().text = "免费";

                // When check_isNoAd returns true, every object under Text_Free's parent whose own
                // parent is named FacebookButton is deactivated, which hides that button's
                // children.
                if (UE.ASDK.instance.check_isNoAd() && text_Free.transform.parent != null)
                {
                    foreach (Transform tr in text_Free.transform.parent.gameObject.GetComponentsInChildren<Transform>())
                    {
                        if ("FacebookButton".Equals(tr.gameObject.transform.parent.gameObject.name))
                            tr.gameObject.SetActive(false);
                    }
                }
            }    
			UE.ASDK.instance.onEvent ("MainMenu");
        }
        /// <summary>
        /// more games
        /// </summary>
        void InitMoreGame() {
	        // Runs only when check_isShowMoreGames returns true and a FacebookButton exists.
	        // "Decor" and "Text_Bonus" are then cloned without null checks.
	        if (!UE.ASDK.instance.check_isShowMoreGames())
		        return;
	        GameObject facebookButton = GameObject.Find ("FacebookButton");
	        if (facebookButton != null) {		
		        GameObject go = GameObject.Find ("Decor");
		        GameObject txt_bonus = GameObject.Find ("Text_Bonus");
		        //rootpanel
		        GameObject bootFuliObj = UnityEngine.Object.Instantiate (go, facebookButton.transform.parent);
		        //panel
		        GameObject txtObj = UnityEngine.Object.Instantiate (txt_bonus, bootFuliObj.transform);
		        // Negating the x scale mirrors the cloned decor horizontally. It is then placed at
		        // FacebookButton's local position plus (25, -300), so a button at (100, 0) puts
		        // the clone at (125, -300).
		        var scale = bootFuliObj.transform.localScale;
		        scale.x *= -1;
		        bootFuliObj.transform.localScale = scale;
		        bootFuliObj.transform.localPosition = facebookButton.transform.localPosition;
		        bootFuliObj.transform.localPosition += new Vector3 (25, -300, 0);
		        txtObj.transform.localPosition += new Vector3 (-10, -80, 0);
		        txtObj.gameObject.GetComponent<TextMeshProUGUI> ().text = "更多精彩";
		        // The clone becomes a button whose tap calls getMoreGames with "MainMenuView".
		        // Because Awake calls InitMoreGame, one clone is added per Awake.
		        UnityEngine.UI.Button newbtnFuli = bootFuliObj.AddComponent<UnityEngine.UI.Button> ();
		        newbtnFuli.onClick.AddListener (() => {
			        UE.ASDK.instance.getMoreGames ("MainMenuView");
		        });
	        }
        }
    }
        
    /// <summary>
    /// Holds the menu callbacks and atoms, which are set only in the constructor.
    /// </summary>
    public class MainMenuModel : IMainMenuModel
    {
        public Action onPlay { get; private set; }
        public Action onPvp { get; private set; }
        public IAtom<string> pveCounterText { get; }
        public IAtom<string> pvpLockText { get; }
        public IAtom<bool> pvpLocked { get; }

        public MainMenuModel(Action onPlay, Action onPvp, IAtom<string> pvpLockText,
            IAtom<bool> pvpLocked,
            IAtom<string> pveCounterText)
        {
            this.onPlay = onPlay;
            this.onPvp = onPvp;
            this.pvpLockText = pvpLockText;
            this.pvpLocked = pvpLocked;
            this.pveCounterText = pveCounterText;
        }
    }
}
