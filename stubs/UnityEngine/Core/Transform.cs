// Stand-in for Unity's Transform and RectTransform (UnityEngine): a parent/child tree; position is the plain sum of local positions up the chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }

        // Parent rotations are not composed: plain, as nothing is drawn.
        public Quaternion rotation
        {
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        internal Transform root { get { return parentT == null ? this : parentT.root; } }

        public int childCount { get { return children.Count; } }

        public void SetParent(Transform p) { SetParent(p, true); }

        internal void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, null) ? parentT == null : ReferenceEquals(p, parentT)) return;
            for (Transform t = p; !ReferenceEquals(t, null); t = t.parentT)
                if (t == this) return;
            Vector3 world = position;
            Engine.ChangeActivation(gameObject, () =>
            {
                if (parentT != null) parentT.children.Remove(this);
                parentT = p;
                if (p != null) p.children.Add(this);
            });
            if (worldPositionStays) position = world;
        }

        // Drawn over its siblings: the last of its parent's children.
        public void SetAsLastSibling()
        {
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Add(this);
        }

        // "a/b" walks down by child names; on a placeholder object a missing child is made.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.name == part) { next = c; break; }
                if (next == null)
                {
                    if (!t.gameObject.IsPlaceholder) return null;
                    next = Placeholders.Child(t.gameObject, part, t.gameObject.fillDepth).transform;
                }
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// This assumes a centred pivot and anchors that meet at one point, whereas Unity derives
        /// the rect from the pivot, anchors and sizeDelta.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
    }
}
