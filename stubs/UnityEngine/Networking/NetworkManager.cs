// Stand-in for Unity's NetworkManager (UnityEngine.Networking): StartHost runs server and local client in this process; StartClient stays connecting. Not the engine.
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public static string networkSceneName = "";

        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public bool dontDestroyOnLoad;
        public string offlineScene = "";
        public string onlineScene = "";
        public GameObject playerPrefab;
        public bool autoCreatePlayer = true;

        [NotCloned]
        public bool isNetworkActive;
        [NotCloned]
        public NetworkClient client;

        // counts host sessions, so a deferred step of a stopped session does nothing
        private static int s_Session;

        static NetworkManager()
        {
            StandIn.OnReset += Clear;
        }

        private void Awake()
        {
            InitializeSingleton();
        }

        private void InitializeSingleton()
        {
            if (singleton != null && singleton == this)
            {
                return;
            }
            if (dontDestroyOnLoad)
            {
                if (singleton != null)
                {
                    Debug.Log("Multiple NetworkManagers detected in the scene. Only one NetworkManager can exist at a time. The duplicate NetworkManager will not be used.");
                    Destroy(gameObject);
                    return;
                }
                singleton = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                singleton = this;
            }
        }

        public int numPlayers
        {
            get
            {
                int count = 0;
                foreach (NetworkConnection conn in NetworkServer.connections)
                {
                    count += conn.players.Count;
                }
                return count;
            }
        }

        public bool StartServer()
        {
            InitializeSingleton();
            OnStartServer();
            // Ignores networkPort and cannot fail, so StartServer always returns true; Unity's
            // listens on that port and returns false when it cannot.
            NetworkServer.Listen();
            isNetworkActive = true;
            s_Session++;
            if (!string.IsNullOrEmpty(onlineScene) && onlineScene != SceneManager.GetActiveScene().name && onlineScene != offlineScene)
            {
                ServerChangeScene(onlineScene);
            }
            else
            {
                NetworkServer.SpawnObjects();
            }
            return true;
        }

        public NetworkClient StartHost()
        {
            OnStartHost();
            if (!StartServer())
            {
                return null;
            }
            NetworkConnection toClient = NetworkServer.ConnectLocalClient();
            client = new NetworkClient();
            client.connection = new NetworkConnection(0, "localServer", false);
            client.serverIp = "localServer";
            client.serverPort = networkPort;
            client.isConnected = true;
            NetworkClient.active = true;
            OnServerConnect(toClient);
            OnStartClient(client);
            // UNet's local client handles its connect message on its next update
            int session = s_Session;
            StandIn.NextFrame(() =>
            {
                if (session == s_Session && NetworkServer.active && this != null && client != null)
                {
                    OnClientConnect(client.connection);
                }
            });
            return client;
        }

        public NetworkClient StartClient()
        {
            InitializeSingleton();
            isNetworkActive = true;
            client = new NetworkClient();
            client.serverIp = networkAddress;
            client.serverPort = networkPort;
            NetworkClient.active = true;
            OnStartClient(client);
            // no server of this process answers: the client stays connecting
            Debug.Log("Connecting to " + networkAddress + ":" + networkPort);
            return client;
        }

        public void StopHost()
        {
            OnStopHost();
            bool loaded = StopServerInternal();
            StopClientInternal(!loaded);
        }

        public void StopClient()
        {
            StopClientInternal(true);
        }

        // Destroys everything spawned; true when it loaded the offline scene.
        private bool StopServerInternal()
        {
            if (!NetworkServer.active)
            {
                return false;
            }
            NetworkServer.Shutdown();
            isNetworkActive = false;
            s_Session++;
            return LoadOfflineScene();
        }

        private void StopClientInternal(bool loadOfflineScene)
        {
            if (client != null)
            {
                if (client.connection != null)
                {
                    client.connection.hostId = -1;
                    client.connection.isReady = false;
                }
                client.isConnected = false;
            }
            client = null;
            NetworkClient.active = false;
            ClientScene.Clear();
            isNetworkActive = false;
            if (loadOfflineScene)
            {
                LoadOfflineScene();
            }
        }

        private bool LoadOfflineScene()
        {
            if (string.IsNullOrEmpty(offlineScene))
            {
                return false;
            }
            networkSceneName = offlineScene;
            SceneManager.LoadScene(offlineScene);
            return true;
        }

        // Loads a scene for the server; the next frame (once it is loaded) its networked objects are spawned.
        public virtual void ServerChangeScene(string newSceneName)
        {
            if (string.IsNullOrEmpty(newSceneName))
            {
                Debug.LogError("ServerChangeScene empty scene name");
                return;
            }
            networkSceneName = newSceneName;
            // Loads synchronously and sends nothing to clients; Unity's sets all clients not
            // ready, loads asynchronously and tells clients which scene to load.
            SceneManager.LoadScene(newSceneName);
            int session = s_Session;
            StandIn.NextFrame(() =>
            {
                if (session == s_Session && NetworkServer.active)
                {
                    NetworkServer.SpawnObjects();
                    if (this != null)
                    {
                        OnServerSceneChanged(newSceneName);
                    }
                }
            });
        }

        public virtual void OnServerConnect(NetworkConnection conn)
        {
        }

        public virtual void OnServerDisconnect(NetworkConnection conn)
        {
            NetworkServer.DestroyPlayersForConnection(conn);
        }

        public virtual void OnServerReady(NetworkConnection conn)
        {
            // Only sets the flag; Unity's OnServerReady calls NetworkServer.SetClientReady, which
            // also spawns the existing objects for that client.
            conn.isReady = true;
        }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            if (playerPrefab == null)
            {
                Debug.LogError("The PlayerPrefab is empty on the NetworkManager. Please setup a PlayerPrefab object.");
                return;
            }
            GameObject player = Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
            NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
        }

        public virtual void OnServerSceneChanged(string sceneName)
        {
        }

        // The host's local client is connected: ready, then it asks for its player (UNet's default).
        public virtual void OnClientConnect(NetworkConnection conn)
        {
            ClientScene.Ready(conn);
            NetworkConnection toClient = NetworkServer.localConnection;
            if (toClient == null || !toClient.isConnected)
            {
                return;
            }
            // Calls the server's hooks directly; Unity's client instead sends ready and add-player
            // messages that the server handles.
            OnServerReady(toClient);
            if (autoCreatePlayer)
            {
                OnServerAddPlayer(toClient, 0);
            }
        }

        public virtual void OnClientDisconnect(NetworkConnection conn)
        {
            StopClient();
        }

        public virtual void OnStartHost()
        {
        }

        public virtual void OnStartServer()
        {
        }

        public virtual void OnStartClient(NetworkClient client)
        {
        }

        public virtual void OnStopHost()
        {
        }

        private static void Clear()
        {
            singleton = null;
            networkSceneName = "";
            s_Session++;
        }
    }
}
