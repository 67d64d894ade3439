// Stand-in for Unity's Rigidbody (UnityEngine): velocity, gravity and forces, moved by the physics step on StandIn.FixedStep. Not the engine.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public class Rigidbody : Component
    {
        private const float Mass = 1f;    // Unity's default mass
        private float m_drag;
        private bool m_useGravity = true;
        private bool m_isKinematic;
        [NotCloned] internal Vector3 m_velocity;

        public Rigidbody()
        {
            PhysicsWorld.Register(this);
        }

        public Vector3 velocity
        {
            get { return m_velocity; }
            set { m_velocity = value; }
        }

        public float drag
        {
            get { return m_drag; }
            set { m_drag = value; }
        }

        public bool useGravity
        {
            get { return m_useGravity; }
            set { m_useGravity = value; }
        }

        public bool isKinematic
        {
            get { return m_isKinematic; }
            set { m_isKinematic = value; }
        }

        // Applied to the velocity at once; a Force acts for one fixed step, as in Unity.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (m_isKinematic)
            {
                return;
            }
            switch (mode)
            {
                case ForceMode.Force:
                    m_velocity += force / Mass * Time.fixedDeltaTime;
                    break;
                case ForceMode.Acceleration:
                    m_velocity += force * Time.fixedDeltaTime;
                    break;
                case ForceMode.Impulse:
                    m_velocity += force / Mass;
                    break;
                default:
                    m_velocity += force;
                    break;
            }
        }
    }
}
