// Stand-in for Unity's Collision (UnityEngine): the other side of a contact, passed to OnCollisionEnter. Not the engine.
using System;

namespace UnityEngine
{
    public class Collision
    {
        private readonly Collider m_collider;
        private readonly Rigidbody m_rigidbody;
        private readonly Vector3 m_relativeVelocity;

        internal Collision(Collider collider, Vector3 relativeVelocity)
        {
            m_collider = collider;
            m_rigidbody = collider.attachedRigidbody;
            m_relativeVelocity = relativeVelocity;
        }

        public Collider collider
        {
            get { return m_collider; }
        }

        public Rigidbody rigidbody
        {
            get { return m_rigidbody; }
        }

        // The object of the rigidbody hit, or else of the collider (as Unity).
        public GameObject gameObject
        {
            get { return m_rigidbody != null ? m_rigidbody.gameObject : m_collider.gameObject; }
        }

        public Transform transform
        {
            get { return m_rigidbody != null ? m_rigidbody.transform : m_collider.transform; }
        }

        public Vector3 relativeVelocity
        {
            get { return m_relativeVelocity; }
        }
    }
}
