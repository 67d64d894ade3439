// Stand-in for Unity's MatchInfo (UnityEngine.Networking.Match): a plain record; there is no matchmaker here. Not the engine.
namespace UnityEngine.Networking.Match
{
    public class MatchInfo
    {
    }
}
