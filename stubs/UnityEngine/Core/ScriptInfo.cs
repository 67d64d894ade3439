// Stand-in helper (not in Unity): the messages a MonoBehaviour type answers, found by name once per type. Not the engine.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class ScriptInfo
    {
        private const BindingFlags Declared =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, ScriptInfo> s_cache = new Dictionary<Type, ScriptInfo>();

        private readonly Type m_type;
        private readonly Dictionary<string, Func<MonoBehaviour, object>> m_parameterless =
            new Dictionary<string, Func<MonoBehaviour, object>>();
        private readonly Dictionary<string, MethodInfo[]> m_receivers = new Dictionary<string, MethodInfo[]>();

        internal readonly Func<MonoBehaviour, object> Awake;
        internal readonly Func<MonoBehaviour, object> Start;
        internal readonly Func<MonoBehaviour, object> OnEnable;
        internal readonly Func<MonoBehaviour, object> OnDisable;
        internal readonly Func<MonoBehaviour, object> OnDestroy;

        // Indexed by Engine.UpdateSlot, LateUpdateSlot, FixedUpdateSlot.
        internal readonly Func<MonoBehaviour, object>[] PerFrame = new Func<MonoBehaviour, object>[3];

        private ScriptInfo(Type type)
        {
            m_type = type;
            Awake = GetParameterless("Awake");
            Start = GetParameterless("Start");
            OnEnable = GetParameterless("OnEnable");
            OnDisable = GetParameterless("OnDisable");
            OnDestroy = GetParameterless("OnDestroy");
            PerFrame[Engine.UpdateSlot] = GetParameterless("Update");
            PerFrame[Engine.LateUpdateSlot] = GetParameterless("LateUpdate");
            PerFrame[Engine.FixedUpdateSlot] = GetParameterless("FixedUpdate");
        }

        internal static ScriptInfo Get(Type type)
        {
            ScriptInfo info;
            if (!s_cache.TryGetValue(type, out info))
            {
                info = new ScriptInfo(type);
                s_cache[type] = info;
            }
            return info;
        }

        // The instance method of that name without parameters, on the type or its bases (any access), or null.
        internal Func<MonoBehaviour, object> GetParameterless(string name)
        {
            Func<MonoBehaviour, object> result;
            if (m_parameterless.TryGetValue(name, out result))
            {
                return result;
            }
            MethodInfo method = FindMethod(name, 0);
            result = method == null ? null : Compile(method);
            m_parameterless[name] = result;
            return result;
        }

        // The method of that name with parameterCount parameters.
        internal MethodInfo FindMethod(string name, int parameterCount)
        {
            for (Type type = m_type; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(Declared))
                {
                    if (method.Name != name || method.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length != parameterCount)
                    {
                        continue;
                    }
                    return method;
                }
            }
            return null;
        }

        // For SendMessage: [one-parameter method, parameterless method] of that name, either may be null.
        internal MethodInfo[] GetReceivers(string name)
        {
            MethodInfo[] result;
            if (!m_receivers.TryGetValue(name, out result))
            {
                result = new MethodInfo[] { FindMethod(name, 1), FindMethod(name, 0) };
                m_receivers[name] = result;
            }
            return result;
        }

        private static Func<MonoBehaviour, object> Compile(MethodInfo method)
        {
            ParameterExpression behaviour = Expression.Parameter(typeof(MonoBehaviour), "behaviour");
            Expression call = Expression.Call(Expression.Convert(behaviour, method.DeclaringType), method);
            Expression body;
            if (method.ReturnType == typeof(void))
            {
                body = Expression.Block(call, Expression.Constant(null, typeof(object)));
            }
            else
            {
                body = Expression.Convert(call, typeof(object));
            }
            return Expression.Lambda<Func<MonoBehaviour, object>>(body, behaviour).Compile();
        }
    }
}
