// Stand-in for Unity's NetworkClient (UnityEngine.Networking): the host's local client, or a client that stays connecting. Not the engine.
namespace UnityEngine.Networking
{
    public class NetworkClient
    {
        static NetworkClient()
        {
            StandIn.OnReset += Clear;
        }

        public static bool active { get; internal set; }

        public NetworkConnection connection { get; internal set; }
        public string serverIp { get; internal set; } = "";
        public int serverPort { get; internal set; }
        public bool isConnected { get; internal set; }

        private static void Clear()
        {
            active = false;
        }
    }
}
