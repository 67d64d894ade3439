// Stand-in for Barebones' SpawnRequestController (Barebones.MasterServer): empty; the game only names it in two delegates.
namespace Barebones.MasterServer
{
    public class SpawnRequestController
    {
    }
}
