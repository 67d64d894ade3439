// Stand-in for Unity's SkinnedMeshRenderer (UnityEngine): holds its mesh and bones; nothing is skinned or drawn. Not the engine.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
    }
}
