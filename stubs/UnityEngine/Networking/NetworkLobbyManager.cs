// Stand-in for Unity's NetworkLobbyManager (UnityEngine.Networking): lobby slots and players; all ready → the play scene with game players. Not the engine.
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    public class NetworkLobbyManager : NetworkManager
    {
        public NetworkLobbyPlayer lobbyPlayerPrefab;
        public GameObject gamePlayerPrefab;
        public string lobbyScene = "";
        public string playScene = "";
        public int maxPlayers = 4;
        public int minPlayers;
        [NotCloned]
        public NetworkLobbyPlayer[] lobbySlots;

        // An empty lobbyScene means "any scene is the lobby".
        private bool InLobbyScene()
        {
            // Unity's lobby manager instead logs an error when its server starts with no lobby
            // scene set.
            return string.IsNullOrEmpty(lobbyScene) || SceneManager.GetActiveScene().name == lobbyScene;
        }

        private void EnsureSlots()
        {
            if (lobbySlots == null || lobbySlots.Length != maxPlayers)
            {
                lobbySlots = new NetworkLobbyPlayer[maxPlayers];
            }
        }

        public override void OnServerConnect(NetworkConnection conn)
        {
            if (numPlayers >= maxPlayers || !InLobbyScene())
            {
                conn.Disconnect();
                return;
            }
            base.OnServerConnect(conn);
            OnLobbyServerConnect(conn);
        }

        public override void OnServerDisconnect(NetworkConnection conn)
        {
            base.OnServerDisconnect(conn);
            if (lobbySlots != null)
            {
                for (int i = 0; i < lobbySlots.Length; i++)
                {
                    NetworkLobbyPlayer player = lobbySlots[i];
                    if (player == null || ReferenceEquals(player.connectionToClient, conn))
                    {
                        lobbySlots[i] = null;
                    }
                }
            }
            OnLobbyServerDisconnect(conn);
        }

        public override void OnClientDisconnect(NetworkConnection conn)
        {
            OnLobbyClientDisconnect(conn);
            StopClient();
        }

        // When hosting, the added player is the lobby player, in the first free slot.
        public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            if (!InLobbyScene())
            {
                return;
            }
            if (lobbyPlayerPrefab == null)
            {
                Debug.LogError("NetworkLobbyManager no LobbyPlayer prefab is registered. Please add a LobbyPlayer prefab.");
                return;
            }
            EnsureSlots();
            int slot = System.Array.FindIndex(lobbySlots, p => p == null);
            if (slot < 0)
            {
                Debug.LogError("NetworkLobbyManager no space for more players");
                return;
            }
            GameObject obj = Instantiate(lobbyPlayerPrefab.gameObject, Vector3.zero, Quaternion.identity);
            NetworkLobbyPlayer lobbyPlayer = obj.GetComponent<NetworkLobbyPlayer>();
            lobbyPlayer.slot = (byte)slot;
            lobbySlots[slot] = lobbyPlayer;
            NetworkServer.AddPlayerForConnection(conn, obj, playerControllerId);
        }

        internal void ServerReadyToBegin(NetworkLobbyPlayer player)
        {
            player.readyToBegin = true;
            CheckReadyToBegin();
        }

        public void CheckReadyToBegin()
        {
            if (!InLobbyScene() || lobbySlots == null)
            {
                return;
            }
            int playerCount = 0;
            int readyCount = 0;
            foreach (NetworkLobbyPlayer player in lobbySlots)
            {
                if (player != null)
                {
                    playerCount++;
                    if (player.readyToBegin)
                    {
                        readyCount++;
                    }
                }
            }
            if ((minPlayers > 0 && readyCount < minPlayers) || readyCount < playerCount)
            {
                return;
            }
            foreach (NetworkLobbyPlayer player in lobbySlots)
            {
                if (player != null)
                {
                    player.readyToBegin = false;
                }
            }
            OnLobbyServerPlayersReady();
        }

        public virtual void OnLobbyServerPlayersReady()
        {
            ServerChangeScene(playScene);
        }

        // In the play scene each (surviving) lobby player's connection gets a game player as its player.
        public override void OnServerSceneChanged(string sceneName)
        {
            base.OnServerSceneChanged(sceneName);
            if (sceneName != playScene || lobbySlots == null || gamePlayerPrefab == null)
            {
                return;
            }
            foreach (NetworkLobbyPlayer lobbyPlayer in lobbySlots)
            {
                if (lobbyPlayer == null || lobbyPlayer.connectionToClient == null)
                {
                    continue;
                }
                // Game players are all made here when the scene changes; Unity's lobby manager
                // replaces each lobby player with a game player as its client becomes ready in the
                // play scene.
                GameObject gamePlayer = Instantiate(gamePlayerPrefab, Vector3.zero, Quaternion.identity);
                NetworkServer.AddPlayerForConnection(lobbyPlayer.connectionToClient, gamePlayer, lobbyPlayer.playerControllerId);
            }
        }

        public virtual void OnLobbyServerConnect(NetworkConnection conn)
        {
        }

        public virtual void OnLobbyServerDisconnect(NetworkConnection conn)
        {
        }

        public virtual void OnLobbyClientDisconnect(NetworkConnection conn)
        {
        }
    }
}
