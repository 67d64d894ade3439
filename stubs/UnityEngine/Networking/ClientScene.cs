// Stand-in for Unity's ClientScene (UnityEngine.Networking): the ready state of the host's local client. Not the engine.
namespace UnityEngine.Networking
{
    public static class ClientScene
    {
        static ClientScene()
        {
            StandIn.OnReset += Clear;
        }

        public static bool ready { get; private set; }
        public static NetworkConnection readyConnection { get; private set; }

        public static bool Ready(NetworkConnection conn)
        {
            if (ready)
            {
                Debug.LogError("A connection has already been set as ready. There can only be one.");
                return false;
            }
            // Unlike UNet, no Ready message is sent, and a null connection fails without an error
            // log.
            if (conn == null)
            {
                return false;
            }
            conn.isReady = true;
            readyConnection = conn;
            ready = true;
            return true;
        }

        internal static void Clear()
        {
            ready = false;
            readyConnection = null;
        }
    }
}
