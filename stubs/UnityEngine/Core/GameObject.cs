// Stand-in for Unity's GameObject (UnityEngine): hierarchy, components, activity, Find. Not the engine.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NotCloned] internal Transform m_transform;
        [NotCloned] internal readonly List<Component> m_components = new List<Component>();
        [NotCloned] internal bool m_activeSelf = true;
        [NotCloned] internal int m_layer;
        [NotCloned] internal string m_tag = "Untagged";
        [NotCloned] internal int m_sceneHandle;
        [NotCloned] internal bool m_isAssetRoot;
        [NotCloned] internal int m_rootSlot = -1;
        [NotCloned] internal bool m_loadRecorded;

        public GameObject() : this("GameObject")
        {
        }

        public GameObject(string name) : this(name, false, true)
        {
        }

        // Used by Instantiate: a bare object with a Transform (or RectTransform) and the given activity.
        internal GameObject(string name, bool rectTransform, bool active)
        {
            m_name = name;
            m_activeSelf = active;
            m_sceneHandle = SceneManager.ActiveHandle;
            m_transform = rectTransform ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Engine.AddRoot(this);
            Engine.RecordCreated(this);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public int layer
        {
            get { return m_layer; }
            // Any int is stored in this stub; Unity accepts only layers 0 to 31 and logs an error
            // otherwise.
            set { m_layer = value; }
        }

        public string tag
        {
            get { return m_tag; }
            // Any string is stored in this stub; Unity throws for a tag that is not defined in the
            // project.
            set { m_tag = value; }
        }

        public bool CompareTag(string tag)
        {
            // Only compares the strings here; Unity also reports an error for a tag that is not
            // defined.
            return m_tag == tag;
        }

        public Scene scene
        {
            get
            {
                if (IsAsset)
                {
                    return default(Scene);
                }
                return SceneManager.SceneOfHandle(m_transform.root.m_gameObject.m_sceneHandle);
            }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                GameObject current = this;
                while (true)
                {
                    if (!current.m_activeSelf || current.m_isAssetRoot)
                    {
                        return false;
                    }
                    Transform parent = current.m_transform.m_parent;
                    if (parent is null)
                    {
                        return true;
                    }
                    current = parent.m_gameObject;
                }
            }
        }

        // True for a prefab (StandIn.MakePrefab) and everything under it.
        internal bool IsAsset
        {
            get
            {
                Transform current = m_transform;
                while (current is not null)
                {
                    if (current.m_gameObject.m_isAssetRoot)
                    {
                        return true;
                    }
                    current = current.m_parent;
                }
                return false;
            }
        }

        // activeSelf of this object and all its ancestors, asset or not.
        internal bool ActiveChain
        {
            get
            {
                Transform current = m_transform;
                while (current is not null)
                {
                    if (!current.m_gameObject.m_activeSelf)
                    {
                        return false;
                    }
                    current = current.m_parent;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (IsDead || m_activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_activeSelf = value;
            bool nowActive = activeInHierarchy;
            if (wasActive == nowActive)
            {
                return;
            }
            if (nowActive)
            {
                Engine.OnBecameActive(this);
            }
            else
            {
                Engine.OnBecameInactive(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Engine.AddComponent(this, typeof(T));
        }

        public T GetComponent<T>()
        {
            for (int i = 0; i < m_components.Count; i++)
            {
                if (m_components[i] is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            for (int i = 0; i < m_components.Count; i++)
            {
                if (type.IsInstanceOfType(m_components[i]))
                {
                    return m_components[i];
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            for (int i = 0; i < m_components.Count; i++)
            {
                if (m_components[i] is T found)
                {
                    result.Add(found);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !ActiveChain)
            {
                return default(T);
            }
            return FindInChildren<T>(this, includeInactive);
        }

        private static T FindInChildren<T>(GameObject gameObject, bool includeInactive)
        {
            T found = gameObject.GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            List<Transform> children = gameObject.m_transform.m_children;
            for (int i = 0; i < children.Count; i++)
            {
                GameObject child = children[i].m_gameObject;
                if (!includeInactive && !child.m_activeSelf)
                {
                    continue;
                }
                found = FindInChildren<T>(child, includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            if (includeInactive || ActiveChain)
            {
                CollectInChildren(this, includeInactive, result);
            }
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject gameObject, bool includeInactive, List<T> result)
        {
            for (int i = 0; i < gameObject.m_components.Count; i++)
            {
                if (gameObject.m_components[i] is T found)
                {
                    result.Add(found);
                }
            }
            List<Transform> children = gameObject.m_transform.m_children;
            for (int i = 0; i < children.Count; i++)
            {
                GameObject child = children[i].m_gameObject;
                if (includeInactive || child.m_activeSelf)
                {
                    CollectInChildren(child, includeInactive, result);
                }
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.FindGameObject(name);
        }
    }
}
