// Stand-in for the engine's UnityEngine.Video.VideoPlayer: the scripts only hold one; nothing plays.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour { }
}
