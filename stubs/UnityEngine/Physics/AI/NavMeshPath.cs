// Stand-in for Unity's NavMeshPath (UnityEngine.AI): the corners of a path and its status. Not the engine.
using System;
using UnityEngine;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2
    }

    public sealed class NavMeshPath
    {
        private Vector3[] m_corners = new Vector3[0];
        private NavMeshPathStatus m_status = NavMeshPathStatus.PathInvalid;

        public NavMeshPath()
        {
        }

        // A copy, as in Unity.
        public Vector3[] corners
        {
            get { return (Vector3[])m_corners.Clone(); }
        }

        public NavMeshPathStatus status
        {
            get { return m_status; }
        }

        internal void Set(Vector3[] corners, NavMeshPathStatus status)
        {
            m_corners = corners;
            m_status = status;
        }
    }
}
