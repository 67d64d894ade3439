// Stand-in for Unity's Input (UnityEngine): keys, axes and mouse set by the start or a test; no touches. Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static Vector3 s_MousePosition;

        // A pressed key is down for one frame.
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        // An axis nobody set reads 0.
        public static float GetAxis(string axisName)
        {
            float value;
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        // No finger is ever on the screen here.
        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        internal static void PressKey(KeyCode key)
        {
            s_Down.Add(key);
        }

        internal static void SetAxis(string name, float value)
        {
            s_Axes[name] = value;
        }

        internal static void SetMousePosition(Vector3 position)
        {
            s_MousePosition = position;
        }

        // End of a frame: the keys pressed for it are released.
        internal static void EndFrame()
        {
            s_Down = new HashSet<KeyCode>();
        }

        internal static void Clear()
        {
            s_Down = new HashSet<KeyCode>();
            s_Axes.Clear();
            s_MousePosition = Vector3.zero;
        }
    }
}
