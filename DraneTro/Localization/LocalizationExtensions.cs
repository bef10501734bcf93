/*
 * Lets a key string localize itself with arguments, as "title".L().
 */
namespace DraneTro.Localization {
    public static class LocalizationExtensions {
        public static string L(this string key, params object[] args) => Localization.Localize(key, args);
    }
}
