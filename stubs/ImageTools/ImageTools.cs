// Stand-in for ImageTools (ImageTools.dll and ImageTools.IO.Jpeg.dll), which no registry serves for
// Silverlight; compiled into CameraView. Only what H264Displayer.TakeScreenshot calls. It does not
// encode JPEG (an encoder would outgrow its one caller): Encode throws NotSupportedException, which
// TakeScreenshot catches. TakeScreenshot gives the last JPEG frame received instead (for H.264, the one
// before H.264 started), so only a cell that never received a JPEG frame gives no screenshot.
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace ImageTools
{
    public class ExtendedImage
    {
    }

    public static class ImageExtensions
    {
        public static ExtendedImage ToImage(this WriteableBitmap bitmap)
        {
            return new ExtendedImage();
        }
    }
}

namespace ImageTools.IO.Jpeg
{
    public class JpegEncoder
    {
        public void Encode(ExtendedImage image, Stream stream)
        {
            throw new NotSupportedException("JPEG encoding is not part of the ImageTools stand-in");
        }
    }
}
