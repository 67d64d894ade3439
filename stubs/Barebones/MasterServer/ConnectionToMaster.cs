// Stand-in for Barebones' ConnectionToMaster (Barebones.MasterServer): opens a plain TCP connection to ServerIp:ServerPort on Start; no master server runs here.
using Barebones.Networking;
using UnityEngine;

namespace Barebones.MasterServer
{
    public class ConnectionToMaster : MonoBehaviour
    {
        public string ServerIp = "127.0.0.1";
        public int ServerPort = 5000;

        private ClientSocketTcp connection = new ClientSocketTcp();

        protected virtual void Start()
        {
            connection.Connect(ServerIp, ServerPort);
        }

        protected virtual void OnDestroy()
        {
            connection.Close();
        }

        public virtual IClientSocket GetConnection()
        {
            return connection;
        }

        // Closes the current connection and connects to ip on the same port.
        public void SwitchServer(string ip)
        {
            ServerIp = ip;
            connection.Connect(ServerIp, ServerPort);
        }
    }
}
