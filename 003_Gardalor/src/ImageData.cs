/*
 * Image buffer with a timestamp, size, stride and bits per pixel; ImageData fixes the pixels as
 * bytes.
 */
using System;
using System.Drawing;

namespace Gardalor
{
    public class ImageDataBase<T>
    {
        public DateTime Timestamp;
        public T[] Data;
        public Size Size;
        public int Stride;
        public int BitPerPixel;
    }

    public class ImageData : ImageDataBase<byte>
    {
    }    
}
