// Stand-in for the Unity engine, written to run these scripts without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Component : Object {
        internal GameObject m_gameObject;
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.m_transform;
        public override string name { get => m_gameObject?.name; set => m_gameObject.name = value; }
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);

        internal void Kill() {
            if (this is Transform) { Debug.LogError("Destroying a Transform is not allowed."); return; }
            if (this is Behaviour b) {
                b.m_enabled = false;
                b.Refresh();
                if (b.m_awoken) Messages.Send(b, "OnDestroy");
            }
            m_gameObject.m_components.Remove(this);
            Forget();
        }

        internal void Forget() {
            m_destroyed = true;
            if (this is MonoBehaviour mb) { mb.StopAllCoroutines(); Host.behaviours.Remove(mb); }
        }
    }

    public class Behaviour : Component {
        internal bool m_enabled = true, m_awoken, m_live, m_started;

        public bool enabled {
            get => m_enabled;
            set { if (m_enabled != value) { m_enabled = value; Refresh(); } }
        }
        public bool isActiveAndEnabled => m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy;

        internal void Refresh() {
            if (m_destroyed || m_gameObject is null) return;
            if (!m_awoken && m_gameObject.activeInHierarchy) { m_awoken = true; Messages.Send(this, "Awake"); }
            bool on = isActiveAndEnabled && !m_destroyed;
            if (on && !m_live) { m_live = true; Messages.Send(this, "OnEnable"); }
            else if (!on && m_live) { m_live = false; Messages.Send(this, "OnDisable"); }
        }
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) {
            if (routine == null) throw new NullReferenceException("routine");
            if (m_gameObject is null || !m_gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Host.coroutines.Add(co);
            co.Run();
            return co;
        }
        public void StopCoroutine(Coroutine routine) => routine?.Stop();
        public void StopAllCoroutines() {
            foreach (var c in Host.coroutines.ToArray()) if (ReferenceEquals(c.m_owner, this)) c.Stop();
        }
    }

    static class Messages {
        static readonly Dictionary<(Type, string), MethodInfo> s_cache = new();
        static readonly HashSet<Type> s_roots = new HashSet<Type> {
            typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject)
        };
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static MethodInfo Find(Type type, string name, int argc) {
            lock (s_cache) {
                if (s_cache.TryGetValue((type, name), out var m)) return m;
                for (var t = type; m == null && t != null && !s_roots.Contains(t); t = t.BaseType)
                    m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
                return s_cache[(type, name)] = m;
            }
        }

        internal static void Send(Object target, string name, params object[] args) {
            var m = Find(target.GetType(), name, args.Length);
            if (m == null) return;
            try {
                var result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                // Any message that returns IEnumerator is started as a coroutine here, Awake
                // included; Unity runs Start as a coroutine but not Awake.
                if (result is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            } catch (Exception ex) {
                Debug.LogException(ex, target);
            }
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction {
        internal readonly MonoBehaviour m_owner;
        readonly Stack<IEnumerator> m_stack = new();
        object m_wait;
        int m_frame;
        float m_until;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            m_owner = owner;
            m_stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame) {
            if (m_done) return false;
            if (m_wait is WaitForEndOfFrame) return endOfFrame;
            return !endOfFrame && m_wait switch {
                Coroutine c => c.m_done,
                AsyncOperation op => op.isDone,
                WaitForSeconds _ => Time.time >= m_until,
                _ => Time.frameCount >= m_frame,
            };
        }

        internal void Run() {
            while (!m_done) {
                if (m_owner.m_destroyed || !m_owner.gameObject.activeInHierarchy) { Stop(); return; }
                var e = m_stack.Peek();
                bool more;
                try {
                    more = e.MoveNext();
                } catch (Exception ex) {
                    Debug.LogException(ex, m_owner);
                    Stop();
                    return;
                }
                if (m_done) return;
                if (!more) {
                    m_stack.Pop();
                    if (m_stack.Count == 0) { Stop(); return; }
                    continue;
                }
                var y = e.Current;
                if (y is IEnumerator sub) { m_stack.Push(sub); continue; }
                if (y is Coroutine c && c.m_done) continue;
                m_wait = y;
                m_frame = Time.frameCount + 1;
                if (y is WaitForSeconds w) m_until = Time.time + w.m_seconds;
                return;
            }
        }

        internal void Stop() {
            if (m_done) return;
            m_done = true;
            Host.coroutines.Remove(this);
            foreach (var c in Host.coroutines.ToArray())
                if (c.m_wait == this && !c.m_done) c.Run();
        }
    }

    public class AsyncOperation : YieldInstruction {
        Action<AsyncOperation> m_completed;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed {
            add { if (isDone) value(this); else m_completed += value; }
            remove { m_completed -= value; }
        }
        internal void Finish() {
            if (isDone) return;
            progress = 1f;
            isDone = true;
            var handlers = m_completed;
            m_completed = null;
            handlers?.Invoke(this);
        }
    }
}
