// Stand-in for Unity's Ping (UnityEngine): a real ICMP echo through System.Net.NetworkInformation, sent at once in the constructor (1000 ms timeout). Not the engine.
using System;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public sealed class Ping
    {
        private const int TimeoutMilliseconds = 1000;

        private readonly int roundTrip = -1;

        public Ping(string address)
        {
            System.Net.IPAddress ipAddress;
            if (!System.Net.IPAddress.TryParse(address, out ipAddress))
            {
                return;     // Unity's Ping takes an IP address: no name is looked up
            }
            try
            {
                using (System.Net.NetworkInformation.Ping sender = new System.Net.NetworkInformation.Ping())
                {
                    PingReply reply = sender.Send(ipAddress, TimeoutMilliseconds);
                    if (reply.Status == IPStatus.Success)
                    {
                        roundTrip = (int)reply.RoundtripTime;
                    }
                }
            }
            catch (Exception)
            {
                roundTrip = -1;
            }
        }

        // As Unity: a ping nobody answers never completes.
        public bool isDone
        {
            get { return roundTrip >= 0; }
        }

        // Round trip in milliseconds, -1 when the host did not answer.
        public int time
        {
            get { return roundTrip; }
        }
    }
}
