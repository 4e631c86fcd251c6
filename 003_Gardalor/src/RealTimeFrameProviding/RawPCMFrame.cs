/*
 * Wraps uncompressed PCM audio as a sound frame whose rate, sample size and channel count all come
 * from the caller. The two constructors differ only in where the bytes come from. Unlike the G711u
 * frames, they set no bitrate.
 */
using System;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Фрейм аудио c данными в формате PCM
    /// </summary>
    [Serializable]
    public class RawPCMFrame : RawSoundFrame
    {
        public RawPCMFrame()
        {
        }

        public RawPCMFrame(IReferencedBytes refBytes, int samplesrate, int bitspersample, int channels)
        {
            Data = refBytes.CreateReusableArray();
            samplesRate = samplesrate;
            bitsPerSample = bitspersample;
            this.channels = channels;
        }

        public RawPCMFrame(byte[] data, int samplesrate, int bitspersample, int channels)
        {
            Data = data.AsReusableArray();
            samplesRate = samplesrate;
            bitsPerSample = bitspersample;
            this.channels = channels;
        }
    }
}
