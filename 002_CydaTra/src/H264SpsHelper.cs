/*
 * Extracts picture width and height from an H.264 byte stream. Read finds the first SPS after a 00
 * 00 01 start code, and Unescape copies its payload up to the next start code with the
 * emulation-prevention bytes removed. Parse then walks the fields through ReadBits, ReadUe and
 * ReadSe, which share the _bitPos cursor; fields before the size are read only to advance it. A
 * missing SPS or a payload that runs out throws ArgumentException.
 */
using System;
using System.Collections.Generic;

namespace CydaTra
{
    /// <summary>
    /// Чтение размеров кадра из SPS (NAL тип 7) потока H.264 в формате Annex B
    /// </summary>
    public class H264SpsHelper
    {
        private const int SpsNalType = 7;

        private readonly byte[] _rbsp;
        private int _bitPos;

        public int Width { get; private set; }

        public int Height { get; private set; }

        private H264SpsHelper(byte[] rbsp)
        {
            _rbsp = rbsp;
        }

        public static H264SpsHelper Read(byte[] data)
        {
            int start = FindSps(data);
            if (start < 0)
            {
                throw new ArgumentException("SPS not found");
            }
            // start points at the NAL header byte, so start + 1 makes the payload begin at
            // profile_idc.
            var sps = new H264SpsHelper(Unescape(data, start + 1));
            sps.Parse();
            return sps;
        }

        private static int FindSps(byte[] data)
        {
            // A four-byte start code 00 00 00 01 is matched one byte later, at its last three
            // bytes.
            for (int i = 0; i + 3 < data.Length; i++)
            {
                if (data[i] == 0 && data[i + 1] == 0 && data[i + 2] == 1 && (data[i + 3] & 0x1F) == SpsNalType)
                {
                    return i + 3;
                }
            }
            return -1;
        }

        // полезные данные NAL до следующего стартового кода, без байтов 0x03 защиты от эмуляции
        private static byte[] Unescape(byte[] data, int offset)
        {
            var result = new List<byte>(data.Length - offset);
            int zeros = 0;
            for (int i = offset; i < data.Length; i++)
            {
                byte b = data[i];
                if (zeros >= 2 && b == 1)
                {
                    break;
                }
                if (zeros >= 2 && b == 3)
                {
                    // Resetting the counter means 00 00 03 00 00 03 drops both 03 bytes but keeps
                    // all four zeros.
                    zeros = 0;
                    continue;
                }
                result.Add(b);
                zeros = b == 0 ? zeros + 1 : 0;
            }
            return result.ToArray();
        }

        private void Parse()
        {
            int profileIdc = ReadBits(8);
            ReadBits(16); // constraint flags, level_idc
            ReadUe(); // seq_parameter_set_id
            int chromaFormatIdc = 1;
            bool separateColourPlane = false;
            // Only the profiles listed here carry chroma format, bit depth and scaling matrices;
            // for the rest chroma_format_idc stays at 1 (4:2:0).
            if (profileIdc == 100 || profileIdc == 110 || profileIdc == 122 || profileIdc == 244 || profileIdc == 44 ||
                profileIdc == 83 || profileIdc == 86 || profileIdc == 118 || profileIdc == 128 || profileIdc == 138 ||
                profileIdc == 139 || profileIdc == 134 || profileIdc == 135)
            {
                chromaFormatIdc = ReadUe();
                if (chromaFormatIdc == 3)
                {
                    separateColourPlane = ReadBits(1) == 1;
                }
                ReadUe(); // bit_depth_luma_minus8
                ReadUe(); // bit_depth_chroma_minus8
                ReadBits(1); // qpprime_y_zero_transform_bypass_flag
                if (ReadBits(1) == 1)
                {
                    // There are six 4×4 lists of 16 entries followed by two 8×8 lists of 64, or by
                    // six 8×8 lists when chroma_format_idc is 3.
                    int lists = chromaFormatIdc != 3 ? 8 : 12;
                    for (int i = 0; i < lists; i++)
                    {
                        if (ReadBits(1) == 1)
                        {
                            SkipScalingList(i < 6 ? 16 : 64);
                        }
                    }
                }
            }
            ReadUe(); // log2_max_frame_num_minus4
            int picOrderCntType = ReadUe();
            // Order-count type 0 has one field to skip, type 1 has a variable list sized by
            // num_ref_frames_in_pic_order_cnt_cycle, and type 2 has none.
            if (picOrderCntType == 0)
            {
                ReadUe();
            }
            else if (picOrderCntType == 1)
            {
                ReadBits(1);
                ReadSe();
                ReadSe();
                int cycle = ReadUe();
                for (int i = 0; i < cycle; i++)
                {
                    ReadSe();
                }
            }
            ReadUe(); // max_num_ref_frames
            ReadBits(1); // gaps_in_frame_num_value_allowed_flag
            // Sizes are coded minus one in 16-pixel macroblocks, and height is counted in map
            // units, which are fields when frame_mbs_only_flag is 0.
            int widthInMbs = ReadUe() + 1;
            int heightInMapUnits = ReadUe() + 1;
            int frameMbsOnly = ReadBits(1);
            if (frameMbsOnly == 0)
            {
                ReadBits(1); // mb_adaptive_frame_field_flag
            }
            ReadBits(1); // direct_8x8_inference_flag
            int cropLeft = 0, cropRight = 0, cropTop = 0, cropBottom = 0;
            if (ReadBits(1) == 1)
            {
                cropLeft = ReadUe();
                cropRight = ReadUe();
                cropTop = ReadUe();
                cropBottom = ReadUe();
            }
            int chromaArrayType = separateColourPlane ? 0 : chromaFormatIdc;
            // Crop offsets count in chroma samples: with 4:2:0 one step is 2 pixels across and 2
            // rows down, doubled again vertically for field coding.
            int cropUnitX = chromaArrayType == 0 ? 1 : (chromaArrayType == 3 ? 1 : 2);
            int cropUnitY = (chromaArrayType == 0 ? 1 : (chromaArrayType == 1 ? 2 : 1)) * (2 - frameMbsOnly);
            // For 1920×1080 progressive 4:2:0: 120 × 16 = 1920 wide, and 68 × 16 = 1088 high minus
            // 2 × 4 bottom crop gives 1080.
            Width = widthInMbs * 16 - cropUnitX * (cropLeft + cropRight);
            Height = (2 - frameMbsOnly) * heightInMapUnits * 16 - cropUnitY * (cropTop + cropBottom);
        }

        private void SkipScalingList(int size)
        {
            int lastScale = 8, nextScale = 8;
            for (int j = 0; j < size; j++)
            {
                if (nextScale != 0)
                {
                    // The delta is added modulo 256; a result of 0 stops reading deltas, and the
                    // rest of the list repeats lastScale.
                    nextScale = (lastScale + ReadSe() + 256) % 256;
                }
                lastScale = nextScale == 0 ? lastScale : nextScale;
            }
        }

        private int ReadBits(int count)
        {
            int value = 0;
            for (int i = 0; i < count; i++)
            {
                int bytePos = _bitPos >> 3;
                if (bytePos >= _rbsp.Length)
                {
                    throw new ArgumentException("SPS is truncated");
                }
                // Bits are taken most significant first within each byte.
                value = (value << 1) | ((_rbsp[bytePos] >> (7 - (_bitPos & 7))) & 1);
                _bitPos++;
            }
            return value;
        }

        // экспоненциальный код Голомба без знака
        private int ReadUe()
        {
            int leadingZeros = 0;
            while (ReadBits(1) == 0)
            {
                leadingZeros++;
                if (leadingZeros > 31)
                {
                    throw new ArgumentException("Bad exp-Golomb code in SPS");
                }
            }
            // n leading zeros, then a 1, then n info bits give 2^n − 1 + info; for 00101, n = 2
            // and info is 01, so the value is 4.
            return (1 << leadingZeros) - 1 + ReadBits(leadingZeros);
        }

        private int ReadSe()
        {
            int code = ReadUe();
            // Odd codes map to positive values and even codes to negative ones: 1 → 1, 2 → −1, 3 →
            // 2, 4 → −2.
            return (code & 1) == 1 ? (code + 1) / 2 : -(code / 2);
        }
    }
}
