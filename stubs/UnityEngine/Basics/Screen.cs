// Stand-in for Unity's Screen, Resolution and Cursor (UnityEngine): a 1280x720 window and a cursor flag. Not the engine.
using System;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    public static class Screen
    {
        private static int s_Width = 1280;
        private static int s_Height = 720;

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }

        // The stand-in's display is the window itself.
        public static Resolution currentResolution
        {
            get
            {
                Resolution r = new Resolution();
                r.width = s_Width;
                r.height = s_Height;
                r.refreshRate = 60;
                return r;
            }
        }

        /// <summary>
        /// Ignores fullscreen and resizes at once, unlike Unity, which sets fullscreen mode and
        /// resizes after the frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
        }
    }

    public static class Cursor
    {
        private static bool s_Visible = true;

        public static bool visible
        {
            get { return s_Visible; }
            set { s_Visible = value; }
        }
    }

    public static class GL
    {
        /// <summary>
        /// Does nothing here; Unity clears the current render target.
        /// </summary>
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
        }
    }
}
