using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace DraneTro.Localization {
    /// <summary>
    /// Texts of the current locale, read from the resource Localization/&lt;locale&gt;, a JSON object
    /// of key and text. A key the table lacks gives the key itself.
    /// </summary>
    public static class Localization {
        public static event Action onLocaleChanged;

        public static string locale {
            get => m_locale;
            set {
                if(value == m_locale) return;
                m_locale = value;
                m_table = null;
                onLocaleChanged?.Invoke();
            }
        }

        public static string Localize(string key) => Localize(key, new object[0]);

        public static string Localize(string key, params object[] args) =>
            StringUtils.Replace(Table.TryGetValue(key ?? "", out var line) ? line : key, args);

        static Dictionary<string, string> Table => m_table ??= JsonSerializer.Deserialize<Dictionary<string, string>>(
            Resources.Load<TextAsset>("Localization/" + m_locale)?.text ?? "{}");

        static string m_locale = "en";
        static Dictionary<string, string> m_table;
    }
}
