// Stand-in for the Unity engine, written to run these scripts without Unity.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component, IEnumerable {
        internal Transform m_parent;
        internal List<Transform> m_children = new();
        internal Vector3 m_position, m_scale = Vector3.one;
        internal Quaternion m_rotation = Quaternion.identity;

        internal Transform() { }

        public Transform parent { get => m_parent; set => SetParent(value); }
        public Transform root { get { var t = this; while (t.m_parent is not null) t = t.m_parent; return t; } }
        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];
        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();

        public Vector3 localPosition { get => m_position; set => m_position = value; }
        public Vector3 localScale { get => m_scale; set => m_scale = value; }
        public Quaternion localRotation { get => m_rotation; set => m_rotation = value; }
        public Vector3 position {
            // World position only adds the parents' local positions, ignoring their rotation and
            // scale; Unity applies the full parent transform.
            get => m_parent is null ? m_position : m_parent.position + m_position;
            set => m_position = m_parent is null ? value : value - m_parent.position;
        }
        /// <summary>
        /// Reads and writes the local rotation; in Unity this is the world rotation, combined with
        /// every parent's.
        /// </summary>
        public Quaternion rotation { get => m_rotation; set => m_rotation = value; }

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays) {
            if (parent is not null && parent.IsChildOf(this)) { Debug.LogError("Cannot parent a transform to its own child."); return; }
            var pos = position;
            gameObject.Apply(() => {
                m_parent?.m_children.Remove(this);
                m_parent = parent;
                parent?.m_children.Add(this);
            });
            // Only the position is kept; Unity also keeps world rotation and scale when
            // worldPositionStays is true.
            if (worldPositionStays) position = pos;
        }

        public bool IsChildOf(Transform parent) {
            for (var t = this; t is not null; t = t.m_parent) if (ReferenceEquals(t, parent)) return true;
            return false;
        }

        public Transform Find(string path) {
            var t = this;
            foreach (var part in path.Split('/')) {
                t = t.m_children.Find(c => c.gameObject.name == part);
                if (t is null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) => Find(path);
        public void SetAsLastSibling() { if (m_parent is not null) { m_parent.m_children.Remove(this); m_parent.m_children.Add(this); } }

        internal void CopyFrom(Transform other) {
            m_position = other.m_position;
            m_rotation = other.m_rotation;
            m_scale = other.m_scale;
            if (this is RectTransform r && other is RectTransform o) {
                r.anchorMin = o.anchorMin; r.anchorMax = o.anchorMax; r.pivot = o.pivot; r.sizeDelta = o.sizeDelta;
            }
        }
    }

    public sealed class RectTransform : Transform {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        internal RectTransform() { }

        public Vector2 anchoredPosition {
            get => new Vector2(m_position.x, m_position.y);
            set => m_position = new Vector3(value.x, value.y, m_position.z);
        }
        public Rect rect {
            get {
                var p = (m_parent as RectTransform)?.rect ?? default;
                float w = sizeDelta.x + (anchorMax.x - anchorMin.x) * p.width, h = sizeDelta.y + (anchorMax.y - anchorMin.y) * p.height;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }
    }
}
