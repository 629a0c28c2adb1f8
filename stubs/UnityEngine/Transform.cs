// Stand-in for UnityEngine: transforms (hierarchy, position, rotation, scale) and RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 position0;
        Quaternion rotation0 = Quaternion.identity;
        Vector3 scale0 = Vector3.one;

        public Transform parent { get { return parentTransform; } }
        public Vector3 localPosition { get { return position0; } set { position0 = value; } }
        public Quaternion localRotation { get { return rotation0; } set { rotation0 = value; } }
        public Vector3 localScale { get { return scale0; } set { scale0 = value; } }
        public Vector3 localEulerAngles { get { return rotation0.eulerAngles; } set { rotation0 = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        public Vector3 position
        {
            get { return parentTransform == null ? position0 : parentTransform.ToWorld(position0); }
            set { position0 = parentTransform == null ? value : parentTransform.ToLocal(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? rotation0 : parentTransform.rotation * rotation0; }
            set { rotation0 = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        internal Vector3 lossyScale { get { return parentTransform == null ? scale0 : Vector3.Scale(parentTransform.lossyScale, scale0); } }

        internal Transform root
        {
            get
            {
                var t = this;
                while (t.parentTransform != null)
                    t = t.parentTransform;
                return t;
            }
        }

        Vector3 ToWorld(Vector3 p)
        {
            var q = position0 + rotation0 * Vector3.Scale(scale0, p);
            return parentTransform == null ? q : parentTransform.ToWorld(q);
        }

        Vector3 ToLocal(Vector3 p)
        {
            var q = parentTransform == null ? p : parentTransform.ToLocal(p);
            return Vector3.Unscale(Quaternion.Inverse(rotation0) * (q - position0), scale0);
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the List's ArgumentOutOfRangeException in this stub,
            // unlike Unity, which throws a UnityException saying the child is out of bounds.
            return children[index];
        }

        // A path of child names separated by '/'.
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
                rotation0 = rotation0 * q;
            else
                rotation = q * rotation;
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            var p = position;
            var r = rotation;
            var s = lossyScale;
            // This stub does not check whether the new parent is this transform or one of its
            // descendants, unlike Unity, which refuses such a parent.
            Attach(parent);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
                scale0 = parent == null ? s : Vector3.Unscale(s, parent.lossyScale);
            }
            Engine.Refresh(gameObject);
        }

        // Moves this transform to the end of parent's children; a new root keeps the scene it was in.
        internal void Attach(Transform parent)
        {
            var scene = root.gameObject.sceneData;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            if (parent != null)
                parent.children.Add(this);
            else
                gameObject.sceneData = scene;
        }

        internal void CopyLocal(Transform source)
        {
            position0 = source.position0;
            rotation0 = source.rotation0;
            scale0 = source.scale0;
        }
    }

    // Every GameObject's transform; anchoredPosition is the local x, y.
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
