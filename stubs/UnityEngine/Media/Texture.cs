// Stand-in for Unity's Texture, Texture2D, RenderTexture and their enums (UnityEngine): sizes and settings as plain data; no pixels. Not the engine.
using System;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0
    }

    public class Texture : Object
    {
        public FilterMode filterMode = FilterMode.Bilinear;
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Unity's built-in 4x4 white texture; a plain one here, as there are no pixels.
        public static Texture2D whiteTexture
        {
            get { return new Texture2D(4, 4); }
        }

        // Lays the textures out in a square grid of equal slots and returns each slot in UV space (0..1).
        public Rect[] PackTextures(Texture2D[] textures, int padding)
        {
            // The padding argument is ignored and this texture keeps its size; Unity spaces slots
            // by padding and resizes the atlas.
            int count = textures.Length;
            Rect[] rects = new Rect[count];
            if (count == 0)
            {
                return rects;
            }
            int columns = (int)Math.Ceiling(Math.Sqrt(count));
            int rows = (count + columns - 1) / columns;
            float slotWidth = 1f / columns;
            float slotHeight = 1f / rows;
            for (int i = 0; i < count; i++)
            {
                rects[i] = new Rect((i % columns) * slotWidth, (i / columns) * slotHeight, slotWidth, slotHeight);
            }
            return rects;
        }
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTextureFormat format;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }
    }
}
