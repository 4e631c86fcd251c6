using System;

namespace Gardalor
{
    /// <summary>
    ///  для массивов, которые переиспользуются сборщиком мусора, можно делать подобные методы-расширения
    /// </summary>
    public static class ReusableArrayExtensions
    {
        #region Преобразования массива байт в ReusableArray<byte> и обратно

        public static ReusableArray<byte> AsReusableArray(this byte[] bytes)
        {
            return new ReusableArray<byte>(bytes);
        }

        /// <summary>
        /// Возвращает копию данных без обертки
        /// </summary>
        public static byte[] GetBytesCopy(this ReusableArray<byte> reusableArray)
        {
            // Only the window of Length bytes starting at Offset is copied. The result is a plain
            // array starting at 0.
            var ret = new byte[reusableArray.Length];
            Buffer.BlockCopy(reusableArray.Data, reusableArray.Offset, ret, 0, ret.Length);
            return ret;
        }
        #endregion

        /// <summary>
        /// возвращает копию с новым capacity в качестве класса с общим буфером.
        /// </summary>
        /// <param name="reusableArray"></param>
        /// <param name="newCapacity"></param>
        /// <returns></returns>
        public static ReusableArray<byte> GetCopyOptimizedForBytes(this ReusableArray<byte> reusableArray, int newCapacity)
        {
            var buf = new byte[newCapacity];
            // The number of bytes copied is min(newCapacity, Length). With Length 100, a capacity
            // of 64 copies 64 bytes and drops the rest. A capacity of 256 copies 100 bytes and
            // leaves the tail zero.
            var minLen = newCapacity;
            if (minLen > reusableArray.Length)
                minLen = reusableArray.Length;
            Buffer.BlockCopy(reusableArray.Data, reusableArray.Offset, buf, 0, minLen);
            // The new wrapper starts at offset 0 over its own buffer, and its length is the number
            // of bytes copied, not the capacity.
            return new ReusableArray<byte>(buf, 0, minLen);
        }
    }
}
