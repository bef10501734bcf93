// Stand-in for the Unity engine, written to run these scripts without Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        static int s_nextId;
        readonly int m_id = ++s_nextId;
        string m_name = "";
        internal bool m_destroyed;

        public virtual string name { get => m_name; set => m_name = value; }
        public int GetInstanceID() => m_id;
        public override int GetHashCode() => m_id;
        public override string ToString() => m_destroyed ? "null" : name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other is null && m_destroyed;

        static bool Dead(Object o) => o is null || o.m_destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        /// <summary>
        /// Unity delays the destruction until the end of the current frame, but this stub destroys
        /// at once, so the object compares equal to null as soon as the call returns.
        /// </summary>
        public static void Destroy(Object obj) {
            if (Dead(obj)) return;
            if (obj is GameObject go) go.Kill();
            else if (obj is Component c) c.Kill();
            else { Messages.Send(obj, "OnDisable"); Messages.Send(obj, "OnDestroy"); obj.m_destroyed = true; }
        }

        public static void DontDestroyOnLoad(Object target) {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is not null) go.transform.root.gameObject.m_keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, false, position, rotation);

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion rotation) {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null) {
                var copy = (Object)Serial.New(original.GetType());
                map[original] = copy;
                Serial.CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var root = src.CloneTree(map, null);
            foreach (var kv in map.ToArray())
                if (kv.Key is Component c && c is not Transform) Serial.CopyFields(c, kv.Value, map, 0);
            root.name = src.name + "(Clone)";
            var t = root.transform;
            if (parent is not null) t.SetParent(parent, worldStays);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation; }
            root.Apply(() => root.m_hidden = false);
            return (Object)map[original];
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Scan(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Scan(typeof(T)).Cast<T>().ToArray();

        static IEnumerable<Object> Scan(Type type) {
            foreach (var go in Host.objects.ToArray()) {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.m_components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.m_destroyed) yield return c;
            }
        }
    }
}
