/*
 * IStorage backed by one JSON object held in memory and kept in a file encrypted through ICrypt.
 * The file is read once in the constructor, and setters and deletes only mark the data changed.
 * Save writes the file only when something has changed, then raises dataSaved.
 */
namespace DraneTro.Storage.Json {
    using System;
    using System.IO;
    using DraneTro.Security.Crypt;
    using DraneTro.Serialization.Json;
    using UnityEngine;

    public class JsonFileStorage : IStorage {

        public event Action dataSaved;

        public JsonFileStorage(string dataPath, ICrypt crypt) {
            m_path = dataPath;
            m_crypt = crypt;
            Load();
        }

        private void Load() {
            if(File.Exists(m_path)) {
                var jsonString = m_crypt.Decrypt(File.ReadAllBytes(m_path));
                m_data = JSONObject.Parse(jsonString);

                // Content that parses to anything other than an object is replaced by an empty
                // object.
                if(m_data.type != JSONObject.Type.OBJECT) {
                    m_data = JSONObject.CreateObject();
                }
            } else {
                m_data = JSONObject.CreateObject();
            }
            // Load marks the data changed, so the first Save after construction always writes the
            // file, even if nothing else has changed.
            SetChanged();
        }

        public void DeleteAll() {
            m_data.Clear();
            SetChanged();
        }

        public void DeleteKey(string key) {
            m_data.RemoveField(key);
            SetChanged();
        }

        /// <summary>
        /// Looks only at the in-memory data, which may hold changes that have not been saved.
        /// </summary>
        public bool HasKey(string key) => m_data.HasField(key);

        public float GetFloat(string key, float defaultValue = 0f) {
            // A missing key is written with the default, so a plain read can add a field and make
            // the next Save write.
            if(TryGet(key, out var value)) return (float)value;

            Set(key, defaultValue);
            return defaultValue;
        }

        public int GetInt(string key, int defaultValue = 0) {
            if(TryGet(key, out var value)) return (int)value;

            Set(key, defaultValue);
            return defaultValue;
        }

        public string GetString(string key, string defaultValue = "") {
            if(TryGet(key, out var value)) return (string)value;

            Set(key, defaultValue);
            return defaultValue;
        }

        public void SetFloat(string key, float value) => Set(key, value);

        public void SetInt(string key, int value) => Set(key, value);

        public void SetString(string key, string value) => Set(key, value);

        private bool TryGet(string key, out JSONObject value) {
            if(m_data.HasField(key)) {
                value = m_data[key];
                return true;
            }

            value = null;
            return false;
        }

        private void Set(string key, JSONObject value) {
            m_data.SetField(key, value);
            SetChanged();
        }

        public bool Save() {
            if(!m_changed) return false;

            SetData(m_data);
            if(dataSaved != null) dataSaved();
            return true;
        }

        public JSONObject GetData() {
            // The live object is returned, and edits made through it do not mark the data changed,
            // so Save skips them unless another change sets the flag.
            return m_data;
        }

        /// <summary>
        /// Replaces the in-memory data and writes it at once. The data goes to a temporary file
        /// that then replaces the old one, so a failed write leaves the old file and the data
        /// still changed.
        /// </summary>
        public void SetData(JSONObject data) {
            m_data = data;
            var jsonString = m_data.Stringify();
            File.WriteAllBytes(m_path + ".tmp", m_crypt.Encrypt(jsonString));
            // Passing true lets the move replace an existing file.
            File.Move(m_path + ".tmp", m_path, true);
            m_changed = false;
        }

        private void SetChanged() {
            m_changed = true;
        }

        private readonly string m_path;
        private readonly ICrypt m_crypt;
        private JSONObject m_data;
        private bool m_changed;
    }
}
