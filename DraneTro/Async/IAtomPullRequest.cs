namespace DraneTro.Async {
    /// <summary>
    /// What Atom.New's function is handed: the value being written, or none on a read before any
    /// write.
    /// </summary>
    public interface IAtomPullRequest<T> {
        bool hasValue { get; }
        T value { get; }

        T GetValueOrDefault(T defaultValue);
    }
}
