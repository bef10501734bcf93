/*
 * Short L overloads for use through a static import, each forwarding to Localization.Localize. The
 * fixed-arity forms take up to three name/value pairs, and the params form expects names and
 * values to alternate in one array.
 */
namespace DraneTro.Localization {
    public static class StaticImport {
        public static string L(string key) { return Localization.Localize(key); }
        public static string L(string key, string arg1, object value1) { return Localization.Localize(key, arg1, value1); }
        public static string L(string key, string arg1, object value1, string arg2, object value2) { return Localization.Localize(key, arg1, value1, arg2, value2); }
        public static string L(string key, string arg1, object value1, string arg2, object value2, string arg3, object value3) { return Localization.Localize(key, arg1, value1, arg2, value2, arg3, value3); }
        public static string L(string key, params object[] args) { return Localization.Localize(key, args); }
    }
}
