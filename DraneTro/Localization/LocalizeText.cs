/*
 * Sets a legacy UI Text from its key and arguments each time the component is enabled. It does not
 * subscribe to locale changes, so the text stays as set until re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DraneTro.Localization {
    public class LocalizeText : MonoBehaviour {
        public Text m_text;
        public string m_key;
        public string[] m_args = new string[0];

        void OnEnable() {
            if(enabled)
                m_text.text = DraneTro.Localization.Localization.Localize(m_key, m_args);
        }

        public void Localize(string key) {
            m_text.text = DraneTro.Localization.Localization.Localize(key, this);
        }
    }
}
