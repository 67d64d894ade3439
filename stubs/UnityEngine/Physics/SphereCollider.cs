// Stand-in for Unity's SphereCollider (UnityEngine): a true sphere (radius, on the object's origin) scaled by the object's largest scale. Not the engine.
using System;

namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        private float m_radius = 0.5f;

        public float radius
        {
            get { return m_radius; }
            set { m_radius = value; }
        }

        internal override PhysicsShape WorldShape()
        {
            Vector3 c;
            Quaternion rotation;
            Vector3 s;
            Pose(transform, Vector3.zero, out c, out rotation, out s);
            float scale = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return PhysicsShape.Capsule(c, c, Math.Abs(m_radius) * scale);
        }
    }
}
