/*
 * Holds ONVIF stream settings as a serializable record: an encoder token, a resolution and two
 * Util.IntRange values. The setters store values as given, without checks, so any range bounds or
 * null token reach whoever reads the record.
 */
using System;

namespace Gardalor.RealTimeFrameProviding
{
    [Serializable]
    public class OnvifSubParameters
    {
        public string VideoEncoderToken
        {
            get { return _videoEncoderToken; }
            set { _videoEncoderToken = value; }
        }

        public OnvifVideoSourceResolution Resolution
        {
            get { return _resolution; }
            set { _resolution = value; }
        }

        public Util.IntRange GovRange
        {
            get { return _govRange; }
            set { _govRange = value; }
        }

        public Util.IntRange FrameRateRange
        {
            get { return _frameRateRange; }
            set { _frameRateRange = value; }
        }

        private string _videoEncoderToken;
        private OnvifVideoSourceResolution _resolution;
        private Util.IntRange _govRange;
        private Util.IntRange _frameRateRange;
    }
}
