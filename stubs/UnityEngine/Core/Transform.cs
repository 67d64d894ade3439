// Stand-in for Unity's Transform (UnityEngine): position, rotation and scale through the parent chain. Not the engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NotCloned] internal Vector3 m_localPosition;
        [NotCloned] internal Quaternion m_localRotation = Quaternion.identity;
        [NotCloned] internal Vector3 m_localScale = Vector3.one;
        [NotCloned] internal Transform m_parent;
        [NotCloned] internal readonly List<Transform> m_children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = Quaternion.Normalize(value); }   // as Unity: normalized, (0,0,0,0) → identity
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 position
        {
            get { return m_parent is null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set
            {
                m_localPosition = m_parent is null ? value : m_parent.InverseTransformPoint(value);
            }
        }

        public Quaternion rotation
        {
            get
            {
                Quaternion result = m_localRotation;
                Transform current = m_parent;
                while (current is not null)
                {
                    result = current.m_localRotation * result;
                    current = current.m_parent;
                }
                return result;
            }
            set
            {
                m_localRotation = Quaternion.Normalize(m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value);
            }
        }

        /// <summary>
        /// The scale is a plain component-wise product of the local scales up the chain, ignoring
        /// every rotation, so a child of a rotated, non-uniformly scaled parent gets a different
        /// value than in Unity, which derives lossyScale from the full transform; for example,
        /// parent scale (2,1,1) turned 90 degrees about z gives the child (2,1,1) here rather than
        /// roughly (1,2,1).
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                Vector3 result = m_localScale;
                Transform current = m_parent;
                while (current is not null)
                {
                    result = Vector3.Scale(result, current.m_localScale);
                    current = current.m_parent;
                }
                return result;
            }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform current = this;
                while (current.m_parent is not null)
                {
                    current = current.m_parent;
                }
                return current;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_children.ToArray().GetEnumerator();
        }

        public bool IsChildOf(Transform parent)
        {
            Transform current = this;
            while (current is not null)
            {
                if (ReferenceEquals(current, parent))
                {
                    return true;
                }
                current = current.m_parent;
            }
            return false;
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_parent))
            {
                return;
            }
            if (parent is not null && parent.IsChildOf(this))
            {
                Debug.LogError("Cannot set the parent of '" + name + "' to itself or one of its children.");
                return;
            }
            GameObject gameObject = m_gameObject;
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPosition = default(Vector3);
            Quaternion worldRotation = default(Quaternion);
            Vector3 worldScale = default(Vector3);
            if (worldPositionStays)
            {
                worldPosition = position;
                worldRotation = rotation;
                worldScale = lossyScale;
            }
            Link(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                m_localScale = parent is null ? worldScale : DivideSafe(worldScale, parent.lossyScale);
            }
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive != nowActive)
            {
                if (nowActive)
                {
                    Engine.OnBecameActive(gameObject);
                }
                else
                {
                    Engine.OnBecameInactive(gameObject);
                }
            }
        }

        // Moves this transform under parent (or to the roots) without touching local values or lifecycle.
        internal void Link(Transform parent)
        {
            int sceneHandle = root.m_gameObject.m_sceneHandle;
            if (m_parent is not null)
            {
                m_parent.m_children.Remove(this);
            }
            else
            {
                Engine.RemoveRoot(m_gameObject);
            }
            m_parent = parent;
            if (parent is not null)
            {
                parent.m_children.Add(this);
            }
            else
            {
                m_gameObject.m_sceneHandle = sceneHandle;
                Engine.AddRoot(m_gameObject);
            }
        }

        public Transform Find(string n)
        {
            string[] parts = n.Split('/');
            Transform current = this;
            foreach (string part in parts)
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform found = null;
                List<Transform> children = current.m_children;
                for (int i = 0; i < children.Count; i++)
                {
                    if (children[i].m_gameObject.m_name == part)
                    {
                        found = children[i];
                        break;
                    }
                }
                if (found is null)
                {
                    return null;
                }
                current = found;
            }
            return current;
        }

        private Vector3 ApplyLocal(Vector3 point)
        {
            return m_localRotation * Vector3.Scale(point, m_localScale) + m_localPosition;
        }

        internal static Vector3 DivideSafe(Vector3 value, Vector3 scale)
        {
            return new Vector3(
                scale.x == 0f ? 0f : value.x / scale.x,
                scale.y == 0f ? 0f : value.y / scale.y,
                scale.z == 0f ? 0f : value.z / scale.z);
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 result = position;
            Transform current = this;
            while (current is not null)
            {
                result = current.ApplyLocal(result);
                current = current.m_parent;
            }
            return result;
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 result = m_parent is null ? position : m_parent.InverseTransformPoint(position);
            result = Quaternion.Inverse(m_localRotation) * (result - m_localPosition);
            return DivideSafe(result, m_localScale);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 TransformDirection(float x, float y, float z)
        {
            return rotation * new Vector3(x, y, z);
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers, Space.Self);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion eulerRotation = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            if (relativeTo == Space.Self)
            {
                m_localRotation = m_localRotation * eulerRotation;
            }
            else
            {
                Quaternion current = rotation;
                rotation = current * (Quaternion.Inverse(current) * eulerRotation * current);
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World)
            {
                position = position + translation;
            }
            else
            {
                position = position + TransformDirection(translation);
            }
        }

        public void LookAt(Transform target)
        {
            if (target is not null)
            {
                LookAt(target.position);
            }
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.x * direction.x + direction.y * direction.y + direction.z * direction.z > 1e-12f)
            {
                rotation = Quaternion.LookRotation(direction);
            }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
                return m_parent is null ? local : m_parent.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                Vector3 inverseScale = DivideSafe(Vector3.one, m_localScale);
                Matrix4x4 inverse = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, inverseScale)
                    * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(m_localRotation), Vector3.one)
                    * Matrix4x4.TRS(Vector3.zero - m_localPosition, Quaternion.identity, Vector3.one);
                return m_parent is null ? inverse : inverse * m_parent.worldToLocalMatrix;
            }
        }

        internal virtual void CopyLocalValues(Transform source)
        {
            m_localPosition = source.m_localPosition;
            m_localRotation = source.m_localRotation;
            m_localScale = source.m_localScale;
        }
    }
}
