// Stand-in helper (not in Unity): marks a stand-in field that Instantiate must not copy. Not the engine.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    internal sealed class NotClonedAttribute : Attribute
    {
    }
}
