// Stand-in for Unity's Resources (UnityEngine): art is not shipped, so Load gives a blank placeholder asset named after the path. Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // The same path and type give the same placeholder, as Unity gives the same asset.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null || systemTypeInstance == null || !typeof(Object).IsAssignableFrom(systemTypeInstance))
            {
                return null;
            }
            string key = systemTypeInstance.FullName + ":" + path;
            Object asset;
            if (s_Loaded.TryGetValue(key, out asset) && asset != null)
            {
                return asset;
            }
            try
            {
                asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
            }
            catch (MissingMethodException)
            {
                return null;
            }
            int slash = path.LastIndexOf('/');
            asset.name = slash >= 0 ? path.Substring(slash + 1) : path;
            s_Loaded[key] = asset;
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }

    // Finished at once: nothing loads in the background in the stand-in.
    public class AsyncOperation : YieldInstruction
    {
    }
}
