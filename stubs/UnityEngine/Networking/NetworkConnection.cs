// Stand-in for Unity's NetworkConnection (UnityEngine.Networking): one end of a link; Disconnect tells the NetworkManager. Not the engine.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class NetworkConnection
    {
        public int hostId = -1;
        public int connectionId = -1;
        public bool isReady;
        public string address;

        // true: the server's end (to a client); false: a client's end (to the server)
        internal bool toClient;
        internal readonly List<NetworkIdentity> players = new List<NetworkIdentity>();

        public NetworkConnection()
        {
        }

        internal NetworkConnection(int connectionId, string address, bool toClient)
        {
            hostId = 0;
            this.connectionId = connectionId;
            this.address = address;
            this.toClient = toClient;
        }

        public bool isConnected
        {
            get { return hostId != -1; }
        }

        public virtual void Disconnect()
        {
            isReady = false;
            if (hostId == -1)
            {
                return;
            }
            hostId = -1;
            // Calls the manager's hook at once; Unity's disconnects through the transport, which
            // reports it later.
            NetworkManager manager = NetworkManager.singleton;
            if (toClient)
            {
                if (NetworkServer.active && manager != null)
                {
                    manager.OnServerDisconnect(this);
                }
            }
            else if (manager != null)
            {
                manager.OnClientDisconnect(this);
            }
        }

        public override string ToString()
        {
            // Channel count is fixed at 0; Unity's reports its channels.
            return "hostId: " + hostId + " connectionId: " + connectionId + " isReady: " + isReady + " channel count: 0";
        }
    }
}
