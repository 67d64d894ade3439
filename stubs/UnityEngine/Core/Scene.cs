// Stand-in for Unity's Scene (UnityEngine.SceneManagement): name and build index of a loaded scene. Not the engine.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int m_handle;
        internal string m_name;
        internal int m_buildIndex;

        internal Scene(int handle, string name, int buildIndex)
        {
            m_handle = handle;
            m_name = name;
            m_buildIndex = buildIndex;
        }

        public string name
        {
            get { return m_name; }
        }

        public int buildIndex
        {
            get { return m_handle == 0 ? -1 : m_buildIndex; }
        }

        public bool IsValid()
        {
            return m_handle != 0;
        }

        public GameObject[] GetRootGameObjects()
        {
            // An invalid scene is not rejected here and simply yields whatever roots carry its
            // handle, unlike Unity, which throws an ArgumentException for a scene that is invalid
            // or not loaded.
            System.Collections.Generic.List<GameObject> roots = new System.Collections.Generic.List<GameObject>();
            foreach (GameObject root in Engine.SnapshotRoots())
            {
                if (root.m_sceneHandle == m_handle && !root.IsAsset && !root.IsDead)
                {
                    roots.Add(root);
                }
            }
            return roots.ToArray();
        }
    }
}
