/*
 * Run subscribes the reaction to the atoms its action reads through Atom.Tracking. The first
 * Invalidate after that drops all subscriptions and queues the reaction in a static list. Only the
 * entry that makes the list non-empty connects RunPending once to Engine.lateUpdate with priority
 * int.MinValue.
 */
using DraneTro.Unity;
using System;
using System.Collections.Generic;

namespace DraneTro.Async {
    /// <summary>
    /// A tracking scope: runs its action, and once an atom the action read changes, runs it again
    /// after that frame's updates, once however many changed. Views and scene model builds run in
    /// one.
    /// </summary>
    public sealed class AtomReaction : IDisposable, Atom.IObserver {
        public AtomReaction(Action run) {
            m_run = run;
        }

        public void Run() {
            if(m_disposed)
                return;
            // Old sources are dropped first, so only atoms read in this run can trigger the next
            // one.
            Unsubscribe();
            Atom.Tracking<object>(this, () => {
                m_run();
                return null;
            });
        }

        public void Dispose() {
            m_disposed = true;
            Unsubscribe();
        }

        void Atom.IObserver.Invalidate() {
            Unsubscribe();
            if(m_disposed || s_pending.Contains(this))
                return;
            s_pending.Add(this);
            if(s_pending.Count == 1)
                Engine.lateUpdate.ConnectOnce(RunPending, int.MinValue);
        }

        void Atom.IObserver.Subscribed(Atom.Source source) => m_sources.Add(source);

        void Unsubscribe() {
            foreach(var source in m_sources)
                source.Unsubscribe(this);
            m_sources.Clear();
        }

        static void RunPending(params object[] args) {
            // The list is copied and cleared first, so reactions invalidated during the pass are
            // queued for a later one. An exception in one reaction is logged without stopping the
            // rest.
            var pending = s_pending.ToArray();
            s_pending.Clear();
            foreach(var reaction in pending) {
                try {
                    reaction.Run();
                } catch(Exception e) {
                    UnityEngine.Debug.LogException(e);
                }
            }
        }

        static readonly List<AtomReaction> s_pending = new List<AtomReaction>();

        readonly Action m_run;
        readonly List<Atom.Source> m_sources = new List<Atom.Source>();
        bool m_disposed;
    }
}
