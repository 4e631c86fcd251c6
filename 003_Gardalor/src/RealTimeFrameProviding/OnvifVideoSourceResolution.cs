/*
 * Serializable width and height of an ONVIF video source. ToString renders them as width x height;
 * for example, 1920 and 1080 give "1920x1080".
 */
using System;

namespace Gardalor.RealTimeFrameProviding
{
    [Serializable]
    public class OnvifVideoSourceResolution
    {
        public int Wdith { get; set; }
        public int Height { get; set; }

        public OnvifVideoSourceResolution(int width, int height)
        {
            Wdith = width;
            Height = height;
        }

        public override string ToString()
        {
            return String.Format("{0}x{1}", Wdith, Height);
        }
    }
}
