// Stand-in for Unity's LayerMask (UnityEngine): Unity's built-in layer names and 32-bit masks of them. Not the engine.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>
        /// Only Unity's built-in layer names are known in this stub, so NameToLayer gives -1 for a
        /// project's own layers, which Unity reads from the project's settings.
        /// </summary>
        private static readonly string[] s_Names = new string[32];

        static LayerMask()
        {
            Clear();
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            for (int i = 0; i < 32; i++)
            {
                if (s_Names[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

        // Unknown names are skipped.
        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null)
            {
                throw new ArgumentNullException("layerNames");
            }
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }

        // Back to Unity's built-in layers only.
        internal static void Clear()
        {
            Array.Clear(s_Names, 0, s_Names.Length);
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
        }
    }
}
