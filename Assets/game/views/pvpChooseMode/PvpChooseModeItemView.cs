/*
 * Shows one PvP mode entry. Render shows either the unlocked or the locked root, never both, and
 * fills the lock text, while every button in m_buttons forwards taps to the item's onTap callback.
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
    public class PvpChooseModeItemView : UIView<PvpChooseModeItem>
    {
        [SerializeField, NotNull]
        GameObject m_lockedRoot   = null;

        [SerializeField, NotNull]
        GameObject m_unlockedRoot = null;

        [Header("Texts"), SerializeField, NotNull]
        TMP_Text m_lockText       = null;

        [Header("Buttons"), SerializeField, NotNull]
        Button[] m_buttons        = null;

        protected override void Awake()
        {
            base.Awake();
            // All buttons share the one handler, so an entry can expose several tap targets for
            // the same action.
            m_buttons.Click(() => model.onTap);
            
        }

        protected override void Render()
        {
            base.Render();
            m_unlockedRoot.SetActive(model.unlocked);
            m_lockedRoot.SetActive(!model.unlocked);
            m_lockText.text = model.lockText;
        }
    }
    
    public sealed class PvpChooseModeItem : ViewModel
    {
        public Mem<bool> unlocked;
        public Mem<string> lockText;
        public Action onTap;
        
        /// <summary>
        /// The key goes to the ViewModel base constructor.
        /// </summary>
        public PvpChooseModeItem(Key key) : base(key) { }
    }
}
