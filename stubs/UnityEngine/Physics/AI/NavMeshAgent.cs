// Stand-in for Unity's NavMeshAgent (UnityEngine.AI): walks its object straight to its destination on the plane y = 0, on StandIn.AfterUpdate. Not the engine.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private static readonly List<NavMeshAgent> s_agents = new List<NavMeshAgent>();
        private static bool s_hooked;

        private float m_speed = 3.5f;
        private float m_angularSpeed = 120f;
        private float m_stoppingDistance;
        private float m_radius = 0.5f;
        private float m_height = 2f;
        private bool m_updatePosition = true;
        [NotCloned] private Vector3 m_destination;
        [NotCloned] private bool m_hasPath;
        [NotCloned] private bool m_isStopped;
        [NotCloned] private Vector3 m_velocity;
        [NotCloned] private Vector3 m_simulatedPosition;   // the agent's own position while updatePosition is false

        public NavMeshAgent()
        {
            if (!s_hooked)
            {
                s_hooked = true;
                StandIn.AfterUpdate += Step;
                StandIn.OnReset += Clear;
            }
            s_agents.Add(this);
        }

        public float speed
        {
            get { return m_speed; }
            set { m_speed = value; }
        }

        public float angularSpeed
        {
            get { return m_angularSpeed; }
            set { m_angularSpeed = value; }
        }

        public float stoppingDistance
        {
            get { return m_stoppingDistance; }
            set { m_stoppingDistance = value; }
        }

        /// <summary>
        /// Stored only: the stub's movement uses neither radius nor height, whereas Unity uses the
        /// radius to keep agents from overlapping.
        /// </summary>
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

        // Setting it on an agent that is not active and enabled does nothing (Unity logs an error there).
        public Vector3 destination
        {
            get { return m_hasPath ? m_destination : transform.position; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                return false;
            }
            m_destination = NavMesh.OnPlane(target);
            m_hasPath = true;
            return true;
        }

        public bool isStopped
        {
            get { return m_isStopped; }
            set { m_isStopped = value; }
        }

        // When it turns true again the transform is moved to the agent's simulated position (as in Unity).
        public bool updatePosition
        {
            get { return m_updatePosition; }
            set
            {
                if (value == m_updatePosition)
                {
                    return;
                }
                if (value)
                {
                    transform.position = m_simulatedPosition;
                }
                else
                {
                    m_simulatedPosition = transform.position;
                }
                m_updatePosition = value;
            }
        }

        public Vector3 velocity
        {
            get { return m_velocity; }
            set { m_velocity = value; }
        }

        // The plane covers everything: an active, enabled agent is always on it.
        public bool isOnNavMesh
        {
            get { return isActiveAndEnabled; }
        }

        public bool isOnOffMeshLink
        {
            // Always false in this stub, which has no off-mesh links; Unity reports true while the
            // agent is on one, and CompleteOffMeshLink below, empty here, would finish that link.
            get { return false; }
        }

        public OffMeshLinkData currentOffMeshLinkData
        {
            get { return new OffMeshLinkData(); }
        }

        public void CompleteOffMeshLink()
        {
        }

        // Moves the agent (and its transform) onto the plane at that point; the path is kept.
        public bool Warp(Vector3 newPosition)
        {
            if (!isActiveAndEnabled)
            {
                return false;
            }
            Vector3 position = NavMesh.OnPlane(newPosition);
            m_simulatedPosition = position;
            transform.position = position;
            m_velocity = Vector3.zero;
            return true;
        }

        private static void Step()
        {
            float dt = Time.deltaTime;
            List<NavMeshAgent> agents = new List<NavMeshAgent>(s_agents);
            s_agents.Clear();
            foreach (NavMeshAgent agent in agents)
            {
                if (!agent)
                {
                    continue;
                }
                s_agents.Add(agent);
                if (agent.gameObject is null || !agent.isActiveAndEnabled)
                {
                    // A disabled or inactive agent loses its path, as in Unity.
                    agent.m_hasPath = false;
                    agent.m_velocity = Vector3.zero;
                    continue;
                }
                agent.Move(dt);
            }
        }

        private void Move(float dt)
        {
            Transform self = transform;
            Vector3 position = m_updatePosition ? self.position : m_simulatedPosition;
            m_velocity = Vector3.zero;
            if (!m_hasPath)
            {
                return;
            }
            Vector3 to = m_destination - position;
            to.y = 0f;
            float distance = to.magnitude;
            if (m_isStopped || dt <= 0f || m_speed <= 0f || distance <= m_stoppingDistance || distance < 1e-4f)
            {
                return;
            }
            // The agent reaches full speed at once and turns instantly below, while Unity's agent
            // speeds up by its acceleration setting and turns at no more than angularSpeed degrees
            // per second.
            float step = Math.Min(m_speed * dt, distance - m_stoppingDistance);
            Vector3 direction = to / distance;
            position = NavMesh.OnPlane(position + direction * step);
            m_velocity = direction * (step / dt);
            m_simulatedPosition = position;
            if (m_updatePosition)
            {
                self.position = position;
            }
            self.rotation = Quaternion.LookRotation(direction);
        }

        private static void Clear()
        {
            StandIn.AfterUpdate -= Step;
            StandIn.OnReset -= Clear;
            s_hooked = false;
            s_agents.Clear();
        }
    }
}
