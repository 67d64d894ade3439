// Stand-in for Unity's Projector (UnityEngine): projection settings and material as plain data; nothing is projected. Not the engine.
namespace UnityEngine
{
    public class Projector : Behaviour
    {
        public float aspectRatio = 1f;
        public float nearClipPlane = 0.1f;
        public float farClipPlane = 100f;
        public float orthographicSize = 2f;
        public Material material;
    }
}
