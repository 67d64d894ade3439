// Stand-in for Unity's ClientScene (UnityEngine.Networking): the host's local client sees the server's objects. Not the engine.
using System.Collections.Generic;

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

        public static Dictionary<NetworkInstanceId, NetworkIdentity> objects
        {
            get { return NetworkServer.localClientActive ? NetworkServer.objects : new Dictionary<NetworkInstanceId, NetworkIdentity>(); }
        }

        public static GameObject FindLocalObject(NetworkInstanceId netId)
        {
            return NetworkServer.localClientActive ? NetworkServer.FindLocalObject(netId) : null;
        }

        public static bool Ready(NetworkConnection conn)
        {
            if (ready)
            {
                Debug.LogError("A connection has already been set as ready. There can only be one.");
                return false;
            }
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
