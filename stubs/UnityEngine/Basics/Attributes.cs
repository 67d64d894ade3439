// Stand-in for Unity's script attributes (UnityEngine): markers for the inspector and RequireComponent, read by AddComponent. Not the engine.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
            m_Type2 = requiredComponent3;
        }

        // The required types that are set, in order.
        internal Type[] Types
        {
            get
            {
                int count = (m_Type0 != null ? 1 : 0) + (m_Type1 != null ? 1 : 0) + (m_Type2 != null ? 1 : 0);
                Type[] types = new Type[count];
                int i = 0;
                if (m_Type0 != null)
                {
                    types[i++] = m_Type0;
                }
                if (m_Type1 != null)
                {
                    types[i++] = m_Type1;
                }
                if (m_Type2 != null)
                {
                    types[i++] = m_Type2;
                }
                return types;
            }
        }
    }
}
