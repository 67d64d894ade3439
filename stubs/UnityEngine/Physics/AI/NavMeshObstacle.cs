// Stand-in for Unity's NavMeshObstacle (UnityEngine.AI): only its enabled flag; the flat mesh is never carved. Not the engine.
using System;
using UnityEngine;

namespace UnityEngine.AI
{
    public class NavMeshObstacle : Behaviour
    {
    }
}
