/*
 * Routes one channel's video, sound and info data from the server to subscriber queues, and builds
 * the query parameters sent to request that data. Real-time subscribers live in a dictionary keyed
 * by caller id, and there is at most one archive subscriber. GetQueriedChannels merges their
 * wishes into DataQueryChannelParams entries. Incoming video enters through SetVideoFrame and
 * either goes straight to DistributeFrame or passes through a lazily created FrameBuffer whose
 * OnFrameBuffered event calls DistributeFrame. Many changes to subscribers replace the query
 * Guids, so the next GetQueriedChannels call carries fresh ids.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using CydaTra.ConfigObjects;
using CydaTra.BrirarelManagerFiles;
using CydaTra.Utils;

namespace CydaTra
{
    public class FrameChannel
    {
        /// <summary>
        /// Real-time subscribers keyed by caller id; the dictionary also serves as the lock object
        /// for most of the code that walks or changes it.
        /// </summary>
        private readonly Dictionary<Guid, FrameSubscriber> _realTimeSubscribers = new Dictionary<Guid, FrameSubscriber>();

        /// <summary>
        /// Both buffers are created on the first frame of their kind in AddFrameToBuffer and
        /// stopped and set to null on detach.
        /// </summary>
        private FrameBuffer _rtFrameBuffer;
        private FrameBuffer _archiveFrameBuffer;
        /// <summary>
        /// Passed to every FrameBuffer this channel creates; fixed at construction.
        /// </summary>
        private readonly int _bufferSize;

        private ArchiveFrameSubscriber _archiveSubscriber;
        /// <summary>
        /// Query ids are replaced with new Guids whenever the matching request changes; frames
        /// compare their QueryId against _advancedQueryId.
        /// </summary>
        private Guid _realTimeQueryId = Guid.NewGuid();
        private Guid _archiveQueryId = Guid.NewGuid();
        private readonly Guid _infoQueryId = Guid.NewGuid();
        private Guid _advancedQueryId = Guid.NewGuid();
        public Guid ChannelId { get; set; }
        /// <summary>
        /// Cleared by CheckResolution when an oversized picture arrives: the main flag first, the
        /// alternative flag on a later failure.
        /// </summary>
        private bool _mainStreamVideoSupported = true;
        private bool _altStreamVideoSupported = true;
        /// <summary>
        /// Set by GetQueriedChannels and cleared by SetVideoFrame once a suitable independent frame
        /// arrives from a query other than the advanced one.
        /// </summary>
        private bool _videoJustRequested;
        public ChannelDescription Description { get; private set; }
        public Guid RealTimeQueryId
        {
            get { return _realTimeQueryId; }
        }
        public Guid ArchiveQueryId
        {
            get { return _archiveQueryId; }
        }
        public Guid InfoQueryId
        {
            get { return _infoQueryId; }
        }


        public Guid AdvancedQueryId
        {
            get { return _advancedQueryId; }
        }
        public event EventHandler VideoNotSupported;
        protected virtual void OnVideoNotSupported()
        {
            if (VideoNotSupported != null)
            {
                VideoNotSupported(this, EventArgs.Empty);
            }
        }

        public FrameChannel(ChannelDescription description, int bufferSizeMs = 700)
        {
            IsBufferingOn = true;
            Description = description;

            // With PTZ on the size is 100 whatever is passed; otherwise the argument is used, 700
            // by default.
            _bufferSize = Description.IsPtzOn ? 100 : bufferSizeMs;
        }

        #region Methods related with subscribers
        public void AttachVideoQueue(Guid id, FrameQueue<FrameInfo> queue, FrameQueue<string> infoQueue = null, int width = 0, int height = 0, bool isFullScreen = false, int fps = 0)
        {
            var item = new FrameSubscriber
            {
                VideoFrameQueue = queue,
                InfoQueue = infoQueue,
                DesiredHeight = height,
                DesiredWidth = width,
                IsFullScreen = isFullScreen,
                Fps = fps
            };
            lock (_realTimeSubscribers)
            {
                // The real-time query id is renewed when the first subscriber joins or any
                // full-screen subscriber joins; otherwise the existing id is kept.
                if (isFullScreen || _realTimeSubscribers.Count < 1)
                {
                    _realTimeQueryId = Guid.NewGuid();
                }
                // Dictionary.Add throws ArgumentException if the id is already attached.
                _realTimeSubscribers.Add(id, item);
            }
        }

        public void AttachVideoArchiveQueue(Guid id, FrameQueue<FrameInfo> queue, DateTime startTime, double speed = 1, bool isForward = true, bool oneFrameOnly = false, int width = 0, int height = 0, bool isFullScreen = false, int fps = 0)
        {
            // Replaces any previous archive subscriber, so only one archive request exists at a
            // time.
            _archiveSubscriber = new ArchiveFrameSubscriber
            {
                VideoFrameQueue = queue,
                DesiredHeight = height,
                DesiredWidth = width,
                IsFullScreen = isFullScreen,
                Fps = fps,
                IsForward = isForward,
                Speed = speed,
                StartTime = startTime,
                OneFrameOnly = oneFrameOnly
            };
            // Drops frames still buffered for the previous archive request.
            if (_archiveFrameBuffer != null)
            {
                _archiveFrameBuffer.Clear();
            }
        }

        public void AttachSoundQueue(Guid id, FrameQueue<SoundFrameInfo> queue)
        {
            // An id that is not a real-time subscriber is taken to mean the archive subscriber, if
            // there is one.
            if (_realTimeSubscribers.ContainsKey(id))
            {
                var subscriber = _realTimeSubscribers[id];
                subscriber.SoundFrameQueue = queue;
            }
            else if(_archiveSubscriber != null)
            {
                _archiveSubscriber.SoundFrameQueue = queue;
            }
        }

        public void UpdateVideoResolution(Guid id, int width = 0, int height = 0)
        {
            FrameSubscriber subscriber;
            if (_realTimeSubscribers.TryGetValue(id,out subscriber))
            {
                subscriber.DesiredHeight = height;
                subscriber.DesiredWidth = width;
                // Fresh id so the next query is sent with the new size.
                _realTimeQueryId = Guid.NewGuid();
            }
        }

        public void FullDetachFromQueue(Guid id)
        {
            lock (_realTimeSubscribers)
            {
                // Any id not found among real-time subscribers detaches the archive subscriber and
                // stops its buffer.
                if (_realTimeSubscribers.ContainsKey(id))
                {
                    if (_realTimeSubscribers[id].IsFullScreen)
                    {
                        _realTimeQueryId = Guid.NewGuid();
                    }

                    _realTimeSubscribers.Remove(id);

                    // When the last real-time subscriber leaves, the buffer is stopped and
                    // dropped; the next real-time frame builds a new one.
                    if (_realTimeSubscribers.Count == 0 && _rtFrameBuffer != null)
                    {
                        _rtFrameBuffer.Stop();
                        _rtFrameBuffer = null;
                    }
                }
                else
                {
                    _archiveSubscriber = null;
                    
                    if (_archiveFrameBuffer != null)
                    {
                        _archiveFrameBuffer.Stop();
                        _archiveFrameBuffer = null;
                    }
                }
               
            }
        }
        public void DetachSoundQueue(Guid id)
        {
            FrameSubscriber subscriber;
            if (_realTimeSubscribers.TryGetValue(id, out subscriber))
            {
                subscriber.SoundFrameQueue = null;
            }
        }
        #endregion

        #region Methods related with frames received from server

        public void SetVideoFrame(FrameInfo videoFrame)
        {
            // After a new request, frames are dropped until an independent frame arrives, so
            // subscribers do not start on a frame that depends on missing data.
            if(_videoJustRequested && !videoFrame.IsIndependentFrame())
            {
                return;
            }

            // An i-frame larger than 1920x1080 renews both query ids, raises VideoNotSupported and
            // is dropped; CheckResolution has already cleared one stream flag, which changes the
            // next query.
            if (_videoJustRequested && videoFrame.ContentType.ToLower().Contains("i-frame") && !CheckResolution(videoFrame))
            {
                _realTimeQueryId = Guid.NewGuid();
                _archiveQueryId = Guid.NewGuid();
                OnVideoNotSupported();
                return;
            }

            // Frames from the advanced single-frame query do not end the waiting state; only an
            // accepted frame from another query does.
            if (_videoJustRequested && videoFrame.QueryId != _advancedQueryId)
            {
                _videoJustRequested = false;
            }

            if (IsBufferingOn)
            {
                AddFrameToBuffer(videoFrame);
            }
            else
            {
                DistributeFrame(videoFrame);
            }

        }

        /// <summary>
        /// Reads width and height from the H.264 data. Example: 2560x1440 gives 3,686,400, above
        /// 1920*1080 = 2,073,600, so it returns false; 1920x1080 itself passes.
        /// </summary>
        private bool CheckResolution(FrameInfo frame)
        {
            var properties = H264SpsHelper.Read(frame.Frame);
            
            if (properties.Width * properties.Height > 1920 * 1080)
            {
                if (_mainStreamVideoSupported)
                {
                    _mainStreamVideoSupported = false;
                }
                else if (_altStreamVideoSupported)
                {
                    _altStreamVideoSupported = false;
                }
                return false;
            }
            return true;
        }

        private void AddFrameToBuffer(FrameInfo videoFrame)
        {
            // The archive buffer is started only when it is created, while the real-time buffer is
            // started on each frame that arrives while subscribers exist.
            if (videoFrame.IsArchive)
            {
                if (_archiveFrameBuffer == null)
                {
                    _archiveFrameBuffer = new FrameBuffer(_bufferSize);
                    _archiveFrameBuffer.OnFrameBuffered += DistributeFrame;
                    if (IsBufferingOn)
                    {
                        _archiveFrameBuffer.Start(Description.Name);
                    }
                }
                _archiveFrameBuffer.Add(videoFrame);
            }
            else
            {
                if (_rtFrameBuffer == null)
                {
                    _rtFrameBuffer = new FrameBuffer(_bufferSize);
                    _rtFrameBuffer.OnFrameBuffered += DistributeFrame;
                }

                if (_realTimeSubscribers.Count > 0 && IsBufferingOn)
                {
                    _rtFrameBuffer.Start(Description.Name);
                }
                _rtFrameBuffer.Add(videoFrame);
            }
        }

        public bool IsBufferingOn { get; set; }


        /// <summary>
        /// Called directly when buffering is off, or by a buffer's OnFrameBuffered event.
        /// </summary>
        private void DistributeFrame(FrameInfo videoFrame)
        {
            if (!videoFrame.IsArchive)
            {
                lock (_realTimeSubscribers)
                {
                    // Every real-time subscriber gets the same FrameInfo object.
                    foreach (var subs in _realTimeSubscribers)
                    {
                        subs.Value.VideoFrameQueue.Enqueue(videoFrame);
                    }
                }
            }
            else if (_archiveSubscriber != null)
            {
                _archiveSubscriber.VideoFrameQueue.Enqueue(videoFrame);
                // A frame from the advanced query moves the archive start time to that frame's
                // timestamp, so the next archive query starts from it.
                if (videoFrame.QueryId == _advancedQueryId)
                {
                    _archiveSubscriber.StartTime = videoFrame.TimeStamp;
                }
            }
        }

        /// <summary>
        /// Sound follows the same real-time or archive split as video but is never buffered;
        /// subscribers without a sound queue are skipped.
        /// </summary>
        public void SetSoundFrame(SoundFrameInfo soundFrame)
        {
            if (!soundFrame.IsArchive)
            {
                lock (_realTimeSubscribers)
                {
                    foreach (var subs in _realTimeSubscribers)
                    {
                        if (subs.Value.SoundFrameQueue != null)
                        {
                            subs.Value.SoundFrameQueue.Enqueue(soundFrame);
                        }
                    }
                }
            }
            else if (_archiveSubscriber != null && _archiveSubscriber.SoundFrameQueue != null)
            {
                _archiveSubscriber.SoundFrameQueue.Enqueue(soundFrame);
            }
        }

        /// <summary>
        /// Info messages go only to real-time subscribers that supplied an info queue.
        /// </summary>
        public void SetInfoMessage(string xmlInfo)
        {
            lock (_realTimeSubscribers)
            {
                foreach (var subs in _realTimeSubscribers)
                {
                    if (subs.Value.InfoQueue != null)
                    {
                        subs.Value.InfoQueue.Enqueue(xmlInfo);
                    }
                }
            }
        }
        #endregion

        public List<DataQueryChannelParams> GetQueriedChannels()
        {
            // Makes SetVideoFrame wait for an independent frame from the requests built here.
            _videoJustRequested = true;
            var queriedChannels = new List<DataQueryChannelParams>();
            
            lock (_realTimeSubscribers)
            {
                FillRtQueryChannels(queriedChannels);
            }
            
            if (_realTimeSubscribers.Count > 0)
            {
                // The info-channel entry is added only while real-time subscribers exist, and it
                // always uses the fixed info id.
                queriedChannels.Add(new DataQueryChannelParams { ChannelId = ChannelId, QueryId = InfoQueryId, isinfochannel = "true" });
            }

            FillArchiveQueryChannels(queriedChannels);

            return queriedChannels;
        }

        private void FillRtQueryChannels(List<DataQueryChannelParams> queriedChannels)
        {
            if (_realTimeSubscribers.Count == 0)
            {
                return;
            }
            // All real-time subscribers share one request. Example: subscribers wanting 640x480
            // and 1280x720 give resolutionx 1280 and resolutiony 720; fullscreen is "on" if any
            // subscriber is full screen.
            var guid = _realTimeQueryId;
            var param = new DataQueryChannelParams
            {
                ChannelId = ChannelId,
                QueryId = guid,
                IsArchive = false,
                rawh264 = (Description.RequestH264() && (_mainStreamVideoSupported || _altStreamVideoSupported)).ToString().ToLower()
            };
            int maxRequestedWidth = 0, maxRequestedHeight = 0;
            bool fullScreenRequested = false;
            foreach (var subscriber in _realTimeSubscribers)
            {
                var sub = subscriber.Value;

                if (sub.IsFullScreen)
                {
                    param.fullscreen = "on";
                    fullScreenRequested = true;
                }

                if (sub.DesiredHeight > maxRequestedHeight)
                {
                    maxRequestedHeight = sub.DesiredHeight;
                }

                if (sub.DesiredWidth > maxRequestedWidth)
                {
                    maxRequestedWidth = sub.DesiredWidth;
                }

                // Overwritten on each pass, so the fps of the last subscriber enumerated is the
                // one sent.
                param.fps = sub.Fps.ToString(CultureInfo.InvariantCulture);

                if (sub.SoundFrameQueue != null)
                {
                    param.sound = "on";
                    param.soundformat = "g711u";
                    // Each subscriber with a sound queue renews the real-time id, and the request
                    // takes the newest one.
                    _realTimeQueryId = Guid.NewGuid();
                    param.QueryId = _realTimeQueryId;
                }

            }
            param.resolutionx = maxRequestedWidth.ToString(CultureInfo.InvariantCulture);
            param.resolutiony = maxRequestedHeight.ToString(CultureInfo.InvariantCulture);

            // DisableH264 forces the alternative stream. The main stream needs H.264 requested,
            // the main stream still supported, an H.264 main format and a full-screen subscriber.
            // Otherwise the alternative stream is used if its format is nonzero, and if not,
            // streamtype is left unset.
            if (Description.DisableH264)
            {
                param.streamtype = "alternative";
            }
            else if (Description.RequestH264() && _mainStreamVideoSupported && Description.MainStreamFormat == VideoStreamFormats.H264 && fullScreenRequested != false)
            {
                param.streamtype = "main";
            }
            else if (Description.AlternativeStreamFormat != 0)
            {
                param.streamtype = "alternative";
            }

            queriedChannels.Add(param);

            // With H.264 requested, a single-frame advanced request is added alongside the
            // real-time one.
            if (Description.RequestH264())
            {
                AddAdvancedFrameRequest(queriedChannels);
            }
        }

        /// <summary>
        /// Builds a one-frame, non-raw request at 4 fps. A null startTime makes it a real-time
        /// request with an empty starttime; a value makes it an archive request. Each call renews
        /// _advancedQueryId, so only the latest advanced request matches the checks in
        /// SetVideoFrame and DistributeFrame.
        /// </summary>
        private void AddAdvancedFrameRequest(List<DataQueryChannelParams> queriedChannels, DateTime? startTime = null, int width = 0, int height = 0)
        {
            _advancedQueryId = Guid.NewGuid();

            var param = new DataQueryChannelParams
            {
                ChannelId = ChannelId,
                IsArchive = startTime != null,
                isforward = "true",
                fps = "4",
                QueryId = _advancedQueryId,
                starttime = startTime != null ? startTime.Value.ToString(WebSlUtils.TimestampFormat, CultureInfo.InvariantCulture) : "",
                speed = "1",
                oneframeonly = "true",
                fullscreen = "off",
                rawh264 = "false",
                resolutionx = width.ToString(CultureInfo.InvariantCulture),
                resolutiony = height.ToString(CultureInfo.InvariantCulture)
            };

            queriedChannels.Add(param);
        }

        private void FillArchiveQueryChannels(List<DataQueryChannelParams> queriedChannels)
        {
            if (_archiveSubscriber == null)
            {
                return;
            }
            // The archive id is renewed on every query, not only when the archive subscriber
            // changes.
            _archiveQueryId = Guid.NewGuid();
            var param = new DataQueryChannelParams
            {
                ChannelId = ChannelId,
                QueryId = _archiveQueryId,
                isforward = _archiveSubscriber.IsForward.ToString(CultureInfo.InvariantCulture).ToLower(),
                IsArchive = true,
                starttime = _archiveSubscriber.StartTime.ToString(WebSlUtils.TimestampFormat, CultureInfo.InvariantCulture),
                speed = _archiveSubscriber.Speed.ToString(CultureInfo.InvariantCulture),
                oneframeonly = _archiveSubscriber.OneFrameOnly ? "true" : String.Empty,
                fullscreen = "on",
                rawh264 = Description.RequestH264().ToString().ToLower(),
                resolutionx = _archiveSubscriber.DesiredWidth.ToString(CultureInfo.InvariantCulture),
                resolutiony = _archiveSubscriber.DesiredHeight.ToString(CultureInfo.InvariantCulture),
                fps = _archiveSubscriber.Fps.ToString(CultureInfo.InvariantCulture)
            };

            // With sound the archive id is renewed again, and the request carries that newer id.
            if (_archiveSubscriber.SoundFrameQueue != null)
            {
                param.sound = "on";
                param.soundformat = "g711u";
                _archiveQueryId = Guid.NewGuid();
                param.QueryId = _archiveQueryId;
            }

            // With H.264 and one-frame-only, the normal archive entry is left out and the advanced
            // request below supplies the single frame.
            if (!Description.RequestH264() || !_archiveSubscriber.OneFrameOnly)
            {
                queriedChannels.Add(param);
            }

            if (Description.RequestH264())
            {
                AddAdvancedFrameRequest(queriedChannels, _archiveSubscriber.StartTime, _archiveSubscriber.DesiredWidth, _archiveSubscriber.DesiredHeight);
            }
        }


        /// <summary>
        /// Renews only the real-time id, so the next query gets a new real-time QueryId.
        /// </summary>
        public void ChangeId()
        {
            _realTimeQueryId = Guid.NewGuid();
        }

        /// <summary>
        /// Renews both ids so the next query carries the new fps for real-time and archive
        /// subscribers.
        /// </summary>
        public void UpdateFps(int fps)
        {
            _realTimeQueryId = Guid.NewGuid();
            _archiveQueryId = Guid.NewGuid();
            foreach (var subscriber in _realTimeSubscribers)
            {
                subscriber.Value.Fps = fps;
            }
            if (_archiveSubscriber != null)
            {
                _archiveSubscriber.Fps = fps;
            }
        }

        public bool IsActive()
        {
            return _realTimeSubscribers.Count > 0 || _archiveSubscriber != null;
        }

        /// <summary>
        /// Any id that is not a real-time subscriber gets the archive buffer, which may be null.
        /// </summary>
        public FrameBuffer GetBuffer(Guid id)
        {
            if (_realTimeSubscribers.ContainsKey(id))
            {
                return _rtFrameBuffer;
            }

            return _archiveFrameBuffer;
        }

        /// <summary>
        /// Per-subscriber wishes that FillRtQueryChannels and FillArchiveQueryChannels turn into
        /// query parameters.
        /// </summary>
        private class FrameSubscriber
        {
            public FrameQueue<FrameInfo> VideoFrameQueue { get;  set; }
            public FrameQueue<SoundFrameInfo> SoundFrameQueue { get; set; }
            public FrameQueue<String> InfoQueue;
            public int DesiredWidth;
            public int DesiredHeight;
            public bool IsFullScreen;
            public int Fps;
            public bool OneFrameOnly;
        }

        private class ArchiveFrameSubscriber : FrameSubscriber
        {
            /// <summary>
            /// Defaults to one minute before the subscriber object is created, in UTC.
            /// </summary>
            public DateTime StartTime = DateTime.UtcNow.AddMinutes(-1);
            public double Speed = 1;
            public bool IsForward = true;
        }
    }
}
