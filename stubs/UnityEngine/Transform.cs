// Part of the plain stand-in for the game engine (not the engine itself): Transform, with world
// values worked out through the parent chain.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        /// <summary>
        /// Read-only in this stub, whereas Unity's Transform.localScale can also be set. Here the
        /// scale changes only through localScl or the parent setter.
        /// </summary>
        public Vector3 localScale
        {
            get { return localScl; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Internal here, while Unity exposes lossyScale as a public read-only property.
        /// </summary>
        internal Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        /// <summary>Setting it keeps the world position, rotation and, as far as it goes, scale.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform == value)
                {
                    return;
                }
                Vector3 worldPos = position;
                Quaternion worldRot = rotation;
                Vector3 worldScale = lossyScale;
                Engine.ChangeActivation(gameObject, () =>
                {
                    if (parentTransform != null)
                    {
                        parentTransform.children.Remove(this);
                    }
                    parentTransform = value;
                    if (value != null)
                    {
                        value.children.Add(this);
                    }
                });
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                localScl = new Vector3(Divide(worldScale.x, ps.x), Divide(worldScale.y, ps.y), Divide(worldScale.z, ps.z));
                position = worldPos;
                rotation = worldRot;
            }
        }

        /// <summary>Takes the other transform's place: its pose, parent and children.</summary>
        internal void TakeOver(Transform other)
        {
            localPos = other.localPos;
            localRot = other.localRot;
            localScl = other.localScl;
            parentTransform = other.parentTransform;
            if (parentTransform != null)
            {
                parentTransform.children[parentTransform.children.IndexOf(other)] = this;
            }
            foreach (Transform child in other.children)
            {
                child.parentTransform = this;
                children.Add(child);
            }
        }

        static float Divide(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPos + localRot * Vector3.Scale(localScl, p);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRot) * (local - localPos);
            return new Vector3(Divide(v.x, localScl.x), Divide(v.y, localScl.y), Divide(v.z, localScl.z));
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        /// <summary>Turns about the object's own axes.</summary>
        public void Rotate(Vector3 eulerAngles)
        {
            localRot = localRot * Quaternion.Euler(eulerAngles);
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-10f)
            {
                rotation = Quaternion.LookRotation(d);
            }
        }
    }
}
