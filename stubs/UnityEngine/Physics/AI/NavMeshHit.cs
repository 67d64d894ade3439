// Stand-in for Unity's NavMeshHit (UnityEngine.AI): the result of a NavMesh query. Not the engine.
using System;
using UnityEngine;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public bool hit { get; set; }
    }
}
