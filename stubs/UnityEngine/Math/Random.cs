// Stand-in for Unity's Random (UnityEngine): a seedable pseudo-random source with Unity's Range rules. Not the engine.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Source = new System.Random();

        public static void InitState(int seed)
        {
            s_Source = new System.Random(seed);
        }

        // 0..1, both ends included.
        public static float value
        {
            get { return (float)(s_Source.Next(0, 16777217) / 16777216.0); }
        }

        // min inclusive, max inclusive.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min inclusive, max exclusive; min when they are equal; (max, min] when min > max.
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return min + (int)(((long)s_Source.Next() * ((long)max - min)) / ((long)int.MaxValue + 1));
            }
            if (min > max)
            {
                return min - (int)(((long)s_Source.Next() * ((long)min - max)) / ((long)int.MaxValue + 1));
            }
            return min;
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = s_Source.NextDouble() * Math.PI * 2.0;
                double radius = Math.Sqrt(s_Source.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }
    }
}
