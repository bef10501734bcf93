using System;

namespace DraneTro.Localization {
    /// <summary>
    /// A key with its placeholder name/value pairs, set in the Inspector.
    /// </summary>
    [Serializable]
    public class LocalizationEntry {
        public string m_key;
        public string[] m_args = new string[0];

        public string Localize() => Localization.Localize(m_key, m_args);
    }
}
