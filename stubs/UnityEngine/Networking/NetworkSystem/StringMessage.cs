// Stand-in for Unity's StringMessage (UnityEngine.Networking.NetworkSystem): empty; the scripts only import its namespace. Not the engine.
namespace UnityEngine.Networking.NetworkSystem
{
    public class StringMessage
    {
    }
}
