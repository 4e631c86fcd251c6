/*
 * Names the audio codecs; Unknown is zero, so an unset value reads as Unknown.
 */
namespace CydaTra.BrirarelManagerFiles
{
    public enum AudioCodec
    {
        Unknown = 0,
        G711U,
        G711A,
        Pcm,
        Aac
    }
}
