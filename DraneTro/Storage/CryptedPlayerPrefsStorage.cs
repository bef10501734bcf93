/*
 * Stores each value in PlayerPrefs three times: as plain text, as a random 16-byte IV, and as the
 * text encrypted with Rijndael under that IV, the last two in base64. The PlayerPrefs names are
 * MD5 hex digests of the key with a different suffix for each entry. A read returns the plain text
 * only when all three entries exist and decrypting the ciphertext gives the same text; otherwise
 * the caller's default comes back. Numbers are stored as their ToString text and parsed on read.
 */
namespace DraneTro.Storage {
    using System;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using DraneTro.Serialization.Json;
    using UnityEngine;

    public class CryptedPlayerPrefsStorage : IStorage {

        public CryptedPlayerPrefsStorage(string cryptKey) {
            m_key = Encoding.UTF8.GetBytes(cryptKey);
            // Keys shorter than 32 UTF-8 bytes are rejected and longer ones are cut to their first
            // 32 bytes, giving a 256-bit key; for example, a 40-byte key keeps bytes 0 to 31.
            if(m_key.Length < 32) throw new ArgumentOutOfRangeException("cryptKey", "cryptKey too short");
            Array.Resize(ref m_key, 32);
        }

        public bool Save() {
            PlayerPrefs.Save();
            return true;
        }

        /// <summary>
        /// Clears every PlayerPrefs entry, including ones not written through this class.
        /// </summary>
        public void DeleteAll() => PlayerPrefs.DeleteAll();

        public void DeleteKey(string key) {
            PlayerPrefs.DeleteKey(GetRawKey(key));
            PlayerPrefs.DeleteKey(GetCryptedKey(key));
            PlayerPrefs.DeleteKey(GetIVKey(key));
        }

        public float GetFloat(string key, float defaultValue = 0) {
            // A missing key yields the default's own text, which parses back to the default, and
            // text that does not parse also gives the default.
            if(!float.TryParse(GetString(key, defaultValue.ToString()), out var result)) return defaultValue;
            return result;
        }

        public int GetInt(string key, int defaultValue = 0) {
            if(!int.TryParse(GetString(key, defaultValue.ToString()), out var result)) return defaultValue;
            return result;
        }

        public string GetString(string key, string defaultValue = @"""""") {
            if(!HasKey(key)) return defaultValue;

            // An entry that is not base64 or does not decrypt counts as tampered too.
            try {
                var vector = Convert.FromBase64String(PlayerPrefs.GetString(GetIVKey(key)));
                // The IV must be one 128-bit block, which is the default Rijndael block size.
                if(vector.Length != 16) return defaultValue;

                var rawValue = PlayerPrefs.GetString(GetRawKey(key));
                var decrypted = m_encoding.GetString(Decrypt(Convert.FromBase64String(PlayerPrefs.GetString(GetCryptedKey(key))), vector));

                if(rawValue != decrypted) return defaultValue;
                return rawValue;
            } catch(Exception e) when(e is FormatException || e is CryptographicException) {
                return defaultValue;
            }
        }

        public bool HasKey(string key) {
            var hasRawKey = PlayerPrefs.HasKey(GetRawKey(key));
            var hasCryptedKey = PlayerPrefs.HasKey(GetCryptedKey(key));
            var hasIVKey = PlayerPrefs.HasKey(GetIVKey(key));

            // A partial set of the three entries counts as absent.
            if(hasRawKey != hasCryptedKey || hasCryptedKey != hasIVKey) return false;
            return hasRawKey;
        }

        public void SetFloat(string key, float value) => SetString(key, value.ToString());

        public void SetInt(string key, int value) => SetString(key, value.ToString());

        public void SetString(string key, string value) {
            // The IV buffer is refilled on every write, so saving the same value twice gives
            // different ciphertext.
            m_random.GetBytes(m_vector);

            PlayerPrefs.SetString(GetRawKey(key), value);
            PlayerPrefs.SetString(GetIVKey(key), Convert.ToBase64String(m_vector));
            PlayerPrefs.SetString(GetCryptedKey(key), Convert.ToBase64String(Encrypt(m_encoding.GetBytes(value), m_vector)));
        }

        private string GetRawKey(string key) => Md5(key + "%%rw");

        private string GetCryptedKey(string key) => Md5(key + "%%t");

        private string GetIVKey(string key) => Md5(key + "%%iv");

        private string Md5(string key) {
            byte[] bytes = m_md5.ComputeHash(m_encoding.GetBytes(key));

            string hex = "";
            for(int i = 0; i < bytes.Length; i++) {
                // Each byte becomes two hex digits, for example 10 becomes "0a", so 16 bytes give
                // exactly 32 characters.
                hex += Convert.ToString(bytes[i], 16).PadLeft(2, '0');
            }
            return hex.PadLeft(32, '0');
        }

        private byte[] Encrypt(byte[] buffer, byte[] vector) {
            using(var encryptor = m_rm.CreateEncryptor(m_key, vector)) {
                return Transform(buffer, encryptor);
            }
        }

        private byte[] Decrypt(byte[] buffer, byte[] vector) {
            using(var decryptor = m_rm.CreateDecryptor(m_key, vector)) {
                return Transform(buffer, decryptor);
            }
        }

        private byte[] Transform(byte[] buffer, ICryptoTransform transform) {
            using(var stream = new System.IO.MemoryStream()) {
                // The CryptoStream is disposed before ToArray so that its final padded block is
                // written to the memory stream.
                using(var cs = new CryptoStream(stream, transform, CryptoStreamMode.Write)) {
                    cs.Write(buffer, 0, buffer.Length);
                }
                return stream.ToArray();
            }
        }

        private readonly RandomNumberGenerator m_random = RandomNumberGenerator.Create();
        private readonly byte[] m_key;
        private readonly RijndaelManaged m_rm = new RijndaelManaged();
        private readonly MD5CryptoServiceProvider m_md5 = new MD5CryptoServiceProvider();
        private readonly UTF8Encoding m_encoding = new UTF8Encoding();
        private readonly byte[] m_vector = new byte[16];
    }
}
