// Stand-in for Unity's MeshRenderer (UnityEngine): a Renderer; nothing is drawn. Not the engine.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
