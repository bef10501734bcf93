/*
 * A Key whose id is a type's full name. Two keys made for the same type compare equal.
 */
namespace DraneTro.Arch.View {
    public sealed class GlobalKey : Key {
        GlobalKey(string id) : base(id) {
        }

        public static GlobalKey Of<T>() => new GlobalKey(typeof(T).FullName);
    }
}
