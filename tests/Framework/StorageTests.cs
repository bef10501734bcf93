/*
 * Tests the storage layer. It covers a rate-us counter kept in the locator-registered storage, and
 * DateTime values and arrays. It covers a PlayerPrefs store that spots hand-edited entries. It
 * also covers a JSON file store that writes only when changed and keeps the old file when
 * encryption throws.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Assets.game.logic.rateUs;
using DraneTro.Security.Crypt;
using DraneTro.Storage;
using DraneTro.Storage.Json;
using DraneTro.Unity;
using UnityEngine;
using Xunit;

namespace Tests.Framework {
    public class StorageTests : TestBase {
        /// <summary>
        /// An ICrypt that stores text as UTF-8 bytes; setting fails makes Encrypt throw IOException
        /// partway through a save.
        /// </summary>
        class PlainCrypt : ICrypt {
            public bool fails;
            public byte[] Encrypt(string text) => fails ? throw new IOException("disk full") : Encoding.UTF8.GetBytes(text);
            public string Decrypt(byte[] data) => Encoding.UTF8.GetString(data);
        }

        [Fact]
        public void RateUsCountsInStorageUntilRated() {
            Locator.Register<IStorage>(new PlayerPrefsStorage());
            try {
                var rateUs = new RateUs();
                rateUs.OnNewLevelComplete();
                rateUs.OnNewLevelComplete();
                // The count lives in PlayerPrefs under "ru.cc", so a new RateUs picks up 2 and
                // moves it to 3.
                Assert.Equal(2, PlayerPrefs.GetInt("ru.cc"));
                rateUs = new RateUs();
                rateUs.OnNewLevelComplete();
                Assert.Equal(3, PlayerPrefs.GetInt("ru.cc"));
                rateUs.OnRateUs();
                rateUs.OnNewLevelComplete();
                // After OnRateUs the stored count is -1, and later completions leave it there.
                Assert.Equal(-1, PlayerPrefs.GetInt("ru.cc"));
            } finally {
                Locator.Unregister<IStorage>();
            }
        }

        [Fact]
        public void DateTimesRoundTripAndAnAbsentKeyReadsAsDefault() {
            var storage = new PlayerPrefsStorage();
            var date = AtomStorage.DateTimeValue(storage, "d");
            // An absent key reads as default(DateTime) rather than failing.
            Assert.Equal(default(DateTime), date.value);
            var now = DateTime.Now;
            date.value = now;
            Assert.Equal(now, AtomStorage.DateTimeValue(storage, "d").value);
            var times = new[] { DateTime.MinValue, now };
            // MinValue survives the string round trip, and an empty string parses as a one-element
            // array holding MinValue.
            Assert.Equal(times, AtomStorage.ParseDateTimeArray(AtomStorage.Stringify(times)));
            Assert.Equal(new[] { DateTime.MinValue }, AtomStorage.ParseDateTimeArray(""));
        }

        [Fact]
        public void CryptedEntryEditedByHandReadsAsDefault() {
            // The key must be 32 characters; the "short key" below is refused with
            // ArgumentOutOfRangeException.
            var storage = new CryptedPlayerPrefsStorage(new string('k', 32));
            storage.SetInt("gold", 50);
            Assert.Equal(50, storage.GetInt("gold"));
            // Raw PlayerPrefs names are the lowercase hex MD5 of the entry name plus a suffix.
            // "%%rw" holds the readable value, and the "%%iv" and "%%t" entries must match it.
            static string Entry(string name) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(name))).ToLowerInvariant();
            var raw = Entry("gold%%rw");
            Assert.Equal("50", PlayerPrefs.GetString(raw));
            PlayerPrefs.SetString(raw, "5000");
            // Editing the readable value breaks the match, so GetInt returns the supplied default
            // 7 instead of 5000.
            Assert.Equal(7, storage.GetInt("gold", 7));
            storage.SetInt("gold", 50);
            // SetInt first restores a readable 50, so each case tampers with one entry; an
            // undecodable value here and a five-byte zero value below both fail the read.
            PlayerPrefs.SetString(Entry("gold%%iv"), "not base64!");
            Assert.Equal(7, storage.GetInt("gold", 7));
            storage.SetInt("gold", 50);
            PlayerPrefs.SetString(Entry("gold%%t"), Convert.ToBase64String(new byte[5]));
            Assert.Equal(7, storage.GetInt("gold", 7));
            PlayerPrefs.DeleteKey(raw);
            // Deleting only the readable entry is enough for HasKey to report false.
            Assert.False(storage.HasKey("gold"));
            Assert.Throws<ArgumentOutOfRangeException>(() => new CryptedPlayerPrefsStorage("short key"));
        }

        [Fact]
        public void JsonFileStorageSavesOnlyWhenChangedAndReloads() {
            var path = Path.Combine(dataPath, "save.json");
            var storage = new JsonFileStorage(path, new PlainCrypt());
            storage.SetInt("n", 3);
            storage.SetString("s", "a\"b");
            Assert.Equal(1.5f, storage.GetFloat("f", 1.5f));
            // The first Save writes and returns true; with nothing changed since, the second
            // returns false.
            Assert.True(storage.Save());
            Assert.False(storage.Save());
            storage = new JsonFileStorage(path, new PlainCrypt());
            // The earlier GetFloat with a default stored 1.5 under "f", which GetInt now reads as
            // 1. The int 3 reads back as 3f, and the quote in "s" survives the JSON escaping.
            Assert.Equal(3f, storage.GetFloat("n"));
            Assert.Equal(1, storage.GetInt("f"));
            Assert.Equal("a\"b", storage.GetString("s"));
            var crypt = new PlainCrypt { fails = true };
            storage = new JsonFileStorage(path, crypt);
            storage.SetInt("n", 4);
            // When Encrypt throws, Save passes the IOException on and the file still holds the old
            // 3.
            Assert.Throws<IOException>(() => storage.Save());
            Assert.Equal(3, new JsonFileStorage(path, new PlainCrypt()).GetInt("n"));
            crypt.fails = false;
            // The failed save leaves the store changed, so once encryption works Save writes 4.
            Assert.True(storage.Save());
            Assert.Equal(4, new JsonFileStorage(path, new PlainCrypt()).GetInt("n"));
            File.WriteAllText(path, "[1]");
            // A JSON array or truncated JSON in the file loads as an empty store instead of
            // throwing.
            Assert.False(new JsonFileStorage(path, new PlainCrypt()).HasKey("n"));
            File.WriteAllText(path, "{\"n\":");
            Assert.False(new JsonFileStorage(path, new PlainCrypt()).HasKey("n"));
        }
    }
}
