// Stand-in for Unity's Transform and RectTransform: the hierarchy (parent, children, sibling
// index, Find by path) and plain position/scale/rotation values; no matrices, no layout.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentValue;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get => parentValue;
            set => SetParent(value);
        }

        public Transform root => parentValue == null ? this : parentValue.root;
        public int childCount => children.Count;

        public Vector3 position
        {
            get => parentValue == null ? localPosition : parentValue.position + localPosition;
            set => localPosition = parentValue == null ? value : value - parentValue.position;
        }

        public Vector3 eulerAngles
        {
            get => localEulerAngles;
            set => localEulerAngles = value;
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(localEulerAngles);
            set => localEulerAngles = value.eulerAngles;
        }


        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentValue) return;
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 world = position;
            if (parentValue != null) parentValue.children.Remove(this);
            else Host.roots.Remove(gameObject);
            parentValue = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!gameObject.isAsset) Host.roots.Add(gameObject);
            if (worldPositionStays) position = world;
            if (gameObject.IsAsset || wasActive == gameObject.activeInHierarchy) return;
            if (wasActive) Lifecycle.Deactivate(gameObject); else Lifecycle.Activate(gameObject);
        }

        internal void Attach(Transform newParent)
        {
            parentValue = newParent;
            newParent.children.Add(this);
        }

        // Used when a RectTransform takes this Transform's place on its GameObject.
        internal void MoveTo(Transform other)
        {
            other.parentValue = parentValue;
            other.localPosition = localPosition;
            other.localScale = localScale;
            other.localEulerAngles = localEulerAngles;
            other.children.AddRange(children);
            foreach (Transform child in children) child.parentValue = other;
            if (parentValue != null) parentValue.children[parentValue.children.IndexOf(this)] = other;
        }

        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parentValue == null ? Host.roots.IndexOf(gameObject) : parentValue.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parentValue == null) return;
            parentValue.children.Remove(this);
            parentValue.children.Insert(Mathf.Clamp(index, 0, parentValue.children.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.gameObject.name == part);
                if (current == null) return null;
            }
            return current;
        }


        public void Rotate(float x, float y, float z) => localEulerAngles += new Vector3(x, y, z);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta = new Vector2(100, 100);
    }
}
