/*
 * Expands 8-bit µ-law codes to signed 16-bit PCM, either one code at a time or a whole buffer into
 * little-endian bytes.
 */
namespace CydaTra.Sound
{
    /// <summary>
    /// Декодер G.711 µ-law (ITU-T G.711) в 16-битный PCM
    /// </summary>
    public static class G711UDecoder
    {
        public static short Decode(byte code)
        {
            int value = ~code & 0xFF;
            int exponent = (value >> 4) & 0x07;
            int mantissa = value & 0x0F;
            // Codes are stored inverted: bit 7 is the sign, bits 4–6 are the exponent and bits 0–3
            // the mantissa, and the 132 bias is taken off after shifting. 0xFF gives 0, and 0x00
            // gives −32124.
            int magnitude = (((mantissa << 3) + 0x84) << exponent) - 0x84;
            return (short)((value & 0x80) != 0 ? -magnitude : magnitude);
        }

        /// <summary>
        /// Отсчёты PCM 16 бит little-endian
        /// </summary>
        public static byte[] DecodeToPcm(byte[] codes)
        {
            var pcm = new byte[codes.Length * 2];
            for (int i = 0; i < codes.Length; i++)
            {
                short sample = Decode(codes[i]);
                pcm[i * 2] = (byte)sample;
                pcm[i * 2 + 1] = (byte)(sample >> 8);
            }
            return pcm;
        }
    }
}
