// Stand-in helper (not in Unity): Instantiate, copying a hierarchy and the fields Unity would copy. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Declared =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int MaxDepth = 10;

        private static readonly Assembly s_standInAssembly = typeof(Object).Assembly;
        private static readonly Dictionary<Type, FieldInfo[]> s_plans = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, bool> s_plainStructs = new Dictionary<Type, bool>();

        internal static Object Instantiate(Object original, bool hasPose, Vector3 position, Quaternion rotation,
            Transform parent)
        {
            if (Object.IsNullOrDead(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = Object.GameObjectOf(original);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source is null)
            {
                Object copy = original.CloneDetached();
                CopyFields(original, copy, map, 0);
                copy.m_name = original.m_name + "(Clone)";
                return copy;
            }

            List<GameObject> sources = new List<GameObject>();
            List<GameObject> clones = new List<GameObject>();
            GameObject cloneRoot = CloneObjects(source, null, sources, clones, map);
            cloneRoot.m_name = source.m_name + "(Clone)";

            // The same component types in the same order, then the field values.
            List<Component> sourceComponents = new List<Component>();
            List<Component> cloneComponents = new List<Component>();
            for (int i = 0; i < sources.Count; i++)
            {
                GameObject from = sources[i];
                GameObject to = clones[i];
                for (int c = 0; c < from.m_components.Count; c++)
                {
                    Component sourceComponent = from.m_components[c];
                    if (sourceComponent is Transform)
                    {
                        continue;
                    }
                    Component cloneComponent;
                    try
                    {
                        cloneComponent = (Component)Activator.CreateInstance(sourceComponent.GetType(), true);
                    }
                    catch (Exception exception)
                    {
                        Debug.LogException(exception);
                        continue;
                    }
                    cloneComponent.m_gameObject = to;
                    to.m_components.Add(cloneComponent);
                    map[sourceComponent] = cloneComponent;
                    sourceComponents.Add(sourceComponent);
                    cloneComponents.Add(cloneComponent);
                }
            }
            for (int i = 0; i < sourceComponents.Count; i++)
            {
                Component from = sourceComponents[i];
                Component to = cloneComponents[i];
                CopyFields(from, to, map, 0);
                if (from is Behaviour behaviour)
                {
                    ((Behaviour)to).m_enabled = behaviour.m_enabled;
                }
            }

            // Where the root goes.
            Transform sourceTransform = source.m_transform;
            Transform cloneTransform = cloneRoot.m_transform;
            // With a pose, the parent argument goes unused and the clone stays a root at that
            // position and rotation, unlike Unity, whose overload taking position, rotation and
            // parent also parents the clone.
            if (hasPose)
            {
                cloneTransform.m_localPosition = position;
                cloneTransform.m_localRotation = rotation;
            }
            else if (parent is not null)
            {
                cloneTransform.Link(parent);
            }
            else if (sourceTransform.m_parent is not null)
            {
                cloneTransform.m_localPosition = sourceTransform.position;
                cloneTransform.m_localRotation = sourceTransform.rotation;
                cloneTransform.m_localScale = sourceTransform.lossyScale;
            }

            if (source.m_activeSelf)
            {
                cloneRoot.SetActive(true);
            }

            object result;
            map.TryGetValue(original, out result);
            return (Object)result;
        }

        // New GameObjects for the source tree (pre-order); the clone root starts inactive so nothing wakes early.
        private static GameObject CloneObjects(GameObject source, GameObject parent, List<GameObject> sources,
            List<GameObject> clones, Dictionary<object, object> map)
        {
            bool isRoot = parent is null;
            GameObject clone = new GameObject(source.m_name, source.m_transform is RectTransform,
                isRoot ? false : source.m_activeSelf);
            clone.m_layer = source.m_layer;
            clone.m_tag = source.m_tag;
            clone.m_transform.CopyLocalValues(source.m_transform);
            if (!isRoot)
            {
                clone.m_transform.Link(parent.m_transform);
            }
            map[source] = clone;
            map[source.m_transform] = clone.m_transform;
            sources.Add(source);
            clones.Add(clone);
            List<Transform> children = source.m_transform.m_children;
            for (int i = 0; i < children.Count; i++)
            {
                CloneObjects(children[i].m_gameObject, clone, sources, clones, map);
            }
            return clone;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            FieldInfo[] fields = GetPlan(from.GetType());
            for (int i = 0; i < fields.Length; i++)
            {
                FieldInfo field = fields[i];
                field.SetValue(to, CopyValue(field.GetValue(from), map, depth));
            }
        }

        private static bool IsCoreType(Type type)
        {
            return type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour)
                || type == typeof(MonoBehaviour) || type == typeof(Transform) || type == typeof(RectTransform)
                || type == typeof(GameObject) || type == typeof(object) || type == typeof(ValueType);
        }

        // The fields to copy for a type: Unity's serialized fields for script types, all fields for stand-in types,
        // never Core's bookkeeping (declared on Object, Component, Behaviour, MonoBehaviour, Transform) nor [NotCloned].
        private static FieldInfo[] GetPlan(Type type)
        {
            FieldInfo[] plan;
            if (s_plans.TryGetValue(type, out plan))
            {
                return plan;
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type level = type; level != null && !IsCoreType(level); level = level.BaseType)
            {
                bool script = level.Assembly != s_standInAssembly;
                foreach (FieldInfo field in level.GetFields(Declared))
                {
                    if (field.IsLiteral || field.IsDefined(typeof(NotClonedAttribute), false))
                    {
                        continue;
                    }
                    if (script && !IsSerializedField(field))
                    {
                        continue;
                    }
                    fields.Add(field);
                }
            }
            plan = fields.ToArray();
            s_plans[type] = plan;
            return plan;
        }

        private static bool IsSerializedField(FieldInfo field)
        {
            if (field.IsInitOnly || (field.Attributes & FieldAttributes.NotSerialized) != 0)
            {
                return false;
            }
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            return IsSerializableType(field.FieldType);
        }

        private static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializableElement(type.GetElementType());
            }
            if (IsList(type))
            {
                return IsSerializableElement(type.GetGenericArguments()[0]);
            }
            // Any struct that is not a pointer or ref-like type counts as serializable here, while
            // Unity serializes a custom struct only when it carries [Serializable].
            if (type.IsValueType)
            {
                return !type.IsPointer && !type.IsByRefLike;
            }
            return IsSerializableClass(type);
        }

        private static bool IsSerializableElement(Type type)
        {
            return !type.IsArray && !IsList(type) && IsSerializableType(type);
        }

        private static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && !IsSystemType(type)
                && !typeof(Delegate).IsAssignableFrom(type)
                && type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool IsSystemType(Type type)
        {
            string space = type.Namespace;
            return space != null && (space == "System" || space.StartsWith("System.", StringComparison.Ordinal)
                || space == "Microsoft" || space.StartsWith("Microsoft.", StringComparison.Ordinal));
        }

        // A struct whose copy needs no remapping: no reference-type fields, or a stand-in/system struct.
        private static bool IsPlainStruct(Type type)
        {
            bool plain;
            if (s_plainStructs.TryGetValue(type, out plain))
            {
                return plain;
            }
            plain = true;
            if (type.Assembly != s_standInAssembly && !IsSystemType(type))
            {
                foreach (FieldInfo field in GetPlan(type))
                {
                    Type fieldType = field.FieldType;
                    if (!fieldType.IsValueType || (!fieldType.IsPrimitive && !fieldType.IsEnum && !IsPlainStruct(fieldType)))
                    {
                        plain = false;
                        break;
                    }
                }
            }
            s_plainStructs[type] = plain;
            return plain;
        }

        // A [Serializable] class instance as Unity makes one: its constructor and initializers run when it has one.
        private static object NewInstance(Type type)
        {
            ConstructorInfo constructor = type.GetConstructor(
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (constructor != null)
            {
                try
                {
                    return constructor.Invoke(null);
                }
                catch (TargetInvocationException exception)
                {
                    Debug.LogException(exception);
                }
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            // A null value is copied as null here, while Unity's serializer has no null for a
            // [Serializable] class, array or List field and gives the clone a new, empty one
            // instead.
            if (value == null)
            {
                return null;
            }
            Object unityObject = value as Object;
            if (unityObject is not null)
            {
                object counterpart;
                return map.TryGetValue(unityObject, out counterpart) ? counterpart : unityObject;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string)
            {
                return value;
            }
            if (type.IsValueType)
            {
                if (IsPlainStruct(type))
                {
                    return value;
                }
                // value is a fresh box (FieldInfo.GetValue / Array.GetValue copy the struct): fix it up in place.
                CopyFields(value, value, map, depth + 1);
                return value;
            }
            if (depth >= MaxDepth)
            {
                return value;
            }
            if (type.IsArray)
            {
                Array array = (Array)value;
                if (array.Rank != 1)
                {
                    return value;
                }
                Type elementType = type.GetElementType();
                Array copy = Array.CreateInstance(elementType, array.Length);
                if (elementType.IsPrimitive || elementType.IsEnum || elementType == typeof(string))
                {
                    Array.Copy(array, copy, array.Length);
                }
                else
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                    }
                }
                return copy;
            }
            if (IsList(type))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type, list.Count);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (IsSerializableClass(type))
            {
                object existing;
                // Two references to one instance give one shared copy through map here; Unity
                // serializes such class instances by value, so each field of the clone gets its
                // own copy.
                if (map.TryGetValue(value, out existing))
                {
                    return existing;
                }
                object copy = NewInstance(type);
                map[value] = copy;
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }
    }
}
