// Stand-in for Unity's NetworkIdentity (UnityEngine.Networking): the spawned state of a networked object and its behaviours' start calls. Not the engine.
using System;

namespace UnityEngine.Networking
{
    public sealed class NetworkIdentity : MonoBehaviour
    {
        [SerializeField]
        private bool m_LocalPlayerAuthority;

        // Runtime state, not copied by Instantiate (a clone of a spawned object is not spawned).
        private sealed class SpawnState
        {
            public NetworkInstanceId netId;
            public bool isServer;
            public bool isLocalPlayer;
            /// <summary>
            /// Unlike UNet's NetworkIdentity, whose hasAuthority is a public property, this flag
            /// has no getter here and only SetPlayer reads it.
            /// </summary>
            public bool hasAuthority;
            public short playerControllerId = -1;
            public NetworkConnection connectionToClient;
        }

        [NotCloned]
        private SpawnState m_State;

        public bool localPlayerAuthority
        {
            get { return m_LocalPlayerAuthority; }
            set { m_LocalPlayerAuthority = value; }
        }

        public NetworkInstanceId netId
        {
            get { SpawnState s = m_State; return s != null ? s.netId : NetworkInstanceId.Zero; }
        }

        public bool isServer
        {
            get { SpawnState s = m_State; return s != null && s.isServer && NetworkServer.active; }
        }

        public bool isLocalPlayer
        {
            get { SpawnState s = m_State; return s != null && s.isLocalPlayer; }
        }

        public short playerControllerId
        {
            get { SpawnState s = m_State; return s != null ? s.playerControllerId : (short)-1; }
        }

        public NetworkConnection connectionToClient
        {
            get { SpawnState s = m_State; return s != null ? s.connectionToClient : null; }
        }

        internal void StartOnServer(NetworkInstanceId id)
        {
            m_State = new SpawnState();
            m_State.netId = id;
            m_State.isServer = true;
            m_State.hasAuthority = !m_LocalPlayerAuthority;
        }

        internal void SetOwner(NetworkConnection conn, short controllerId)
        {
            m_State.connectionToClient = conn;
            m_State.playerControllerId = controllerId;
        }

        // On the host's own connection the player is the local player (UNet's SetLocalPlayer).
        internal void SetPlayer(NetworkConnection conn, short controllerId)
        {
            SpawnState s = m_State;
            if (s == null)
            {
                return;
            }
            s.connectionToClient = conn;
            s.playerControllerId = controllerId;
            // Only the host's own connection ever gets a local player in this stub; in UNet a
            // remote client's player also becomes the local player on that client.
            if (!ReferenceEquals(conn, NetworkServer.localConnection) || !NetworkClient.active)
            {
                return;
            }
            bool hadAuthority = s.hasAuthority;
            s.isLocalPlayer = true;
            s.hasAuthority = true;
            foreach (NetworkBehaviour behaviour in GetComponents<NetworkBehaviour>())
            {
                Call(behaviour, "OnStartLocalPlayer", behaviour.OnStartLocalPlayer);
                if (m_LocalPlayerAuthority && !hadAuthority)
                {
                    Call(behaviour, "OnStartAuthority", behaviour.OnStartAuthority);
                }
            }
        }

        internal void ClearLocalPlayer()
        {
            SpawnState s = m_State;
            if (s != null)
            {
                s.isLocalPlayer = false;
            }
        }

        internal void CallOnStartServer()
        {
            CallAll("OnStartServer", behaviour => behaviour.OnStartServer);
        }

        internal void CallOnStartClient()
        {
            CallAll("OnStartClient", behaviour => behaviour.OnStartClient);
        }

        internal void CallOnStartAuthority()
        {
            CallAll("OnStartAuthority", behaviour => behaviour.OnStartAuthority);
        }

        internal void OnNetworkDestroy()
        {
            CallAll("OnNetworkDestroy", behaviour => behaviour.OnNetworkDestroy);
        }

        private void CallAll(string name, Func<NetworkBehaviour, Action> callback)
        {
            foreach (NetworkBehaviour behaviour in GetComponents<NetworkBehaviour>())
            {
                Call(behaviour, name, callback(behaviour));
            }
        }

        private static void Call(NetworkBehaviour behaviour, string name, Action callback)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogError("Exception in " + name + ":" + e.Message + " " + e.StackTrace);
            }
        }

        private void OnDestroy()
        {
            if (m_State != null)
            {
                NetworkServer.Unregister(this);
            }
        }
    }
}
