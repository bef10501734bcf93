// Stand-in for the Anti-Cheat Toolkit's obscured types: plain value wrappers, nothing is hidden in memory.
namespace CodeStage.AntiCheat.ObscuredTypes {
    public struct ObscuredInt {
        readonly int m_value;
        ObscuredInt(int value) { m_value = value; }
        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.m_value;
        public override string ToString() => m_value.ToString();
    }

    public struct ObscuredBool {
        readonly bool m_value;
        ObscuredBool(bool value) { m_value = value; }
        public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
        public static implicit operator bool(ObscuredBool value) => value.m_value;
    }
}
