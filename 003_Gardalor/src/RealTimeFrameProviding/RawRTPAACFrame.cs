using System;

namespace Gardalor.RealTimeFrameProviding
{
    public class RawRTPAACFrame : RawSoundFrame
    {
        /// <summary>
        /// Configuration Data
        /// Format: 
        ///     audioObject       5 bits   
        ///     frequency-index    4 bits   
        ///     channel-config    4 bits
        ///     ga-specific-config   
        /// </summary>
        public int Config;
        /// <summary>
        /// indexDelta (indexLength - indexDeltaLength) bits    
        /// Either an index (which refers to the first frame in the previous packet) or a more
        /// general frame number which encodes information about the fact that it is guaranteed 
        /// that a certain frame will be repeated as it appeared previously.
        /// </summary>
        public int IndexDeltaLength;
        /// <summary>
        /// indexDelta     (IndexDeltaLength &amp; 7) bits     (IndexDeltaLength &amp; +7) / 8 bytes    
        /// index   (indexLength - IndexDeltaLength) bits   (indexLength - IndexDeltaLength &amp; +7) / 8 bytes
        /// Index or Delta. 
        /// Either an index (which refers to the first frame in the previous packet) or a more
        /// general frame number which encodes information about the fact that it is guaranteed 
        /// that a certain frame will be repeated as it appeared previously.
        /// </summary>
        public int IndexLength;
        /// <summary>
        /// size sizeLength     (SizeLength &amp; 7) bits  (SizeLength &amp; +7) / 8 bytes
        /// Size of AU coded frame expressed in bits. Corresponds to the au_size decoder parameter of 
        /// subclause 4.2.2.
        /// </summary>
        public int SizeLength;

        /// <summary>
        /// There is no parameterless constructor, so every instance needs data and all header
        /// lengths. The sample rate, channels and bits per sample are not set here and read zero;
        /// Config carries the audio format in packed form.
        /// </summary>
        public RawRTPAACFrame(IReferencedBytes refBytes, int config, int indexDeltaLength, int indexLength, int sizeLength, int bitrate)
        {
            this.Data = refBytes.CreateReusableArray();
            this.Config = config;
            this.IndexDeltaLength = indexDeltaLength;
            this.IndexLength = indexLength;
            this.SizeLength = sizeLength;
            // Of the base format fields, only the bitrate is assigned.
            this.bitrate = bitrate;
        }

        public RawRTPAACFrame(byte[] data, int config, int indexDeltaLength, int indexLength, int sizeLength, int bitrate)
        {
            // Takes a plain byte array and follows the same rules as the constructor above.
            this.Data = data.AsReusableArray();
            this.Config = config;
            this.IndexDeltaLength = indexDeltaLength;
            this.IndexLength = indexLength;
            this.SizeLength = sizeLength;
            this.bitrate = bitrate;
        }
    }
}
