/*
 * Wraps G711u audio payloads as sound frames. Each constructor takes bytes from either a
 * referenced buffer or a plain array and fills the inherited format fields. RawG711UFrame fixes
 * one channel at 8000 samples per second. RawG711UFrameEx takes the rate and, optionally, the
 * channel count; its shorter overloads pass one channel.
 */
using System;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Фрейм аудио c данными в формате G711u с частотой 8000 Гц.
    /// </summary>
    [Serializable]
    public class RawG711UFrame : RawSoundFrame
    {
        public RawG711UFrame()
        {
        }

        public RawG711UFrame(IReferencedBytes refBytes)
        {
            Data = refBytes.CreateReusableArray();
            samplesRate = 8000;
            bitsPerSample = 16;
            channels = 1;
            // 8 bits × 1 channel × 8000 samples = 64000 bits per second.
            bitrate = 8 * 1 * 8000;
        }

        public RawG711UFrame(byte[] data)
        {
            Data = data.AsReusableArray();
            samplesRate = 8000;
            bitsPerSample = 16;
            channels = 1;
            bitrate = 8 * 1 * 8000;
        }

        /// <summary>
        /// Минимальный размер данных для данного формата
        /// </summary>
        public static int Granularity()
        {
            // 10 × 8 = 80 bytes; at the 64000 bit/s rate above, 80 bytes last 10 ms.
            return 10 * 8;
        }
    }

    /// <summary>
    /// Фрейм аудио c данными в формате G711u с заданной частотой.
    /// </summary>
    [Serializable]
    public class RawG711UFrameEx : RawSoundFrame
    {
        public RawG711UFrameEx()
        {
        }

        /// <summary>
        /// Single-channel shortcut to the three-argument constructor.
        /// </summary>
        public RawG711UFrameEx(IReferencedBytes refBytes, int samplesRate)
            : this(refBytes, samplesRate, 1)
        {
        }

        public RawG711UFrameEx(byte[] data, int samplesRate)
            : this(data, samplesRate, 1)
        {
        }

        public RawG711UFrameEx(byte[] data, int samplesRate, int channels)
        {
            Data = data.AsReusableArray();
            this.samplesRate = samplesRate;
            bitsPerSample = 16;
            this.channels = channels;
            // The bitrate keeps the 8000 constant, so it is 64000 whatever samplesRate and
            // channels are given.
            bitrate = 8 * 1 * 8000;
        }

        public RawG711UFrameEx(IReferencedBytes refBytes, int samplesRate, int channels)
        {
            Data = refBytes.CreateReusableArray();
            this.samplesRate = samplesRate;
            bitsPerSample = 16;
            this.channels = channels;
            bitrate = 8 * 1 * 8000;
        }

        /// <summary>
        /// Минимальный размер данных для данного формата
        /// </summary>
        public static int Granularity()
        {
            return 10 * 8;
        }
    }
}
