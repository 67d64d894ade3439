// Stand-in for Unity's NetworkLobbyPlayer (UnityEngine.Networking): a lobby slot's player; ready messages go to the lobby manager. Not the engine.
namespace UnityEngine.Networking
{
    public class NetworkLobbyPlayer : NetworkBehaviour
    {
        public byte slot { get; set; }
        public bool readyToBegin { get; set; }

        // The host's local client reaches its own server at once; a client without a server here reaches nobody.
        public void SendReadyToBeginMessage()
        {
            NetworkLobbyManager lobby = NetworkManager.singleton as NetworkLobbyManager;
            if (lobby == null || lobby.client == null || !NetworkServer.active || !NetworkServer.localClientActive)
            {
                return;
            }
            lobby.ServerReadyToBegin(this);
        }
    }
}
