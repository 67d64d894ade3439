// Stand-in for Unity's NetworkDiscovery (UnityEngine.Networking): LAN broadcast by real UDP on loopback, paced by simulated time. Not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace UnityEngine.Networking
{
    public struct NetworkBroadcastResult
    {
        public string serverAddress;
        public byte[] broadcastData;
    }

    public class NetworkDiscovery : MonoBehaviour
    {
        private const int MaxBroadcastMsgSize = 1024;

        public int broadcastPort = 47777;
        public int broadcastKey = 2222;
        public int broadcastVersion = 1;
        public int broadcastSubVersion = 1;
        public int broadcastInterval = 1000;
        public string broadcastData = "HELLO";
        /// <summary>
        /// This stub has no OnGUI, so showGUI draws nothing; Unity's NetworkDiscovery draws its
        /// start and stop buttons when it is set.
        /// </summary>
        public bool showGUI = true;

        [NotCloned]
        private int m_HostId = -1;
        [NotCloned]
        private bool m_Running;
        [NotCloned]
        private bool m_IsServer;
        [NotCloned]
        private bool m_IsClient;
        [NotCloned]
        private byte[] m_MsgOut;
        [NotCloned]
        private bool m_MsgInReady;
        [NotCloned]
        private Dictionary<string, NetworkBroadcastResult> m_BroadcastsReceived;
        [NotCloned]
        private Socket m_Socket;
        [NotCloned]
        private float m_NextSendTime;

        // every open socket, closed on StandIn.Reset
        private static readonly List<NetworkDiscovery> s_Open = new List<NetworkDiscovery>();
        private static int s_NextHostId;

        static NetworkDiscovery()
        {
            StandIn.OnReset += CloseAll;
        }

        public bool running
        {
            get { return m_Running; }
            set { m_Running = value; }
        }

        public bool isServer
        {
            get { return m_IsServer; }
            set { m_IsServer = value; }
        }

        public bool isClient
        {
            get { return m_IsClient; }
            set { m_IsClient = value; }
        }

        public Dictionary<string, NetworkBroadcastResult> broadcastsReceived
        {
            get { return m_BroadcastsReceived; }
        }

        public bool Initialize()
        {
            if (broadcastData.Length >= MaxBroadcastMsgSize)
            {
                Debug.LogError("NetworkDiscovery Initialize - data too large. max is " + MaxBroadcastMsgSize);
                return false;
            }
            // Encodes as UTF-8, while Unity's NetworkDiscovery copies the string's chars at two
            // bytes each, so the broadcastData bytes in received results differ.
            m_MsgOut = Encoding.UTF8.GetBytes(broadcastData);
            m_BroadcastsReceived = new Dictionary<string, NetworkBroadcastResult>();
            m_MsgInReady = true;
            if (m_IsServer)
            {
                StartAsServer();
            }
            if (m_IsClient)
            {
                StartAsClient();
            }
            return true;
        }

        public bool StartAsServer()
        {
            if (m_HostId != -1 || m_Running)
            {
                Debug.LogWarning("NetworkDiscovery StartAsServer already started");
                return false;
            }
            if (m_MsgOut == null)
            {
                Debug.LogError("NetworkDiscovery StartAsServer, NetworkDiscovery is not initialized");
                return false;
            }
            try
            {
                m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                m_Socket.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            }
            catch (SocketException e)
            {
                Debug.LogError("NetworkDiscovery StartBroadcast failed err: " + e.SocketErrorCode);
                CloseSocket();
                return false;
            }
            Opened();
            m_IsServer = true;
            m_NextSendTime = Time.time;
            return true;
        }

        public bool StartAsClient()
        {
            if (m_HostId != -1 || m_Running)
            {
                Debug.LogWarning("NetworkDiscovery StartAsClient already started");
                return false;
            }
            if (!m_MsgInReady)
            {
                Debug.LogError("NetworkDiscovery StartAsClient, NetworkDiscovery is not initialized");
                return false;
            }
            try
            {
                m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                m_Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                m_Socket.Blocking = false;
                m_Socket.Bind(new IPEndPoint(IPAddress.Loopback, broadcastPort));
            }
            catch (SocketException e)
            {
                Debug.LogError("NetworkDiscovery StartAsClient - AddHost failed: " + e.SocketErrorCode);
                CloseSocket();
                return false;
            }
            Opened();
            m_IsClient = true;
            return true;
        }

        public void StopBroadcast()
        {
            if (m_HostId == -1)
            {
                Debug.LogError("NetworkDiscovery StopBroadcast not initialized");
                return;
            }
            if (!m_Running)
            {
                Debug.LogWarning("NetworkDiscovery StopBroadcast not started");
                return;
            }
            CloseSocket();
            m_IsServer = false;
            m_IsClient = false;
            m_MsgInReady = false;
            m_BroadcastsReceived = null;
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data)
        {
        }

        private void Update()
        {
            if (m_HostId == -1 || m_Socket == null)
            {
                return;
            }
            if (m_IsServer)
            {
                if (Time.time >= m_NextSendTime)
                {
                    m_NextSendTime = Time.time + broadcastInterval / 1000f;
                    Send();
                }
                return;
            }
            Receive();
        }

        private void OnDestroy()
        {
            CloseSocket();
        }

        // Payload: key, version, subversion (int32 each, little-endian), then broadcastData as UTF-8 bytes.
        private void Send()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream, new UTF8Encoding(false));
            writer.Write(broadcastKey);
            writer.Write(broadcastVersion);
            writer.Write(broadcastSubVersion);
            writer.Write(m_MsgOut);
            writer.Flush();
            try
            {
                m_Socket.SendTo(stream.ToArray(), new IPEndPoint(IPAddress.Loopback, broadcastPort));
            }
            catch (SocketException)
            {
                // nobody listening is not an error for a broadcast
            }
        }

        private void Receive()
        {
            byte[] buffer = new byte[MaxBroadcastMsgSize + 16];
            while (m_Socket != null && m_Socket.Available > 0)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int size;
                try
                {
                    size = m_Socket.ReceiveFrom(buffer, ref from);
                }
                catch (SocketException)
                {
                    return;
                }
                if (size < 12)
                {
                    continue;
                }
                int key = BitConverter.ToInt32(buffer, 0);
                int version = BitConverter.ToInt32(buffer, 4);
                int subVersion = BitConverter.ToInt32(buffer, 8);
                if (key != broadcastKey || version != broadcastVersion || subVersion != broadcastSubVersion)
                {
                    continue;
                }
                byte[] data = new byte[size - 12];
                Array.Copy(buffer, 12, data, 0, data.Length);
                string fromAddress = ((IPEndPoint)from).Address.ToString();
                NetworkBroadcastResult result = new NetworkBroadcastResult();
                result.serverAddress = fromAddress;
                result.broadcastData = data;
                if (m_BroadcastsReceived != null)
                {
                    m_BroadcastsReceived[fromAddress] = result;
                }
                OnReceivedBroadcast(fromAddress, Encoding.UTF8.GetString(data));
            }
        }

        private void Opened()
        {
            m_HostId = s_NextHostId++;
            m_Running = true;
            s_Open.Add(this);
        }

        private void CloseSocket()
        {
            if (m_Socket != null)
            {
                m_Socket.Close();
                m_Socket = null;
            }
            m_HostId = -1;
            m_Running = false;
            s_Open.Remove(this);
        }

        private static void CloseAll()
        {
            foreach (NetworkDiscovery discovery in new List<NetworkDiscovery>(s_Open))
            {
                discovery.CloseSocket();
            }
            s_Open.Clear();
            s_NextHostId = 0;
        }
    }
}
