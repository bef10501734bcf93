/*
 * Key-value store of strings, ints and floats; each getter takes a default for an absent key, keys
 * can be deleted one at a time or all at once, and Save returns a bool.
 */
namespace DraneTro.Storage {
    public interface IStorage {
        bool HasKey(string key);
        string GetString(string key, string defaultValue = "");
        void SetString(string key, string value);
        int GetInt(string key, int defaultValue = 0);
        void SetInt(string key, int value);
        float GetFloat(string key, float defaultValue = 0f);
        void SetFloat(string key, float value);
        void DeleteKey(string key);
        void DeleteAll();
        bool Save();
    }
}
