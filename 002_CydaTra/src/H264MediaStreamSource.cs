/*
 * Feeds H.264 frames received from a server to a MediaElement as a live video stream. Opening
 * completes only after both OpenMediaAsync and SetResolution have run, in either order, and
 * TryCompleteOpen reports the stream once. SetFrame queues frames and cuts the queue back to its
 * last independent frame when it grows too long. A sample request made while the queue was empty
 * is answered by the next SetFrame. The time of each delivered frame is queued so callers can read
 * the shown frame times through DequeueTimeStamp, and shared state is guarded by _locker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using CydaTra.BrirarelManagerFiles;

namespace CydaTra
{
    /// <summary>
    /// Источник видео H.264 (Annex B, SPS и PPS в потоке) для MediaElement (только Silverlight).
    /// Открытие медиа завершается, когда известно разрешение (SetResolution); кадры отдаются по мере поступления
    /// </summary>
    public class H264MediaStreamSource : LiveMediaStreamSource
    {
        /// <summary>
        /// Queue limit before SetVideoStarted is called, and also the cap on _shownTimeStamps; once
        /// playback has started, the limit is StartedQueuedFrames.
        /// </summary>
        private const int MaxQueuedFrames = 100;
        private const int StartedQueuedFrames = 25;

        private readonly object _locker = new object();
        private readonly Queue<FrameInfo> _frames = new Queue<FrameInfo>();
        private readonly Queue<DateTime> _shownTimeStamps = new Queue<DateTime>();
        private readonly Dictionary<MediaSampleAttributeKeys, string> _emptyAttributes = new Dictionary<MediaSampleAttributeKeys, string>();
        private MediaStreamDescription _description;
        private int _width;
        private int _height;
        private bool _openRequested;
        private bool _opened;
        /// <summary>
        /// Set when the player asked for a sample while no frame was queued; the next SetFrame
        /// answers it.
        /// </summary>
        private bool _sampleRequested;
        private bool _videoStarted;
        private DateTime _openedAt;
        /// <summary>
        /// Last reported sample time, in ticks; it keeps sample times from going backwards.
        /// </summary>
        private long _lastSampleTime;

        public bool IsResolutionSet()
        {
            return _width > 0 && _height > 0;
        }

        public void SetResolution(int width, int height)
        {
            lock (_locker)
            {
                _width = width;
                _height = height;
            }
            TryCompleteOpen();
        }

        /// <summary>
        /// Воспроизведение началось: дальше очередь держится короткой, чтобы не копить задержку
        /// </summary>
        public void SetVideoStarted()
        {
            _videoStarted = true;
        }

        /// <summary>
        /// Время (UTC) очередного показанного кадра или null
        /// </summary>
        public DateTime? DequeueTimeStamp()
        {
            lock (_locker)
            {
                return _shownTimeStamps.Count > 0 ? _shownTimeStamps.Dequeue() : (DateTime?)null;
            }
        }

        public void SetFrame(FrameInfo frame)
        {
            bool deliver;
            lock (_locker)
            {
                _frames.Enqueue(frame);
                if (_frames.Count > (_videoStarted ? StartedQueuedFrames : MaxQueuedFrames))
                {
                    // отставание: остаётся последняя группа кадров, декодирование продолжится с независимого кадра
                    FrameInfo[] queued = _frames.ToArray();
                    // Example: with a limit of 25 and 26 frames queued, and the last independent
                    // frame at index 20, the 20 frames before it are dropped, leaving 6 that start
                    // with an independent frame. If only index 0 is independent, or none is,
                    // nothing is dropped.
                    int lastIndependent = queued.Length - 1;
                    while (lastIndependent > 0 && !queued[lastIndependent].IsIndependentFrame())
                    {
                        lastIndependent--;
                    }
                    for (int i = 0; i < lastIndependent; i++)
                    {
                        _frames.Dequeue();
                    }
                }
                // A parked request is served now only if the stream is opened; otherwise the flag
                // stays set for a later frame.
                deliver = _sampleRequested && _opened;
                _sampleRequested = _sampleRequested && !deliver;
            }
            if (deliver)
            {
                DeliverSample();
            }
        }

        protected override void OpenMediaAsync()
        {
            lock (_locker)
            {
                _openRequested = true;
            }
            TryCompleteOpen();
        }

        private void TryCompleteOpen()
        {
            lock (_locker)
            {
                // Proceeds only once, and only when both the open request and a positive width and
                // height exist.
                if (!_openRequested || _opened || !IsResolutionSet())
                {
                    return;
                }
                _opened = true;
                _openedAt = DateTime.UtcNow;
                var streamAttributes = new Dictionary<MediaStreamAttributeKeys, string>();
                streamAttributes[MediaStreamAttributeKeys.VideoFourCC] = "H264";
                streamAttributes[MediaStreamAttributeKeys.Width] = _width.ToString();
                streamAttributes[MediaStreamAttributeKeys.Height] = _height.ToString();
                _description = new MediaStreamDescription(MediaStreamType.Video, streamAttributes);
            }
            // Reported after the lock is released.
            ReportLiveMediaOpened(_description);
        }

        protected override void GetSampleAsync(MediaStreamType mediaStreamType)
        {
            lock (_locker)
            {
                // With an empty queue the request is parked, and SetFrame delivers when a frame
                // arrives.
                if (_frames.Count == 0)
                {
                    _sampleRequested = true;
                    return;
                }
            }
            DeliverSample();
        }

        private void DeliverSample()
        {
            FrameInfo frame;
            long timestamp;
            lock (_locker)
            {
                frame = _frames.Dequeue();
                // время передачи с открытия источника: часы MediaElement идут по нему при любой скорости и направлении архива
                timestamp = _lastSampleTime = Math.Max(_lastSampleTime, (DateTime.UtcNow - _openedAt).Ticks);
                _shownTimeStamps.Enqueue(frame.TimeStamp);
                // If no one dequeues them, only the latest MaxQueuedFrames shown times are kept.
                while (_shownTimeStamps.Count > MaxQueuedFrames)
                {
                    _shownTimeStamps.Dequeue();
                }
            }
            // Each sample is the whole frame body, with no sample attributes.
            ReportGetSampleCompleted(new MediaStreamSample(_description, new MemoryStream(frame.Frame), 0, frame.Frame.Length, timestamp, _emptyAttributes));
        }

        protected override void CloseMedia()
        {
            lock (_locker)
            {
                // Drops queued frames and shown times; the flags and resolution are kept.
                _frames.Clear();
                _shownTimeStamps.Clear();
            }
        }
    }
}
