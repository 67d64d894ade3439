// Stand-in for Barebones' client socket (Barebones.Networking): a plain TCP connection; connected means that connection is open. No master-server protocol.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Barebones.Networking
{
    internal class ClientSocketTcp : IClientSocket
    {
        private TcpClient client;

        public bool IsConnected
        {
            get
            {
                try
                {
                    Socket socket = client == null ? null : client.Client;
                    if (socket == null || !socket.Connected)
                    {
                        return false;
                    }
                    // Readable with nothing to read means the other side closed the connection.
                    return !(socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        // Starts connecting without waiting, so the frame loop is never held up.
        public void Connect(string ip, int port)
        {
            Close();
            client = new TcpClient();
            Task connecting = client.ConnectAsync(ip, port);
            connecting.ContinueWith(task => task.Exception, TaskContinuationOptions.OnlyOnFaulted);
        }

        public void Close()
        {
            if (client != null)
            {
                client.Close();
                client = null;
            }
        }
    }
}
