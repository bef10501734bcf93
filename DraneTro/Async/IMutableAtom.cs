namespace DraneTro.Async {
    public interface IMutableAtom<T> : IAtom<T> {
        /// <summary>
        /// Redeclares value with a setter; setting it behaves as Set.
        /// </summary>
        new T value { get; set; }

        void Set(T value);
    }
}
