// Stand-in for Unity's Light (UnityEngine): intensity and shadow setting as plain data; nothing is lit. Not the engine.
namespace UnityEngine
{
    public enum LightShadows
    {
        None = 0,
        Hard = 1,
        Soft = 2
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public LightShadows shadows = LightShadows.None;
    }
}
