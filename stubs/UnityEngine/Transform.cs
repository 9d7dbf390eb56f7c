// Stand-in for UnityEngine.Transform: position, rotation and scale relative to a parent, and the children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Vector3 m_LocalPosition = Vector3.zero;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;
        internal Transform parentRaw;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position
        {
            get { return ReferenceEquals(parentRaw, null) ? m_LocalPosition : parentRaw.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = ReferenceEquals(parentRaw, null) ? value : parentRaw.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(parentRaw, null) ? m_LocalRotation : parentRaw.rotation * m_LocalRotation; }
            set { m_LocalRotation = ReferenceEquals(parentRaw, null) ? value : Quaternion.Inverse(parentRaw.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        // Scale in the world, rotations of the parents left aside.
        internal Vector3 lossyScale
        {
            // Unity makes lossyScale public, but this stub declares it internal.
            get { return ReferenceEquals(parentRaw, null) ? m_LocalScale : Vector3.Scale(parentRaw.lossyScale, m_LocalScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                return ReferenceEquals(parentRaw, null) ? local : parentRaw.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get { return localToWorldMatrix.inverse; }
        }

        /// <summary>
        /// Unity makes TransformPoint and InverseTransformPoint public, but this stub declares both
        /// internal.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
            return ReferenceEquals(parentRaw, null) ? p : parentRaw.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = ReferenceEquals(parentRaw, null) ? point : parentRaw.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale, Vector3.zero);
        }

        // In the object's own space.
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        // Euler angles in the object's own space.
        public void Rotate(Vector3 eulerAngles)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulerAngles);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        // Points forward at the target, up kept to the world's up; a target at the position changes nothing.
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 1e-12f)
            {
                rotation = Quaternion.LookRotation(direction, Vector3.up);
            }
        }

        // Setting it keeps the world position, rotation and scale; under a prefab the object becomes part of it.
        public Transform parent
        {
            get { return parentRaw; }
            set { Reparent(value); }
        }

        void Reparent(Transform parent)
        {
            if (ReferenceEquals(parent, parentRaw))
            {
                return;
            }
            for (Transform t = parent; !ReferenceEquals(t, null); t = t.parentRaw)
            {
                if (ReferenceEquals(t, this))
                {
                    return;
                }
            }
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            Detach();
            SetParentRaw(parent);
            position = worldPosition;
            rotation = worldRotation;
            m_LocalScale = ReferenceEquals(parent, null) ? worldScale : Divide(worldScale, parent.lossyScale, m_LocalScale);
            if (!ReferenceEquals(parent, null) && parent.gameObject.isAsset && !gameObject.isAsset)
            {
                Runtime.MakeAsset(gameObject);
            }
            Runtime.Refresh(gameObject);
        }

        internal void SetParentRaw(Transform parent)
        {
            parentRaw = parent;
            if (!ReferenceEquals(parent, null))
            {
                parent.children.Add(this);
            }
        }

        internal void Detach()
        {
            if (!ReferenceEquals(parentRaw, null))
            {
                parentRaw.children.RemoveAt(parentRaw.children.FindIndex(t => ReferenceEquals(t, this)));
                parentRaw = null;
            }
        }

        internal void SetLocal(Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
        {
            m_LocalPosition = localPosition;
            m_LocalRotation = localRotation;
            m_LocalScale = localScale;
        }

        /// <summary>
        /// Unity makes root public, but this stub declares it internal.
        /// </summary>
        internal Transform root
        {
            get { return ReferenceEquals(parentRaw, null) ? this : parentRaw.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // By index, as Unity does, so children moved away during the loop do not break it.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
            {
                yield return children[i];
            }
        }

        static Vector3 Divide(Vector3 a, Vector3 b, Vector3 whenZero)
        {
            return new Vector3(b.x != 0f ? a.x / b.x : whenZero.x, b.y != 0f ? a.y / b.y : whenZero.y, b.z != 0f ? a.z / b.z : whenZero.z);
        }
    }
}
