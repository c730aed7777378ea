// Stand-in for Unity's Game Center platform (UnityEngine.SocialPlatforms.GameCenter): here it is the local platform.
namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform : Local
    {
    }
}
