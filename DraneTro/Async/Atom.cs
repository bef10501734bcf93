/*
 * Tracks dependencies between atoms. The thread-static s_current holds the observer now computing,
 * and every Source read while it is set adds that observer and reports back through Subscribed.
 * ValueAtom notifies when a write changes its value. FuncAtom is both source and observer: it
 * marks itself dirty, drops its sources and recomputes on the next read. PullAtom puts a ValueAtom
 * over a FuncAtom. A notification is one-shot: observers are cleared and must read again to
 * subscribe again.
 */
using System;
using System.Collections.Generic;

namespace DraneTro.Async {
    /// <summary>
    /// Observable cells. A read inside a computation or a reaction records the atom as its
    /// dependency; a change of the atom makes them compute again.
    /// </summary>
    public static class Atom {
        public static IMutableAtom<T> Value<T>(T value) => new ValueAtom<T>(value);

        /// <summary>
        /// Caches the result of compute and recomputes, on the next read, once an atom it read has
        /// changed.
        /// </summary>
        public static IAtom<T> Func<T>(Func<T> compute) => new FuncAtom<T>(compute);

        /// <summary>
        /// A writable atom whose contents come from pull: a read before any write gets pull of an
        /// empty request; a write stores pull of the written value.
        /// </summary>
        public static IMutableAtom<T> New<T>(Func<IAtomPullRequest<T>, T> pull) => new PullAtom<T>(pull);

        /// <summary>
        /// Keeps one computed atom in memo, created on the first call, and returns its value.
        /// </summary>
        public static T Of<T>(ref IAtom<T> memo, Func<T> compute) {
            // The memo is filled only once. Later calls ignore their compute argument, so passing
            // a different function has no effect.
            if(memo == null)
                memo = Func(compute);
            return memo.value;
        }

        internal interface IObserver {
            void Invalidate();
            void Subscribed(Source source);
        }

        internal class Source {
            public void Track() {
                // HashSet.Add returns false for an observer already present, so Subscribed fires
                // once per source even when a computation reads the atom several times.
                if(s_current != null && m_observers.Add(s_current))
                    s_current.Subscribed(this);
            }

            public void Unsubscribe(IObserver observer) => m_observers.Remove(observer);

            public void Notify() {
                // The set is copied and cleared before Invalidate runs, because
                // FuncAtom.Invalidate calls Unsubscribe on its sources, which would change
                // m_observers during the loop.
                var observers = new IObserver[m_observers.Count];
                m_observers.CopyTo(observers);
                m_observers.Clear();
                foreach(var observer in observers)
                    observer.Invalidate();
            }

            readonly HashSet<IObserver> m_observers = new HashSet<IObserver>();
        }

        /// <summary>
        /// Restoring the previous observer in finally lets an inner FuncAtom's reads register on
        /// itself and hands control back to the outer observer, even when compute throws.
        /// </summary>
        internal static T Tracking<T>(IObserver observer, Func<T> compute) {
            var previous = s_current;
            s_current = observer;
            try {
                return compute();
            } finally {
                s_current = previous;
            }
        }

        [ThreadStatic] static IObserver s_current;

        class ValueAtom<T> : Source, IMutableAtom<T> {
            public ValueAtom(T value) {
                m_value = value;
            }

            public T value {
                get {
                    Track();
                    return m_value;
                }
                set => Set(value);
            }

            public void Set(T value) {
                if(EqualityComparer<T>.Default.Equals(m_value, value))
                    return;
                m_value = value;
                Notify();
            }

            public override string ToString() => Convert.ToString(m_value);

            T m_value;
        }

        class FuncAtom<T> : Source, IAtom<T>, IObserver {
            public FuncAtom(Func<T> compute) {
                m_compute = compute;
            }

            public T value {
                get {
                    Track();
                    if(m_dirty) {
                        // If compute throws, m_dirty stays true and the next read tries again.
                        m_value = Tracking(this, m_compute);
                        m_dirty = false;
                    }
                    return m_value;
                }
            }

            public void Invalidate() {
                // Repeated changes before the next read notify downstream only once.
                if(m_dirty)
                    return;
                m_dirty = true;
                // Every subscription is dropped here and rebuilt on the next read, so atoms that a
                // new branch no longer reads stop invalidating this one.
                foreach(var source in m_sources)
                    source.Unsubscribe(this);
                m_sources.Clear();
                Notify();
            }

            public void Subscribed(Source source) => m_sources.Add(source);

            public override string ToString() => Convert.ToString(value);

            readonly Func<T> m_compute;
            readonly List<Source> m_sources = new List<Source>();
            bool m_dirty = true;
            T m_value;
        }

        class PullAtom<T> : IMutableAtom<T> {
            public PullAtom(Func<IAtomPullRequest<T>, T> pull) {
                m_pull = pull;
                // Reads made before any write come from pull with an empty Request, where hasValue
                // is false. Because m_unset is a FuncAtom, it recomputes when atoms read by pull
                // change.
                m_unset = new FuncAtom<T>(() => pull(new Request<T>()));
            }

            public T value {
                get => m_written != null ? m_written.value : m_unset.value;
                set => Set(value);
            }

            public void Set(T value) {
                // The written value passes through pull before it is stored. For example, a pull
                // that clamps to 0..100 stores 100 when 150 is written.
                var stored = m_pull(new Request<T>(value));
                if(m_written != null) {
                    m_written.Set(stored);
                    return;
                }
                // The first write creates m_written and invalidates m_unset. Readers that depended
                // on the unset value are notified, and they switch to m_written on their next
                // read.
                m_written = new ValueAtom<T>(stored);
                m_unset.Invalidate();
            }

            public override string ToString() => Convert.ToString(value);

            readonly Func<IAtomPullRequest<T>, T> m_pull;
            readonly FuncAtom<T> m_unset;
            ValueAtom<T> m_written;
        }

        class Request<T> : IAtomPullRequest<T> {
            public Request() {
            }

            public Request(T value) {
                m_hasValue = true;
                m_value = value;
            }

            public bool hasValue => m_hasValue;
            public T value => m_value;

            public T GetValueOrDefault(T defaultValue) => m_hasValue ? m_value : defaultValue;

            readonly bool m_hasValue;
            readonly T m_value;
        }
    }
}
