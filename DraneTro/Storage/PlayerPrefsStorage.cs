/*
 * Implements IStorage by passing every call straight to Unity's PlayerPrefs. The data is the same
 * store that any other PlayerPrefs code in the app uses, so DeleteAll also removes keys written
 * outside this class.
 */
using UnityEngine;

namespace DraneTro.Storage {
    public class PlayerPrefsStorage : IStorage {
        public void DeleteAll() {
            PlayerPrefs.DeleteAll();
        }

        public void DeleteKey(string key) {
            PlayerPrefs.DeleteKey(key);
        }

        public float GetFloat(string key, float defaultValue = 0.0f) {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public int GetInt(string key, int defaultValue = 0) {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public string GetString(string key, string defaultValue = "\"\"") {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public bool HasKey(string key) {
            return PlayerPrefs.HasKey(key);
        }

        /// <summary>
        /// PlayerPrefs.Save returns nothing, so this always reports true; a failure to write is not
        /// surfaced here.
        /// </summary>
        public bool Save() {
            PlayerPrefs.Save();
            return true;
        }

        public void SetFloat(string key, float value) {
            PlayerPrefs.SetFloat(key, value);
        }

        public void SetInt(string key, int value) {
            PlayerPrefs.SetInt(key, value);
        }

        public void SetString(string key, string value) {
            PlayerPrefs.SetString(key, value);
        }
    }
}
