/*
 * Describes G726 output by adding a bitrate and a bit order to the shared sample rate and portion
 * size fields. Both constructors set these once, and they are then exposed read-only.
 */
using Gardalor.RealTimeFrameProviding;

namespace Gardalor.OutputSound
{
    public class G726OutputSoundCodec : OutputSoundCodec
    {
        private readonly int _bitrate;
        private readonly GBitOrder _bitOrder;
        /// <summary>
        /// Битрейт кодека.
        /// </summary>
        public int Bitrate { get { return _bitrate; } }
        /// <summary>
        /// Порядок в котором идут биты.
        /// </summary>
        public GBitOrder BitOrder { get { return _bitOrder; } }


        public G726OutputSoundCodec(int bitrate, GBitOrder bitOrder)
        {
            _bitrate = bitrate;
            _bitOrder = bitOrder;
            // The short form fixes 8000 samples per second and leaves the desired portion size at
            // 0.
            _samplesRate = 8000;
        }

        public G726OutputSoundCodec(int bitrate, GBitOrder bitOrder, int samplesRate, int desiredCompressedPortionSize = 0)
        {
            _bitrate = bitrate;
            _bitOrder = bitOrder;
            _samplesRate = samplesRate;
            _desiredCompressedPortionSize = desiredCompressedPortionSize;
        }
    }
}
