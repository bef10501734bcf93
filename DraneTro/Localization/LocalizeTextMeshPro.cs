/*
 * Keeps a TextMeshPro label localized. While enabled, it listens for locale changes and re-applies
 * the configured key and arguments. Localize(string) sets the text once from another key and
 * unsubscribes, so a later locale change won't overwrite that text.
 */
using TMPro;
using UnityEngine;

namespace DraneTro.Localization {
    public class LocalizeTextMeshPro : MonoBehaviour {
        public TMP_Text m_text;
        public string m_key;
        public string[] m_args = new string[0];

        void OnEnable() {
            if(enabled) {
                DraneTro.Localization.Localization.onLocaleChanged += LocalizeInternal;
                LocalizeInternal();
            }
        }

        void OnDisable() {
            DraneTro.Localization.Localization.onLocaleChanged -= LocalizeInternal;
        }

        public void Localize(string key) {
            DraneTro.Localization.Localization.onLocaleChanged -= LocalizeInternal;
            m_text.text = DraneTro.Localization.Localization.Localize(key);
        }

        void LocalizeInternal() {
            m_text.text = DraneTro.Localization.Localization.Localize(m_key, m_args);
        }
    }
}
