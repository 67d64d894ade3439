// Stand-in for Unity's NavMeshPath (UnityEngine.AI): the corners of a path. Not the engine.
using System;
using UnityEngine;

namespace UnityEngine.AI
{
    public sealed class NavMeshPath
    {
        private Vector3[] m_corners = new Vector3[0];

        public NavMeshPath()
        {
        }

        // A copy, as in Unity.
        public Vector3[] corners
        {
            get { return (Vector3[])m_corners.Clone(); }
        }

        internal void Set(Vector3[] corners)
        {
            m_corners = corners;
        }
    }
}
