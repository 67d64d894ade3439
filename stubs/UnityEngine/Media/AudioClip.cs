// Stand-in for Unity's AudioClip (UnityEngine): a named placeholder; no sound data. Not the engine.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
