namespace DraneTro {
    /// <summary>
    /// Holds one value, readable as the value itself; unassigned it holds the default.
    /// </summary>
    public struct Mem<T> {
        public T value => m_value;

        public Mem(T value) {
            m_value = value;
        }

        public static implicit operator Mem<T>(T value) => new Mem<T>(value);
        public static implicit operator T(Mem<T> mem) => mem.m_value;

        public override string ToString() => m_value == null ? string.Empty : m_value.ToString();

        readonly T m_value;
    }
}
