// Stand-in for the Unity engine, written to run these scripts without Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> m_components = new();
        internal Transform m_transform;
        internal bool m_activeSelf = true, m_hidden, m_keep, m_dying;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) {
            this.name = name;
            Attach(new Transform());
            Host.objects.Add(this);
            foreach (var type in components) AddComponent(type);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && !m_hidden && !m_dying && !m_destroyed
            && (m_transform.m_parent is null || m_transform.m_parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            if (m_activeSelf != value) Apply(() => m_activeSelf = value);
        }

        internal void Collect(List<GameObject> list) {
            list.Add(this);
            foreach (var child in m_transform.m_children) child.gameObject.Collect(list);
        }

        internal void Apply(Action change) {
            List<GameObject> all = new();
            Collect(all);
            var was = all.ConvertAll(g => g.activeInHierarchy);
            change();
            for (int i = 0; i < all.Count; i++)
                if (was[i] != all[i].activeInHierarchy) all[i].Refresh();
        }

        void Refresh() {
            foreach (var c in m_components.ToArray()) (c as Behaviour)?.Refresh();
            if (!activeInHierarchy)
                foreach (var c in m_components.ToArray()) (c as MonoBehaviour)?.StopAllCoroutines();
        }

        internal void Attach(Component c) {
            c.m_gameObject = this;
            if (c is Transform t) m_transform = t;
            m_components.Add(c);
            if (c is MonoBehaviour mb) Host.behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) {
            if (m_destroyed) return null;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in req.types)
                    if (rt != null && !rt.IsAbstract && GetComponent(rt) is null) AddComponent(rt);
            if (typeof(Transform).IsAssignableFrom(type)) return type == typeof(RectTransform) ? ToRect() : m_transform;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            (c as Behaviour)?.Refresh();
            return c;
        }

        internal RectTransform ToRect() {
            if (m_transform is RectTransform r) return r;
            var old = m_transform;
            r = new RectTransform { m_gameObject = this, m_parent = old.m_parent, m_children = old.m_children };
            r.CopyFrom(old);
            foreach (var child in r.m_children) child.m_parent = r;
            if (old.m_parent is not null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = r;
            m_components[0] = m_transform = r;
            old.m_destroyed = true;
            return r;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => m_components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => m_components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            List<T> list = new();
            Gather(list, includeInactive);
            return list.ToArray();
        }
        void Gather<T>(List<T> list, bool all) {
            if (!all && !activeInHierarchy) return;
            list.AddRange(m_components.OfType<T>());
            foreach (var child in m_transform.m_children) child.gameObject.Gather(list, all);
        }

        public static GameObject Find(string name) {
            // Leading and trailing slashes are trimmed, so the path is matched against the end of
            // each active object's chain of parents and need not start at a root, unlike Unity,
            // where a leading slash requires one; for "B/C", an active C under B under A matches.
            var parts = name.Trim('/').Split('/');
            foreach (var go in Host.objects.ToArray()) {
                if (!go.activeInHierarchy) continue;
                var t = go.m_transform;
                int i = parts.Length - 1;
                while (i >= 0 && t is not null && t.gameObject.name == parts[i]) { t = t.m_parent; i--; }
                if (i < 0) return go;
            }
            return null;
        }

        internal GameObject CloneTree(Dictionary<object, object> map, GameObject parent) {
            var copy = new GameObject(name) { m_activeSelf = m_activeSelf, m_hidden = parent is null, layer = layer, tag = tag };
            map[this] = copy;
            if (parent is not null) { copy.m_transform.m_parent = parent.m_transform; parent.m_transform.m_children.Add(copy.m_transform); }
            if (m_transform is RectTransform) copy.ToRect();
            copy.m_transform.CopyFrom(m_transform);
            map[m_transform] = copy.m_transform;
            foreach (var c in m_components.Skip(1)) {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)nc).m_enabled = b.m_enabled;
                copy.Attach(nc);
                map[c] = nc;
            }
            foreach (var child in m_transform.m_children.ToArray()) child.gameObject.CloneTree(map, copy);
            return copy;
        }

        internal void Kill() {
            List<GameObject> all = new();
            Collect(all);
            foreach (var g in all) g.m_dying = true;
            foreach (var g in all) foreach (var c in g.m_components.ToArray()) (c as Behaviour)?.Refresh();
            foreach (var g in all)
                foreach (var c in g.m_components.ToArray())
                    if (c is Behaviour b && b.m_awoken) Messages.Send(b, "OnDestroy");
            m_transform.m_parent?.m_children.Remove(m_transform);
            foreach (var g in all) {
                g.m_destroyed = true;
                Host.objects.Remove(g);
                foreach (var c in g.m_components) c.Forget();
            }
        }
    }
}
