/*
 * Identifier built on a string, compared by value: two keys are equal when their ids match, even
 * across Key and GlobalKey. Any string converts implicitly to a Key.
 */
namespace DraneTro.Arch.View {
    public class Key {
        protected Key(string id) {
            m_id = id;
        }

        public static Key Of(string id) => new Key(id);

        public static implicit operator Key(string id) => new Key(id);

        public override bool Equals(object other) => other is Key key && key.m_id == m_id;

        /// <summary>
        /// A key made from a null id throws here when hashed, for example when used as a dictionary
        /// key.
        /// </summary>
        public override int GetHashCode() => m_id.GetHashCode();

        public override string ToString() => m_id;

        readonly string m_id;
    }
}
