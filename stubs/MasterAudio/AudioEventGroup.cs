// Stand-in for Master Audio (Dark Tonic): AudioEventGroup, the name only.
namespace DarkTonic.MasterAudio
{
    public class AudioEventGroup
    {
    }
}
