/*
 * Holds two event payloads: FrameReadyEventArgs wraps one video or sound frame, and
 * RawChannelInfoEventArgs pairs a channel id with that channel's text message. Both are filled in
 * the constructor and are read-only afterwards.
 */
using System;
using CydaTra.BrirarelManagerFiles;

namespace CydaTra
{
    public class FrameReadyEventArgs : EventArgs
    {
        public FrameReadyEventArgs(FrameInfo frame)
        {
            Frame = frame;
        }

        /// <summary>
        /// Видеокадр или звуковой кадр (SoundFrameInfo)
        /// </summary>
        public FrameInfo Frame { get; private set; }
    }

    public class RawChannelInfoEventArgs : EventArgs
    {
        public RawChannelInfoEventArgs(Guid channelId, string info)
        {
            ChannelId = channelId;
            Info = info;
        }

        public Guid ChannelId { get; private set; }

        /// <summary>
        /// Информационное сообщение канала (xml)
        /// </summary>
        public string Info { get; private set; }
    }
}
