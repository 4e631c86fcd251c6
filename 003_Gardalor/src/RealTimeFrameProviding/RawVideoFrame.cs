/*
 * An abstract base for video frames that adds nothing to RawFrame.
 */
using System;

namespace Gardalor.RealTimeFrameProviding
{
    [Serializable]
    public abstract class RawVideoFrame : RawFrame
    { }
}
