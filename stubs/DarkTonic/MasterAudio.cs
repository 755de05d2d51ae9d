// Stand-in for Master Audio (DarkTonic.MasterAudio): the scripts only import the namespace, so it holds one empty type.
namespace DarkTonic.MasterAudio
{
    public class MasterAudio
    {
    }
}
