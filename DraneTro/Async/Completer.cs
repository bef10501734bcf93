/*
 * Completer and Completer<T> own a future and settle it. Complete succeeds, CompleteException
 * fails with a non-null error, and the internal Settle passes an error, or null for success,
 * straight through.
 */
using System;

namespace DraneTro.Async {
    /// <summary>
    /// Settles its future; only the first Complete or CompleteException counts.
    /// </summary>
    public class Completer {
        public Future future => m_future;

        public void Complete() => m_future.Settle(null);

        /// <summary>
        /// A null error throws ArgumentNullException instead of settling, because a null error
        /// would count as success.
        /// </summary>
        public void CompleteException(Exception error) => m_future.Settle(error ?? throw new ArgumentNullException("error"));

        internal void Settle(Exception error) => m_future.Settle(error);

        readonly Future m_future = new Future();
    }

    public class Completer<T> {
        public Future<T> future => m_future;

        public void Complete(T value) => m_future.SetValue(value);

        public void CompleteException(Exception error) => m_future.Settle(error ?? throw new ArgumentNullException("error"));

        readonly Future<T> m_future = new Future<T>();
    }
}
