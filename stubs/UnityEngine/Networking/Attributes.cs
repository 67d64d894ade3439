// Stand-in for Unity's UNet attributes (UnityEngine.Networking): markers only; the shims do what the weaver did. Not the engine.
using System;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Unlike Unity's, this SyncVar has no hook field, so hook arguments do not compile.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute
    {
    }
}
