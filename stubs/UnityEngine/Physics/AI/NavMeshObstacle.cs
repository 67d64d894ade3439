// Stand-in for Unity's NavMeshObstacle (UnityEngine.AI): settings only; the flat mesh is never carved. Not the engine.
using System;
using UnityEngine;

namespace UnityEngine.AI
{
    public class NavMeshObstacle : Behaviour
    {
        private bool m_carving;
        private Vector3 m_center = Vector3.zero;
        private Vector3 m_size = Vector3.one;
        private float m_radius = 0.5f;
        private float m_height = 2f;

        public bool carving
        {
            get { return m_carving; }
            set { m_carving = value; }
        }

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
    }
}
