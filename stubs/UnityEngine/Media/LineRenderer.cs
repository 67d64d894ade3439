// Stand-in for Unity's LineRenderer (UnityEngine): points, colours and widths as plain data; nothing is drawn. Not the engine.
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = new Vector3[] { Vector3.zero, new Vector3(0f, 0f, 1f) };

        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public float startWidth = 1f;
        public float endWidth = 1f;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, Math.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }
}
