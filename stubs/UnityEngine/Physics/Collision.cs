// Stand-in for Unity's Collision (UnityEngine): the other side of a contact, passed to OnCollisionEnter. Not the engine.
using System;

namespace UnityEngine
{
    public class Collision
    {
        private readonly Collider m_collider;
        private readonly Rigidbody m_rigidbody;

        internal Collision(Collider collider)
        {
            m_collider = collider;
            m_rigidbody = collider.attachedRigidbody;
        }

        // The object of the rigidbody hit, or else of the collider (as Unity).
        public GameObject gameObject
        {
            get { return m_rigidbody != null ? m_rigidbody.gameObject : m_collider.gameObject; }
        }
    }
}
