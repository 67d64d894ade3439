// Stand-in for Unity's Sprite (UnityEngine): a named placeholder; no image. Not the engine.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
