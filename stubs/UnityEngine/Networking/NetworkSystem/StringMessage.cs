// Stand-in for Unity's StringMessage (UnityEngine.Networking.NetworkSystem): a plain holder of one string. Not the engine.
namespace UnityEngine.Networking.NetworkSystem
{
    public class StringMessage
    {
        public string value;

        public StringMessage()
        {
        }

        public StringMessage(string v)
        {
            value = v;
        }
    }
}
