/*
 * Each factory pairs a read and a write of one IStorage key and passes them to Stored. The atom
 * function that Stored builds reads when the request has no value; otherwise it writes the value
 * and returns it. String and DateTime arrays become text joined with '|', and a DateTime becomes
 * the decimal text of its ToBinary value.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DraneTro.Async;
using System;
using System.Linq;

namespace DraneTro.Storage {
    /// <summary>
    /// Atoms that read their first value from storage, the default when the key is absent, and
    /// write every set value back under the same key.
    /// </summary>
    public static class AtomStorage {
        public static IMutableAtom<ObscuredInt> IntValue(IStorage storage, string key, int defaultValue) =>
            Stored<ObscuredInt>(() => storage.GetInt(key, defaultValue), v => storage.SetInt(key, v));

        public static IMutableAtom<int> SafeIntValue(IStorage storage, string key, int defaultValue = 0) =>
            Stored(() => storage.GetInt(key, defaultValue), v => storage.SetInt(key, v));

        /// <summary>
        /// An absent key, or text that is not a long, reads as default(DateTime).
        /// </summary>
        public static IMutableAtom<DateTime> DateTimeValue(IStorage storage, string key) =>
            Stored(() => ParseDateTime(storage.GetString(key, "")), v => storage.SetString(key, Stringify(v)));

        public static IMutableAtom<string> StringValue(IStorage storage, string key, string defaultValue = "") =>
            Stored(() => storage.GetString(key, defaultValue), v => storage.SetString(key, v));

        /// <summary>
        /// Empty parts are dropped on read, so ["a|b"] reads back as ["a", "b"] and [""] reads back
        /// as an empty array; defaultValue is used only when the key is absent.
        /// </summary>
        public static IMutableAtom<string[]> StringArrayValue(IStorage storage, string key, params string[] defaultValue) =>
            Stored(() => storage.HasKey(key) ? storage.GetString(key, "").Split('|', StringSplitOptions.RemoveEmptyEntries) : defaultValue,
                v => storage.SetString(key, string.Join("|", v)));

        public static string Stringify(DateTime[] values) => string.Join("|", values.Select(Stringify));

        /// <summary>
        /// Keeps empty parts and turns each into default(DateTime), so an empty string gives one
        /// such element.
        /// </summary>
        public static DateTime[] ParseDateTimeArray(string text) => text.Split('|').Select(ParseDateTime).ToArray();

        static string Stringify(DateTime value) => value.ToBinary().ToString();

        static DateTime ParseDateTime(string text) => long.TryParse(text, out var binary) ? DateTime.FromBinary(binary) : default(DateTime);

        static IMutableAtom<T> Stored<T>(Func<T> read, Action<T> write) => Atom.New<T>(request => {
            if(!request.hasValue) return read();
            write(request.value);
            return request.value;
        });
    }
}
