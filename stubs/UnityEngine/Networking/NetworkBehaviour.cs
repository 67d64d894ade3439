// Stand-in for Unity's NetworkBehaviour (UnityEngine.Networking): the networked state of its NetworkIdentity, SyncVar dirty bits, deferred RPCs. Not the engine.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Networking
{
    [RequireComponent(typeof(NetworkIdentity))]
    public class NetworkBehaviour : MonoBehaviour
    {
        [NotCloned]
        private uint m_SyncVarDirtyBits;
        [NotCloned]
        private NetworkIdentity m_MyView;
        [NotCloned]
        private bool m_ReportedNoIdentity;

        private NetworkIdentity myView
        {
            get
            {
                if (m_MyView == null)
                {
                    m_MyView = GetComponent<NetworkIdentity>();
                    // This logs the missing identity once per behaviour; UNet logs it on every
                    // access that finds none.
                    if (m_MyView == null && !m_ReportedNoIdentity)
                    {
                        m_ReportedNoIdentity = true;
                        Debug.LogError("There is no NetworkIdentity on this object. Please add one.");
                    }
                }
                return m_MyView;
            }
        }

        public bool isServer
        {
            get { NetworkIdentity view = myView; return view != null && view.isServer; }
        }

        public bool isLocalPlayer
        {
            get { NetworkIdentity view = myView; return view != null && view.isLocalPlayer; }
        }

        public NetworkInstanceId netId
        {
            get { NetworkIdentity view = myView; return view != null ? view.netId : NetworkInstanceId.Zero; }
        }

        public NetworkConnection connectionToClient
        {
            get { NetworkIdentity view = myView; return view != null ? view.connectionToClient : null; }
        }

        public short playerControllerId
        {
            get { NetworkIdentity view = myView; return view != null ? view.playerControllerId : (short)-1; }
        }

        protected uint syncVarDirtyBits
        {
            get { return m_SyncVarDirtyBits; }
        }

        // What the weaver's Network<field> setters call: the field changes, and its bit is marked dirty.
        protected void SetSyncVar<T>(T value, ref T fieldValue, uint dirtyBit)
        {
            if (!EqualityComparer<T>.Default.Equals(value, fieldValue))
            {
                SetDirtyBit(dirtyBit);
                fieldValue = value;
            }
        }

        public void SetDirtyBit(uint dirtyBit)
        {
            m_SyncVarDirtyBits |= dirtyBit;
        }

        // What the weaver's CallRpc<X> calls: the host's own client runs it on the next frame, as UNet's local
        // client does; it is dropped if this behaviour is destroyed by then.
        protected void SendRPCInternal(Action invoke, [CallerMemberName] string caller = "")
        {
            if (!NetworkServer.active)
            {
                string rpcName = caller.StartsWith("Call", StringComparison.Ordinal) ? caller.Substring(4) : caller;
                Debug.LogError("RPC Function " + rpcName + " called on client.");
                return;
            }
            if (!isServer)
            {
                Debug.LogWarning("ClientRpc call on un-spawned object");
                return;
            }
            // Without a local client, nothing runs. No message reaches remote clients here, unlike
            // UNet, which sends the RPC to every ready connection.
            if (!NetworkServer.localClientActive)
            {
                return;
            }
            StandIn.NextFrame(() =>
            {
                if (this == null)
                {
                    return;
                }
                try
                {
                    invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            });
        }

        public virtual bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            if (!initialState)
            {
                writer.WritePackedUInt32(0);
            }
            return false;
        }

        public virtual void OnDeserialize(NetworkReader reader, bool initialState)
        {
            if (!initialState)
            {
                reader.ReadPackedUInt32();
            }
        }

        public virtual void OnNetworkDestroy()
        {
        }

        public virtual void OnStartServer()
        {
        }

        public virtual void OnStartClient()
        {
        }

        public virtual void OnStartLocalPlayer()
        {
        }

        public virtual void OnStartAuthority()
        {
        }
    }
}
