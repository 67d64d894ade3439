// Stand-in for Unity's UNet NetworkServer (UnityEngine.Networking): one host process; Spawn gives ids, Destroy destroys. Not the engine.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UnityEngine.Networking
{
    public static class NetworkServer
    {
        private static readonly Dictionary<NetworkInstanceId, NetworkIdentity> s_Objects = new Dictionary<NetworkInstanceId, NetworkIdentity>();
        private static readonly List<NetworkConnection> s_Connections = new List<NetworkConnection>();
        private static uint s_NextNetworkId = 1;

        static NetworkServer()
        {
            StandIn.OnReset += Clear;
        }

        public static bool active { get; private set; }
        public static bool localClientActive { get; private set; }

        public static ReadOnlyCollection<NetworkConnection> connections
        {
            get { return s_Connections.AsReadOnly(); }
        }

        internal static NetworkConnection localConnection { get; private set; }

        internal static void Listen()
        {
            active = true;
        }

        // The host's own client: connection id 0 on the server's side.
        internal static NetworkConnection ConnectLocalClient()
        {
            localClientActive = true;
            localConnection = new NetworkConnection(0, "localClient", true);
            s_Connections.Add(localConnection);
            return localConnection;
        }

        public static void Shutdown()
        {
            List<NetworkIdentity> spawned = new List<NetworkIdentity>(s_Objects.Values);
            s_Objects.Clear();
            foreach (NetworkIdentity identity in spawned)
            {
                if (identity != null)
                {
                    identity.OnNetworkDestroy();
                    Object.Destroy(identity.gameObject);
                }
            }
            foreach (NetworkConnection conn in s_Connections)
            {
                conn.hostId = -1;
                conn.isReady = false;
            }
            s_Connections.Clear();
            localConnection = null;
            localClientActive = false;
            active = false;
        }

        public static void Spawn(GameObject obj)
        {
            if (!active)
            {
                Debug.LogError("SpawnObject for " + obj + ", NetworkServer is not active. Cannot spawn objects without an active server.");
                return;
            }
            if (obj == null)
            {
                Debug.LogError("NetworkServer.Spawn: the object is null.");
                return;
            }
            // Sends no spawn messages; Unity's server also sends one to each client observing the
            // object.
            SpawnIdentity(IdentityOf(obj), null, -1);
        }

        // Spawns a player object for a connection; on the host's own connection it becomes the local player.
        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            if (!active || conn == null || player == null)
            {
                Debug.LogError("AddPlayer: the server is not active, or the connection or the player is missing.");
                return false;
            }
            // Replaces any earlier players of the connection; Unity's returns false when a player
            // with that playerControllerId already exists.
            foreach (NetworkIdentity old in conn.players)
            {
                if (old != null)
                {
                    old.ClearLocalPlayer();
                }
            }
            conn.players.Clear();
            NetworkIdentity identity = IdentityOf(player);
            conn.players.Add(identity);
            SpawnIdentity(identity, conn, playerControllerId);
            return true;
        }

        public static void DestroyPlayersForConnection(NetworkConnection conn)
        {
            // Destroys only the players; Unity's also destroys the other objects the connection
            // has authority over.
            List<NetworkIdentity> players = new List<NetworkIdentity>(conn.players);
            conn.players.Clear();
            foreach (NetworkIdentity identity in players)
            {
                if (identity != null)
                {
                    Destroy(identity.gameObject);
                }
            }
        }

        // The scene's own networked objects (active ones), as UNet does when the server starts or changes scene.
        public static bool SpawnObjects()
        {
            if (!active)
            {
                return false;
            }
            // Spawns each active object with no net id, placed in the scene or not; Unity's spawns
            // only scene objects with a scene id, first activating inactive ones.
            foreach (NetworkIdentity identity in Object.FindObjectsOfType<NetworkIdentity>())
            {
                if (identity.netId.IsEmpty())
                {
                    SpawnIdentity(identity, null, -1);
                }
            }
            return true;
        }

        private static NetworkIdentity IdentityOf(GameObject obj)
        {
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            return identity != null ? identity : obj.AddComponent<NetworkIdentity>();
        }

        private static void SpawnIdentity(NetworkIdentity identity, NetworkConnection owner, short playerControllerId)
        {
            bool isPlayer = owner != null;
            if (!identity.netId.IsEmpty())
            {
                // already spawned: UNet gives it no second start, but a player is still made the local player
                if (isPlayer)
                {
                    identity.SetPlayer(owner, playerControllerId);
                }
                return;
            }
            NetworkInstanceId netId = new NetworkInstanceId(s_NextNetworkId++);
            identity.StartOnServer(netId);
            s_Objects[netId] = identity;
            if (isPlayer)
            {
                identity.SetOwner(owner, playerControllerId);
            }
            identity.CallOnStartServer();
            if (localClientActive)
            {
                identity.CallOnStartClient();
            }
            if (!identity.localPlayerAuthority)
            {
                identity.CallOnStartAuthority();
            }
            if (isPlayer)
            {
                identity.SetPlayer(owner, playerControllerId);
            }
        }

        public static void Destroy(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            if (identity == null)
            {
                Debug.LogError("UNET failure. GameObject doesn't have NetworkIdentity.");
                return;
            }
            if (Unregister(identity))
            {
                identity.OnNetworkDestroy();
            }
            Object.Destroy(obj);
        }

        internal static bool Unregister(NetworkIdentity identity)
        {
            NetworkInstanceId netId = identity.netId;
            NetworkIdentity registered;
            if (!netId.IsEmpty() && s_Objects.TryGetValue(netId, out registered) && ReferenceEquals(registered, identity))
            {
                s_Objects.Remove(netId);
                return true;
            }
            return false;
        }

        private static void Clear()
        {
            s_Objects.Clear();
            s_Connections.Clear();
            s_NextNetworkId = 1;
            localConnection = null;
            localClientActive = false;
            active = false;
        }
    }
}
