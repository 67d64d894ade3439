// Stand-in helper (not in Unity): registries, the lifecycle messages, AddComponent, Destroy and object searches. Not the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Behaviours that are active and enabled and answer one per-frame message, in registration order.
    internal sealed class Registry
    {
        private readonly int m_slot;
        private MonoBehaviour[] m_items = new MonoBehaviour[64];
        private int m_count;
        private int m_holes;
        private MonoBehaviour[] m_buffer = new MonoBehaviour[64];

        internal Registry(int slot)
        {
            m_slot = slot;
        }

        internal void Add(MonoBehaviour behaviour)
        {
            if (behaviour.m_slots[m_slot] >= 0)
            {
                return;
            }
            if (m_count == m_items.Length)
            {
                if (m_holes > 0)
                {
                    Compact();
                }
                if (m_count == m_items.Length)
                {
                    Array.Resize(ref m_items, m_items.Length * 2);
                }
            }
            behaviour.m_slots[m_slot] = m_count;
            m_items[m_count++] = behaviour;
        }

        internal void Remove(MonoBehaviour behaviour)
        {
            int index = behaviour.m_slots[m_slot];
            if (index < 0)
            {
                return;
            }
            m_items[index] = null;
            behaviour.m_slots[m_slot] = -1;
            m_holes++;
        }

        private void Compact()
        {
            int kept = 0;
            for (int i = 0; i < m_count; i++)
            {
                MonoBehaviour behaviour = m_items[i];
                if (behaviour is not null)
                {
                    behaviour.m_slots[m_slot] = kept;
                    m_items[kept++] = behaviour;
                }
            }
            Array.Clear(m_items, kept, m_count - kept);
            m_count = kept;
            m_holes = 0;
        }

        // Calls the message on every registered behaviour that has started, on a snapshot of the list.
        internal void Run()
        {
            if (m_holes > 0)
            {
                Compact();
            }
            int count = m_count;
            if (m_buffer.Length < count)
            {
                m_buffer = new MonoBehaviour[m_items.Length];
            }
            MonoBehaviour[] buffer = m_buffer;
            Array.Copy(m_items, buffer, count);
            // Behaviours are called in the order they last became enabled, and a disabled one that
            // is enabled again rejoins at the end; Unity instead orders scripts by its Script
            // Execution Order and leaves the rest unspecified.
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour behaviour = buffer[i];
                buffer[i] = null;
                if (behaviour.m_slots[m_slot] < 0 || !behaviour.m_started)
                {
                    continue;
                }
                try
                {
                    behaviour.m_info.PerFrame[m_slot](behaviour);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }

        internal void Clear()
        {
            m_items = new MonoBehaviour[64];
            m_buffer = new MonoBehaviour[64];
            m_count = 0;
            m_holes = 0;
        }
    }

    internal static class Engine
    {
        internal const int UpdateSlot = 0;
        internal const int LateUpdateSlot = 1;
        internal const int FixedUpdateSlot = 2;

        internal static readonly Registry[] Registries =
        {
            new Registry(UpdateSlot), new Registry(LateUpdateSlot), new Registry(FixedUpdateSlot)
        };

        private static List<MonoBehaviour> s_startPending = new List<MonoBehaviour>();

        // Root GameObjects (any scene, DontDestroyOnLoad and assets), in creation order; removed ones leave holes.
        private static List<GameObject> s_roots = new List<GameObject>();
        private static int s_rootHoles;

        // While a scene is built, Awake is deferred; objects created or activated are recorded here.
        internal static bool s_loading;
        private static List<GameObject> s_loadCreated = new List<GameObject>();
        private static List<GameObject> s_loadActivated = new List<GameObject>();

        private static List<Object> s_pendingDestroy = new List<Object>();
        private static List<KeyValuePair<float, Object>> s_timedDestroy = new List<KeyValuePair<float, Object>>();

        internal static void Clear()
        {
            foreach (Registry registry in Registries)
            {
                registry.Clear();
            }
            s_startPending = new List<MonoBehaviour>();
            s_roots = new List<GameObject>();
            s_rootHoles = 0;
            s_loading = false;
            s_loadCreated = new List<GameObject>();
            s_loadActivated = new List<GameObject>();
            s_pendingDestroy = new List<Object>();
            s_timedDestroy = new List<KeyValuePair<float, Object>>();
        }

        // ---- roots ----

        internal static void AddRoot(GameObject gameObject)
        {
            if (gameObject.m_rootSlot >= 0)
            {
                return;
            }
            gameObject.m_rootSlot = s_roots.Count;
            s_roots.Add(gameObject);
        }

        internal static void RemoveRoot(GameObject gameObject)
        {
            int slot = gameObject.m_rootSlot;
            if (slot < 0)
            {
                return;
            }
            if (slot < s_roots.Count && ReferenceEquals(s_roots[slot], gameObject))
            {
                s_roots[slot] = null;
                s_rootHoles++;
            }
            gameObject.m_rootSlot = -1;
            if (s_rootHoles > 32 && s_rootHoles > s_roots.Count / 2)
            {
                CompactRoots();
            }
        }

        private static void CompactRoots()
        {
            int kept = 0;
            for (int i = 0; i < s_roots.Count; i++)
            {
                GameObject root = s_roots[i];
                if (root is not null)
                {
                    root.m_rootSlot = kept;
                    s_roots[kept++] = root;
                }
            }
            s_roots.RemoveRange(kept, s_roots.Count - kept);
            s_rootHoles = 0;
        }

        internal static GameObject[] SnapshotRoots()
        {
            List<GameObject> result = new List<GameObject>(s_roots.Count - s_rootHoles);
            foreach (GameObject root in s_roots)
            {
                if (root is not null)
                {
                    result.Add(root);
                }
            }
            return result.ToArray();
        }

        // ---- calling scripts ----

        private static void Call(Func<MonoBehaviour, object> message, MonoBehaviour behaviour)
        {
            if (message == null)
            {
                return;
            }
            try
            {
                message(behaviour);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        private static void DoAwake(MonoBehaviour behaviour)
        {
            behaviour.m_awoken = true;
            Call(behaviour.Info.Awake, behaviour);
        }

        private static void DoEnable(MonoBehaviour behaviour)
        {
            ScriptInfo info = behaviour.Info;
            behaviour.m_enabledState = true;
            if (behaviour.m_slots == null)
            {
                behaviour.m_slots = new int[] { -1, -1, -1 };
            }
            for (int slot = 0; slot < Registries.Length; slot++)
            {
                if (info.PerFrame[slot] != null)
                {
                    Registries[slot].Add(behaviour);
                }
            }
            if (!behaviour.m_started && !behaviour.m_inStartPending)
            {
                behaviour.m_inStartPending = true;
                s_startPending.Add(behaviour);
            }
            Call(info.OnEnable, behaviour);
        }

        private static void DoDisable(MonoBehaviour behaviour)
        {
            Unregister(behaviour);
            Call(behaviour.Info.OnDisable, behaviour);
        }

        private static void Unregister(MonoBehaviour behaviour)
        {
            behaviour.m_enabledState = false;
            for (int slot = 0; slot < Registries.Length; slot++)
            {
                Registries[slot].Remove(behaviour);
            }
        }

        // Awake (first time), then OnEnable if the behaviour is still enabled and active after it.
        private static void AwakeAndEnable(MonoBehaviour behaviour, GameObject gameObject)
        {
            if (!behaviour.m_awoken)
            {
                DoAwake(behaviour);
            }
            if (behaviour.m_enabled && !behaviour.m_enabledState && !behaviour.IsDead && gameObject.activeInHierarchy)
            {
                DoEnable(behaviour);
            }
        }

        // Awake (first time) and OnEnable on one object's behaviours, if it is active.
        internal static void ActivateComponents(GameObject gameObject)
        {
            if (gameObject.m_components.Count < 2)
            {
                return;
            }
            Component[] components = gameObject.m_components.ToArray();
            foreach (Component component in components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour is null || behaviour.IsDead)
                {
                    continue;
                }
                if (gameObject.IsDead || !gameObject.activeInHierarchy)
                {
                    return;
                }
                AwakeAndEnable(behaviour, gameObject);
            }
        }

        private static void ActivateTree(GameObject gameObject)
        {
            ActivateComponents(gameObject);
            if (gameObject.m_transform.m_children.Count == 0)
            {
                return;
            }
            Transform[] children = gameObject.m_transform.m_children.ToArray();
            foreach (Transform child in children)
            {
                if (!gameObject.activeInHierarchy)
                {
                    return;
                }
                GameObject childObject = child.m_gameObject;
                if (childObject.m_activeSelf && !childObject.IsDead && ReferenceEquals(child.m_parent, gameObject.m_transform))
                {
                    ActivateTree(childObject);
                }
            }
        }

        private static void DeactivateTree(GameObject gameObject)
        {
            Component[] components = gameObject.m_components.ToArray();
            foreach (Component component in components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour is null)
                {
                    continue;
                }
                if (behaviour.m_enabledState)
                {
                    DoDisable(behaviour);
                }
                Scheduler.StopAllCoroutines(behaviour);
            }
            Transform[] children = gameObject.m_transform.m_children.ToArray();
            foreach (Transform child in children)
            {
                if (child.m_gameObject.m_activeSelf)
                {
                    DeactivateTree(child.m_gameObject);
                }
            }
        }

        // The object (and its active children) just became active in the hierarchy.
        internal static void OnBecameActive(GameObject gameObject)
        {
            if (s_loading)
            {
                RecordActivated(gameObject);
                return;
            }
            ActivateTree(gameObject);
        }

        // The object (and its active children) just stopped being active in the hierarchy.
        internal static void OnBecameInactive(GameObject gameObject)
        {
            DeactivateTree(gameObject);
        }

        internal static void OnEnabledChanged(MonoBehaviour behaviour)
        {
            GameObject gameObject = behaviour.m_gameObject;
            if (behaviour.IsDead || gameObject is null)
            {
                return;
            }
            if (!behaviour.m_enabled)
            {
                if (behaviour.m_enabledState)
                {
                    DoDisable(behaviour);
                }
                return;
            }
            if (behaviour.m_enabledState || !gameObject.activeInHierarchy)
            {
                return;
            }
            if (s_loading)
            {
                RecordActivated(gameObject);
                return;
            }
            AwakeAndEnable(behaviour, gameObject);
        }

        // StandIn.MakePrefab: the object stops being part of the running world.
        internal static void MakeAsset(GameObject root)
        {
            bool wasActive = root.activeInHierarchy;
            root.m_isAssetRoot = true;
            if (wasActive)
            {
                DeactivateTree(root);
            }
        }

        // ---- scene building ----

        internal static void RecordCreated(GameObject gameObject)
        {
            if (s_loading)
            {
                s_loadCreated.Add(gameObject);
            }
        }

        private static void RecordActivated(GameObject gameObject)
        {
            if (!gameObject.m_loadRecorded)
            {
                gameObject.m_loadRecorded = true;
                s_loadActivated.Add(gameObject);
            }
        }

        internal static void BeginLoading()
        {
            s_loading = true;
            s_loadCreated = new List<GameObject>();
            s_loadActivated = new List<GameObject>();
        }

        // After a scene build: Awake and OnEnable in creation order (per object, its components in order).
        internal static void EndLoading()
        {
            s_loading = false;
            List<GameObject> created = s_loadCreated;
            List<GameObject> activated = s_loadActivated;
            s_loadCreated = new List<GameObject>();
            s_loadActivated = new List<GameObject>();
            foreach (GameObject gameObject in activated)
            {
                gameObject.m_loadRecorded = false;
            }
            foreach (GameObject gameObject in created)
            {
                if (!gameObject.IsDead && gameObject.activeInHierarchy)
                {
                    ActivateComponents(gameObject);
                }
            }
            foreach (GameObject gameObject in activated)
            {
                if (!gameObject.IsDead && gameObject.activeInHierarchy)
                {
                    ActivateTree(gameObject);
                }
            }
        }

        // ---- AddComponent ----

        internal static Component AddComponent(GameObject gameObject, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.Name));
                return null;
            }
            // A destroyed GameObject gives null with no error here, unlike Unity, which throws
            // MissingReferenceException when AddComponent is called on one.
            if (gameObject.IsDead)
            {
                return null;
            }
            if (type == typeof(Transform))
            {
                return gameObject.m_transform;
            }
            if (type == typeof(RectTransform))
            {
                return MakeRectTransform(gameObject);
            }
            foreach (object attribute in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent require = (RequireComponent)attribute;
                AddRequired(gameObject, require.m_Type0);
            }
            Component component;
            try
            {
                component = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception);
                return null;
            }
            component.m_gameObject = gameObject;
            gameObject.m_components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour is not null && gameObject.activeInHierarchy)
            {
                if (s_loading)
                {
                    RecordActivated(gameObject);
                }
                else
                {
                    AwakeAndEnable(behaviour, gameObject);
                }
            }
            return component;
        }

        private static void AddRequired(GameObject gameObject, Type type)
        {
            if (type == null || type.IsAbstract || type.IsInterface)
            {
                return;
            }
            if (gameObject.GetComponent(type) is null)
            {
                AddComponent(gameObject, type);
            }
        }

        // Replaces the object's Transform with a RectTransform in place (same parent, children and local values).
        private static RectTransform MakeRectTransform(GameObject gameObject)
        {
            Transform old = gameObject.m_transform;
            RectTransform existing = old as RectTransform;
            if (existing is not null)
            {
                return existing;
            }
            RectTransform rect = new RectTransform();
            rect.m_gameObject = gameObject;
            rect.CopyLocalValues(old);
            rect.m_parent = old.m_parent;
            if (old.m_parent is not null)
            {
                List<Transform> siblings = old.m_parent.m_children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            foreach (Transform child in old.m_children)
            {
                child.m_parent = rect;
                rect.m_children.Add(child);
            }
            old.m_children.Clear();
            old.m_parent = null;
            gameObject.m_transform = rect;
            gameObject.m_components[gameObject.m_components.IndexOf(old)] = rect;
            old.m_destroyed = true;
            return rect;
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if (Object.IsNullOrDead(obj))
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            GameObject owner = Object.GameObjectOf(obj);
            if (owner is not null && owner.IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (delay > 0f)
            {
                s_timedDestroy.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
                return;
            }
            if (obj.m_destroyPending)
            {
                return;
            }
            obj.m_destroyPending = true;
            s_pendingDestroy.Add(obj);
        }

        // Step 9: timed destroys that are due, then everything marked for destruction.
        internal static void RunPendingDestroys()
        {
            if (s_timedDestroy.Count > 0)
            {
                float now = Time.time + Scheduler.TimeEpsilon;
                List<KeyValuePair<float, Object>> timed = s_timedDestroy;
                s_timedDestroy = new List<KeyValuePair<float, Object>>();
                foreach (KeyValuePair<float, Object> entry in timed)
                {
                    if (entry.Key <= now)
                    {
                        Destroy(entry.Value, 0f);
                    }
                    else if (!entry.Value.IsDead)
                    {
                        s_timedDestroy.Add(entry);
                    }
                }
            }
            int rounds = 0;
            while (s_pendingDestroy.Count > 0 && rounds++ < 64)
            {
                List<Object> batch = s_pendingDestroy;
                s_pendingDestroy = new List<Object>();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNullOrDead(obj))
            {
                return;
            }
            if (obj is GameObject gameObject)
            {
                DestroyGameObject(gameObject);
            }
            else if (obj is Transform)
            {
                obj.m_destroyPending = false;
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component component)
            {
                DestroyComponent(component);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        private static void CollectTree(GameObject gameObject, List<GameObject> result)
        {
            result.Add(gameObject);
            List<Transform> children = gameObject.m_transform.m_children;
            for (int i = 0; i < children.Count; i++)
            {
                CollectTree(children[i].m_gameObject, result);
            }
        }

        private static void DestroyGameObject(GameObject gameObject)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(gameObject, tree);
            foreach (GameObject member in tree)
            {
                member.m_destroyPending = true;
            }
            foreach (GameObject member in tree)
            {
                foreach (Component component in member.m_components.ToArray())
                {
                    if (component is MonoBehaviour behaviour && behaviour.m_enabledState)
                    {
                        DoDisable(behaviour);
                    }
                }
            }
            foreach (GameObject member in tree)
            {
                foreach (Component component in member.m_components.ToArray())
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        Scheduler.StopAllCoroutines(behaviour);
                        Scheduler.CancelAll(behaviour);
                        if (behaviour.m_awoken && !behaviour.IsDead)
                        {
                            Call(behaviour.Info.OnDestroy, behaviour);
                        }
                    }
                }
            }
            Transform transform = gameObject.m_transform;
            if (transform.m_parent is not null)
            {
                transform.m_parent.m_children.Remove(transform);
                transform.m_parent = null;
            }
            else
            {
                RemoveRoot(gameObject);
            }
            tree.Clear();
            CollectTree(gameObject, tree);
            foreach (GameObject member in tree)
            {
                foreach (Component component in member.m_components)
                {
                    component.m_destroyed = true;
                    if (component is MonoBehaviour behaviour)
                    {
                        Scheduler.StopAllCoroutines(behaviour);
                        Scheduler.CancelAll(behaviour);
                        if (behaviour.m_enabledState)
                        {
                            Unregister(behaviour);
                        }
                    }
                }
                member.m_destroyed = true;
            }
        }

        private static void DestroyComponent(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour is not null)
            {
                if (behaviour.m_enabledState)
                {
                    DoDisable(behaviour);
                }
                Scheduler.StopAllCoroutines(behaviour);
                Scheduler.CancelAll(behaviour);
                if (behaviour.m_awoken)
                {
                    Call(behaviour.Info.OnDestroy, behaviour);
                }
            }
            if (component.m_gameObject is not null)
            {
                component.m_gameObject.m_components.Remove(component);
            }
            component.m_destroyed = true;
        }

        // StandIn.Reset: every object goes (OnDisable, OnDestroy), scene objects, DontDestroyOnLoad and assets alike.
        internal static void DestroyEverything()
        {
            s_loading = false;
            foreach (GameObject root in SnapshotRoots())
            {
                if (!root.IsDead)
                {
                    DestroyGameObject(root);
                }
            }
        }

        // ---- the frame ----

        // Step 5, first half: Start on every enabled, active behaviour that has not started; as in Unity, one
        // activated by another's Start starts in the same pass, before any Update reads it.
        internal static void RunStarts()
        {
            while (s_startPending.Count > 0)
            {
                RunStartsOnce();
            }
        }

        private static void RunStartsOnce()
        {
            List<MonoBehaviour> pending = s_startPending;
            s_startPending = new List<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in pending)
            {
                behaviour.m_inStartPending = false;
                if (behaviour.m_started || !behaviour.m_enabledState || behaviour.IsDead)
                {
                    continue;
                }
                behaviour.m_started = true;
                Func<MonoBehaviour, object> start = behaviour.m_info.Start;
                if (start == null)
                {
                    continue;
                }
                object result;
                try
                {
                    result = start(behaviour);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    continue;
                }
                if (result is System.Collections.IEnumerator routine)
                {
                    try
                    {
                        Scheduler.StartCoroutine(behaviour, routine, null);
                    }
                    catch (Exception exception)
                    {
                        Debug.LogException(exception);
                    }
                }
            }
        }

        // ---- searches ----

        private static bool IsSearchableRoot(GameObject root)
        {
            return root is not null && !root.IsDead && root.m_activeSelf && !root.m_isAssetRoot;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            bool absolute = name.StartsWith("/", StringComparison.Ordinal);
            string[] parts = (absolute ? name.Substring(1) : name).Split('/');
            if (parts.Length == 0)
            {
                return null;
            }
            for (int i = 0; i < s_roots.Count; i++)
            {
                GameObject root = s_roots[i];
                if (!IsSearchableRoot(root))
                {
                    continue;
                }
                GameObject found = absolute ? FindAbsolute(root, parts) : FindRelative(root, parts);
                if (found is not null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindAbsolute(GameObject root, string[] parts)
        {
            if (root.m_name != parts[0])
            {
                return null;
            }
            GameObject current = root;
            for (int k = 1; k < parts.Length; k++)
            {
                GameObject next = null;
                List<Transform> children = current.m_transform.m_children;
                for (int i = 0; i < children.Count; i++)
                {
                    GameObject child = children[i].m_gameObject;
                    if (child.m_activeSelf && child.m_name == parts[k])
                    {
                        next = child;
                        break;
                    }
                }
                if (next is null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        // Depth-first over the active part of the tree: an object whose path ends with parts.
        private static GameObject FindRelative(GameObject gameObject, string[] parts)
        {
            if (gameObject.m_name == parts[parts.Length - 1] && PathEndsWith(gameObject, parts))
            {
                return gameObject;
            }
            List<Transform> children = gameObject.m_transform.m_children;
            for (int i = 0; i < children.Count; i++)
            {
                GameObject child = children[i].m_gameObject;
                if (child.m_activeSelf)
                {
                    GameObject found = FindRelative(child, parts);
                    if (found is not null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        private static bool PathEndsWith(GameObject gameObject, string[] parts)
        {
            Transform current = gameObject.m_transform;
            for (int k = parts.Length - 1; k >= 0; k--)
            {
                if (current is null || current.m_gameObject.m_name != parts[k])
                {
                    return false;
                }
                current = current.m_parent;
            }
            return true;
        }

        // Active objects (not assets) whose GameObject or component is of that type, depth-first from the roots.
        internal static List<Object> FindObjects(Type type, bool firstOnly)
        {
            List<Object> result = new List<Object>();
            for (int i = 0; i < s_roots.Count; i++)
            {
                GameObject root = s_roots[i];
                if (IsSearchableRoot(root) && CollectObjects(root, type, firstOnly, result))
                {
                    break;
                }
            }
            return result;
        }

        private static bool CollectObjects(GameObject gameObject, Type type, bool firstOnly, List<Object> result)
        {
            if (type.IsInstanceOfType(gameObject))
            {
                result.Add(gameObject);
                if (firstOnly)
                {
                    return true;
                }
            }
            List<Component> components = gameObject.m_components;
            for (int i = 0; i < components.Count; i++)
            {
                if (type.IsInstanceOfType(components[i]))
                {
                    result.Add(components[i]);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            List<Transform> children = gameObject.m_transform.m_children;
            for (int i = 0; i < children.Count; i++)
            {
                GameObject child = children[i].m_gameObject;
                if (child.m_activeSelf && CollectObjects(child, type, firstOnly, result))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
