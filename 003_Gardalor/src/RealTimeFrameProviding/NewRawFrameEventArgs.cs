/*
 * Carries one raw frame, together with the type of stream it came from, to event handlers. Both
 * values are set by the constructor and stay writable through the properties.
 */
using System;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Аргументы события появление нового кадра
    /// </summary>
    public class NewRawFrameEventArgs : EventArgs
    {
        ChannelStreamTypes streamType;
        RawFrame frame;

        public ChannelStreamTypes StreamType
        {
            get { return streamType; }
            set { streamType = value; }
        }

        public RawFrame Frame
        {
            get { return frame; }
            set { frame = value; }
        }

        public NewRawFrameEventArgs(ChannelStreamTypes streamType, RawFrame frame)
        {
            this.streamType = streamType;
            this.frame = frame;
        }
    }
}
