// Stand-in for Unity's UnityEngine.Transform and RectTransform (not Unity's code): local position, rotation and scale
// under a parent, world values derived through the parent chain, child lists in sibling order, and the usual moving
// and turning helpers. RectTransform's layout values are plain stored values (nothing is laid out).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        internal Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT is null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT is null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        // Scales multiplied down the chain (rotated non-uniform scale is not skewed here).
        internal Vector3 lossyScale => parentT is null ? localScale : Mul(parentT.lossyScale, localScale);

        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent => parentT;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // Keeps the world position, rotation and scale.
        public void SetParent(Transform parent)
        {
            if (ReferenceEquals(parent, parentT)) return;
            for (Transform t = parent; !(t is null); t = t.parentT)
                if (ReferenceEquals(t, this)) { Debug.LogError("SetParent: cannot make " + name + " a child of its own child."); return; }
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            AttachRaw(parent);
            position = p;
            rotation = r;
            Vector3 ps = parent is null ? Vector3.one : parent.lossyScale;
            localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
            if (!(parent is null)) gameObject.SetAssetTree(parent.gameObject.isAsset);
            Host.Refresh(gameObject);
        }

        // Moves this transform under parent (last sibling), keeping its local values.
        internal void AttachRaw(Transform parent)
        {
            parentT?.children.Remove(this);
            parentT = parent;
            parent?.children.Add(this);
        }

        // Direct children by name, or a path "a/b" through them; inactive children are found too.
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in current.children)
                    if (c.name == part && !c.destroyed) { next = c; break; }
                if (next is null) return null;
                current = next;
            }
            return current;
        }

        public int GetSiblingIndex() => parentT is null ? Host.RootIndex(this) : parentT.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parentT is null) return; // scene roots keep creation order here
            List<Transform> list = parentT.children;
            list.Remove(this);
            list.Insert(index < 0 ? 0 : index > list.Count ? list.Count : index, this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * Mul(localScale, point);
            return parentT is null ? p : parentT.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentT is null ? point : parentT.InverseTransformPoint(point);
            Vector3 q = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
        }

        // Along the transform's own axes.
        public void Translate(Vector3 translation) => position += TransformDirection(translation);

        // Along relativeTo's axes (world axes when it is null).
        public void Translate(float x, float y, float z, Transform relativeTo)
        {
            var translation = new Vector3(x, y, z);
            position += relativeTo is null ? translation : relativeTo.TransformDirection(translation);
        }

        // About the transform's own axes (Space.Self, the only space).
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Rotate(Vector3 axis, float angle, Space relativeTo) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);

        public void LookAt(Transform target) => LookAt(target.position);

        // Turns the z axis toward the point, keeping the y axis toward world up.
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude < 1e-12f) return;
            rotation = Quaternion.LookRotation(dir);
        }

        internal virtual void CopyFrom(Transform src)
        {
            localPosition = src.localPosition;
            localRotation = src.localRotation;
            localScale = src.localScale;
        }

        internal static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static float Div(float a, float b) => b == 0f ? 0f : a / b;
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 anchoredPosition;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        float anchoredZ;

        public Vector3 anchoredPosition3D
        {
            get => new Vector3(anchoredPosition.x, anchoredPosition.y, anchoredZ);
            set { anchoredPosition = new Vector2(value.x, value.y); anchoredZ = value.z; }
        }

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            if (!(src is RectTransform r)) return;
            sizeDelta = r.sizeDelta;
            anchoredPosition3D = r.anchoredPosition3D;
            anchorMin = r.anchorMin;
            anchorMax = r.anchorMax;
        }
    }
}
