// Stand-in for Barebones' IClientSocket (Barebones.Networking): only whether the connection to the master server is open. Not the library.
namespace Barebones.Networking
{
    public interface IClientSocket
    {
        bool IsConnected { get; }
    }
}
