/*
 * Video stream formats named by StreamFormat attributes in the channel configuration; zero is
 * NotSelected.
 */
namespace CydaTra.ConfigObjects
{
    public enum VideoStreamFormats
    {
        NotSelected = 0,

        MJPEG,

        MPEG4_Part2,

        H264
    }
}
