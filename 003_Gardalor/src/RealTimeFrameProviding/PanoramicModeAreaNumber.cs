/*
 * A panoramic mode with a settable area number that starts at 1 unless given; the base receives a
 * fixed name string.
 */
using System;

namespace Gardalor.RealTimeFrameProviding
{
    [Serializable]
    public class PanoramicModeAreaNumber : PanoramicMode
    {
        private int _areaNumber;
        public PanoramicModeAreaNumber(int areaNumber = 1) : base("Plugins.Cameras.PanoramicModeAreaNumber")
        {
            _areaNumber = areaNumber;
        }

        public int AreaNumber
        {
            get { return _areaNumber; }
            set { _areaNumber = value; }
        }
    }
}
