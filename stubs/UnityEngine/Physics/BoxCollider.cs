// Stand-in for Unity's BoxCollider (UnityEngine): a box (center, size) in the object's space, queried as its world AABB. Not the engine.
using System;

namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        private Vector3 m_center = Vector3.zero;
        private Vector3 m_size = Vector3.one;

        public Vector3 center
        {
            get { return m_center; }
            set { m_center = value; }
        }

        public Vector3 size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        internal override PhysicsShape WorldShape()
        {
            return BoxShape(transform, m_center, m_size);
        }
    }
}
