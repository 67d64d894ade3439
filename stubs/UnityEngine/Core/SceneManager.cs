// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement): scenes registered by the start, loaded at the next frame. Not the engine.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal const int DontDestroyHandle = -1;
        private const int FirstHandle = 1;

        private static readonly List<KeyValuePair<string, Action>> s_scenes = new List<KeyValuePair<string, Action>>();
        /// <summary>
        /// Before any LoadScene is carried out, the active scene here has an empty name, whereas in
        /// Unity the first loaded scene is active under its own name.
        /// </summary>
        private static Scene s_active = new Scene(FirstHandle, "", -1);
        private static int s_lastHandle = FirstHandle;
        private static int s_pending = -1;

        internal static int ActiveHandle
        {
            get { return s_active.m_handle; }
        }

        public static Scene GetActiveScene()
        {
            return s_active;
        }

        public static void LoadScene(string sceneName)
        {
            for (int i = 0; i < s_scenes.Count; i++)
            {
                // Only an exact match with a registered name is found here; Unity also accepts the
                // scene's path.
                if (s_scenes[i].Key == sceneName)
                {
                    s_pending = i;
                    return;
                }
            }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= s_scenes.Count)
            {
                Debug.LogError("Cannot load scene: Invalid scene name (empty string) and invalid build index " + sceneBuildIndex);
                return;
            }
            s_pending = sceneBuildIndex;
        }

        internal static Scene SceneOfHandle(int handle)
        {
            if (handle == DontDestroyHandle)
            {
                return new Scene(DontDestroyHandle, "DontDestroyOnLoad", -1);
            }
            if (handle == s_active.m_handle)
            {
                return s_active;
            }
            return new Scene(handle, "", -1);
        }

        internal static void Register(string name, Action build)
        {
            s_scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static void Clear()
        {
            s_scenes.Clear();
            s_active = new Scene(++s_lastHandle, "", -1);
            s_pending = -1;
        }

        // Step 1 of a frame: a queued LoadScene is carried out.
        internal static void RunPendingLoad()
        {
            if (s_pending < 0)
            {
                return;
            }
            int index = s_pending;
            s_pending = -1;
            foreach (GameObject root in Engine.SnapshotRoots())
            {
                if (!root.IsDead && !root.m_isAssetRoot && root.m_sceneHandle != DontDestroyHandle)
                {
                    Engine.DestroyNow(root);
                }
            }
            KeyValuePair<string, Action> scene = s_scenes[index];
            s_active = new Scene(++s_lastHandle, scene.Key, index);
            Engine.BeginLoading();
            try
            {
                if (scene.Value != null)
                {
                    scene.Value();
                }
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
            finally
            {
                Engine.EndLoading();
            }
        }
    }
}
