// Stand-in for Unity's CapsuleCollider (UnityEngine): a true capsule (center, radius, height, along Y) in world space. Not the engine.
using System;

namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        private Vector3 m_center = Vector3.zero;
        private float m_radius = 0.5f;
        private float m_height = 2f;

        public Vector3 center
        {
            get { return m_center; }
            set { m_center = value; }
        }

        public float radius
        {
            get { return m_radius; }
            set { m_radius = value; }
        }

        public float height
        {
            get { return m_height; }
            set { m_height = value; }
        }

        internal override PhysicsShape WorldShape()
        {
            return CapsuleShape(transform, m_center, m_radius, m_height, 1);
        }
    }
}
