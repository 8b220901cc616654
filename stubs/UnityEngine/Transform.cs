// Stand-in for the Unity engine (headless, in memory): Transform, position/scale in the hierarchy (rotations are held, not applied: the game turns nothing).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            // Here the world rotation is just the local one, with no parent rotation composed in.
            // Unity combines the parents' rotations, and its setter sets the world value rather
            // than the local one.
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        // Setting the parent keeps the world position and scale, as Unity's parent setter does.
        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        private void SetParent(Transform parent, bool worldPositionStays)
        {
            for (Transform t = parent; t != null; t = t._parent)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot make '" + name + "' a child of itself.");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            gameObject.ChangeHierarchy(() =>
            {
                if (_parent != null)
                {
                    _parent._children.Remove(this);
                }
                _parent = parent;
                if (parent != null)
                {
                    parent._children.Add(this);
                }
            });
            if (worldPositionStays)
            {
                position = worldPosition;
                _localScale = _parent == null ? worldScale : Vector3.Scale(worldScale, Inverse(_parent.lossyScale));
            }
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        // A child by name, or a path of names separated by '/'.
        public Transform Find(string n)
        {
            Transform found = this;
            foreach (string part in n.Split('/'))
            {
                found = found._children.Find(child => child.name == part);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        public Transform FindChild(string n)
        {
            return Find(n);
        }

        private Vector3 TransformPoint(Vector3 localPoint)
        {
            return position + Vector3.Scale(lossyScale, localPoint);
        }

        private Vector3 InverseTransformPoint(Vector3 worldPoint)
        {
            return Vector3.Scale(Inverse(lossyScale), worldPoint - position);
        }

        // Placed as a clone is: under the parent with the original's local values.
        internal void Place(Transform parent, Vector3 localPos, Quaternion localRot, Vector3 localScl)
        {
            _parent = parent;
            if (parent != null)
            {
                parent._children.Add(this);
            }
            _localPosition = localPos;
            _localRotation = localRot;
            _localScale = localScl;
        }

        private static Vector3 Inverse(Vector3 scale)
        {
            return new Vector3(scale.x == 0f ? 0f : 1f / scale.x, scale.y == 0f ? 0f : 1f / scale.y, scale.z == 0f ? 0f : 1f / scale.z);
        }
    }
}
