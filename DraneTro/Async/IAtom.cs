namespace DraneTro.Async {
    public interface IAtom<T> {
        /// <summary>
        /// A read inside a computation records this atom as its dependency.
        /// </summary>
        T value { get; }
    }
}
