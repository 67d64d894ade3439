// Stand-in for Unity's RaycastHit (UnityEngine): what a physics query hit. Not the engine.
using System;

namespace UnityEngine
{
    public struct RaycastHit
    {
        private Vector3 m_point;
        private Vector3 m_normal;
        private Collider m_collider;

        internal RaycastHit(Vector3 point, Vector3 normal, Collider collider)
        {
            m_point = point;
            m_normal = normal;
            m_collider = collider;
        }

        public Vector3 point
        {
            get { return m_point; }
            set { m_point = value; }
        }

        public Vector3 normal
        {
            get { return m_normal; }
            set { m_normal = value; }
        }

        public Collider collider
        {
            get { return m_collider; }
        }

        // The Transform of the rigidbody hit, or else of the collider.
        public Transform transform
        {
            get
            {
                if (m_collider == null)
                {
                    return null;
                }
                Rigidbody body = m_collider.attachedRigidbody;
                return body != null ? body.transform : m_collider.transform;
            }
        }
    }
}
