// Stand-in for Unity's Object (UnityEngine): identity, name, null-when-destroyed, Instantiate, Destroy, Find. Not the engine.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextInstanceId;

        // Bumped by StandIn.Reset: every object made before then equals null.
        internal static int s_generation;

        [NotCloned] private int m_instanceId;
        [NotCloned] internal int m_generation;
        [NotCloned] internal bool m_destroyed;
        [NotCloned] internal bool m_destroyPending;
        [NotCloned] internal string m_name;

        public Object()
        {
            m_instanceId = ++s_nextInstanceId;
            m_generation = s_generation;
            m_name = "";
        }

        internal bool IsDead
        {
            get { return m_destroyed || m_generation != s_generation; }
        }

        internal static bool IsNullOrDead(Object obj)
        {
            return obj is null || obj.IsDead;
        }

        public string name
        {
            get
            {
                Component component = this as Component;
                if (component is not null && component.m_gameObject is not null)
                {
                    return component.m_gameObject.m_name;
                }
                return m_name;
            }
            set
            {
                Component component = this as Component;
                if (component is not null && component.m_gameObject is not null)
                {
                    component.m_gameObject.m_name = value;
                    return;
                }
                m_name = value;
            }
        }

        public int GetInstanceID()
        {
            return m_instanceId;
        }

        public override string ToString()
        {
            if (IsDead)
            {
                return "null";
            }
            return name + " (" + GetType().FullName + ")";
        }

        public override int GetHashCode()
        {
            return m_instanceId;
        }

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (otherObject is null && other != null)
            {
                return false;
            }
            return CompareBaseObjects(this, otherObject);
        }

        private static bool CompareBaseObjects(Object x, Object y)
        {
            bool xNull = IsNullOrDead(x);
            bool yNull = IsNullOrDead(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNullOrDead(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        // A shallow copy with a new identity, for objects that are not part of a hierarchy (materials, meshes...).
        internal Object CloneDetached()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_instanceId = ++s_nextInstanceId;
            copy.m_generation = s_generation;
            copy.m_destroyed = false;
            copy.m_destroyPending = false;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, false, default(Vector3), default(Quaternion), null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, true, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, false, default(Vector3), default(Quaternion), parent);
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.Destroy(obj, t);
        }

        // The GameObject itself, or a component's GameObject; null for other objects.
        internal static GameObject GameObjectOf(Object obj)
        {
            return obj is Component component ? component.m_gameObject : obj as GameObject;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Any object under the target has its whole hierarchy's root moved to the
            // DontDestroyOnLoad scene here, without complaint, unlike Unity, which logs a warning
            // that DontDestroyOnLoad only works for root GameObjects or components on root
            // GameObjects.
            GameObject gameObject = GameObjectOf(target);
            if (IsNullOrDead(gameObject))
            {
                return;
            }
            Transform root = gameObject.m_transform.root;
            root.m_gameObject.m_sceneHandle = SceneManager.DontDestroyHandle;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            List<Object> found = Engine.FindObjects(typeof(T), true);
            return found.Count > 0 ? (T)found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<Object> found = Engine.FindObjects(typeof(T), false);
            T[] result = new T[found.Count];
            for (int i = 0; i < found.Count; i++)
            {
                result[i] = (T)found[i];
            }
            return result;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.FindObjects(type, false).ToArray();
        }
    }
}
