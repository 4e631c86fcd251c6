/*
 * Computes an MD5 digest in managed code. Setting ValueAsByte runs Compute over the whole array
 * and keeps the 16 result bytes, and FingerPrint turns them into 32 lowercase hex characters.
 * ValueAsByte must be set before FingerPrint is read, since _digest is null until then. Each new
 * assignment replaces the previous digest.
 */
using System;
using System.Text;

namespace CameraView
{
    /// <summary>
    /// MD5 (RFC 1321): в Silverlight своего MD5 нет
    /// </summary>
    public class McMD5
    {
        /// <summary>
        /// Left-rotate amounts for the 64 steps: each of the four rounds repeats its own four
        /// amounts four times, as MD5 defines them.
        /// </summary>
        private static readonly int[] Shifts =
        {
            7, 12, 17, 22, 7, 12, 17, 22, 7, 12, 17, 22, 7, 12, 17, 22,
            5, 9, 14, 20, 5, 9, 14, 20, 5, 9, 14, 20, 5, 9, 14, 20,
            4, 11, 16, 23, 4, 11, 16, 23, 4, 11, 16, 23, 4, 11, 16, 23,
            6, 10, 15, 21, 6, 10, 15, 21, 6, 10, 15, 21, 6, 10, 15, 21
        };

        private static readonly uint[] Constants = new uint[64];

        private byte[] _digest;

        static McMD5()
        {
            for (int i = 0; i < 64; i++)
            {
                // K[i] = floor(|sin(i + 1)| × 2^32), computed once when the type is first used.
                Constants[i] = (uint)(long)Math.Floor(Math.Abs(Math.Sin(i + 1)) * 4294967296.0);
            }
        }

        /// <summary>
        /// Данные, от которых считается хеш
        /// </summary>
        public byte[] ValueAsByte
        {
            set { _digest = Compute(value); }
        }

        /// <summary>
        /// Хеш в шестнадцатеричном виде, строчными буквами
        /// </summary>
        public string FingerPrint
        {
            get
            {
                var hex = new StringBuilder(32);
                foreach (byte b in _digest)
                {
                    hex.Append(b.ToString("x2"));
                }
                return hex.ToString();
            }
        }

        private static byte[] Compute(byte[] data)
        {
            // дополнение: бит 1, нули до 56 байт по модулю 64, длина в битах (little-endian)
            int paddedLength = (data.Length + 8) / 64 * 64 + 64;
            // The length formula always leaves room for the 0x80 byte and the 8-byte length: 55
            // bytes give 64, 56 bytes give 128, and an empty array gives 64.
            var message = new byte[paddedLength];
            Buffer.BlockCopy(data, 0, message, 0, data.Length);
            message[data.Length] = 0x80;
            ulong bitLength = (ulong)data.Length * 8;
            for (int i = 0; i < 8; i++)
            {
                message[paddedLength - 8 + i] = (byte)(bitLength >> (8 * i));
            }

            // These are the standard MD5 starting state words; each 64-byte block is mixed into
            // the copies a to d, and the result is then added back.
            uint a0 = 0x67452301, b0 = 0xefcdab89, c0 = 0x98badcfe, d0 = 0x10325476;
            var words = new uint[16];
            for (int block = 0; block < paddedLength; block += 64)
            {
                for (int i = 0; i < 16; i++)
                {
                    words[i] = BitConverter.ToUInt32(message, block + i * 4);
                }
                uint a = a0, b = b0, c = c0, d = d0;
                for (int i = 0; i < 64; i++)
                {
                    uint f;
                    int g;
                    // Each 16-step round has its own mixing function and word order g: in order g
                    // = i, 5i + 1, 3i + 5 and 7i, taken mod 16.
                    if (i < 16)
                    {
                        f = (b & c) | (~b & d);
                        g = i;
                    }
                    else if (i < 32)
                    {
                        f = (d & b) | (~d & c);
                        g = (5 * i + 1) % 16;
                    }
                    else if (i < 48)
                    {
                        f = b ^ c ^ d;
                        g = (3 * i + 5) % 16;
                    }
                    else
                    {
                        f = c ^ (b | ~d);
                        g = (7 * i) % 16;
                    }
                    // The step adds the round function, K and the chosen word, rotates left by
                    // Shifts[i] and adds b, while the other three registers move one place.
                    uint rotated = a + f + Constants[i] + words[g];
                    a = d;
                    d = c;
                    c = b;
                    b += (rotated << Shifts[i]) | (rotated >> (32 - Shifts[i]));
                }
                a0 += a;
                b0 += b;
                c0 += c;
                d0 += d;
            }

            var digest = new byte[16];
            // Copies the four state words out as 16 bytes, a0 first.
            Buffer.BlockCopy(new[] { a0, b0, c0, d0 }, 0, digest, 0, 16);
            return digest;
        }
    }
}
