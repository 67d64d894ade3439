// Stand-in for Unity's OffMeshLinkData (UnityEngine.AI): the flat mesh has no links, so this is always the empty one. Not the engine.
using System;
using UnityEngine;

namespace UnityEngine.AI
{
    public struct OffMeshLinkData
    {
        public Vector3 endPos { get; internal set; }
    }
}
