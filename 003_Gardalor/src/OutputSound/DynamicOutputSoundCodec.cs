/*
 * Adds nothing to OutputSoundCodec, so every property stays zero.
 */
namespace Gardalor.OutputSound
{
    public class DynamicOutputSoundCodec : OutputSoundCodec
    {        
    }
}
