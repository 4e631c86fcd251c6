using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using CydaTra.Stat;
using CydaTra.Utils;
using CydaTra.BrirarelManagerFiles;

namespace CydaTra
{
    public class StreamActiveStatus
    {
        public volatile bool StreamActive;
        public string ThreadName;
    }

    /// <summary>
    /// Holds incoming frames and releases them on a dedicated thread at a pace matched to the
    /// measured arrival interval, so bursty input plays out evenly.
    /// </summary>
    public class FrameBuffer
    {
        private readonly Queue<FrameInfo> _frameQueue = new Queue<FrameInfo>(100);
        private readonly TickCountFlowStatistics _receiveStatistics = new TickCountFlowStatistics(5000);
        private readonly TickCountFlowStatistics _bufferStatistics = new TickCountFlowStatistics(5000);
        private readonly DateTimeFlowStatistics _frameStatistics = new DateTimeFlowStatistics(5000);
        private readonly DoubleFlowStatistics _queueStatistics = new DoubleFlowStatistics(150);
        private Thread _frameDequeuer;
        private StreamActiveStatus _streamStatus = new StreamActiveStatus();
        private double _bufferSizeMs;
        private double _rejectingTimeFrameMs;

        private int _maxQueueSize;
        private int _averageInterval = 40;

        public Action<FrameInfo> OnFrameBuffered = null;

        private Guid _id = Guid.NewGuid();

        /// <summary>
        /// With the default 700 ms: frames older than 1190 ms are rejected, and the queue is capped
        /// at (int)(1190 / 30 * 1.7) = 67 entries.
        /// </summary>
        public FrameBuffer(int bufferSizeMs = 700)
        {
            _bufferSizeMs = bufferSizeMs;
            _rejectingTimeFrameMs = _bufferSizeMs * 1.7;
            _maxQueueSize = (int)(_rejectingTimeFrameMs / 30.0 * 1.7f);
        }

        /// <summary>
        /// Any exception ends this thread after logging. Each thread polls its own status object,
        /// so a later Start cannot revive it.
        /// </summary>
        private void frameDequeuer_DoWork(object sender)
        {
            try
            {
                var streamStatus = sender as StreamActiveStatus;
                while (streamStatus.StreamActive)
                {
                    double pendingTime;
                    var frame = DequeueFrame(out pendingTime);
                    RiseFrameBufferedEvent(frame);
                    Thread.Sleep(CalcSleepTime(frame, pendingTime));
                }
            }
            catch (Exception exception)
            {
                SLogger.LogException(exception);
            }
        }

        /// <summary>
        /// Frames older than the rejection window are skipped. A null entry stops the scan and is
        /// returned as-is, with a pending time of 0.
        /// </summary>
        private FrameInfo DequeueFrame(out double pendingTime)
        {
            FrameInfo frame = null;
            pendingTime = 0;
            lock (_frameQueue)
            {
                while (_frameQueue.Count > 0)
                {
                    frame = _frameQueue.Dequeue();
                    if (frame == null)
                    {
                        break;
                    }
                    pendingTime = (DateTime.UtcNow - frame.Received).TotalMilliseconds;
                    if (pendingTime <= _rejectingTimeFrameMs)
                    {
                        break;
                    }
                }
            }
            return frame;
        }

        private void RiseFrameBufferedEvent(FrameInfo frame)
        {
            try
            {
                // Statistics are recorded only after the handler returns. A handler exception is
                // logged here so the dequeue loop keeps running.
                if (frame != null && OnFrameBuffered != null)
                {
                    OnFrameBuffered(frame);

                    _bufferStatistics.Add(Environment.TickCount);
                    _queueStatistics.Add(_frameQueue.Count);
                }
            }
            catch (Exception exception)
            {
                SLogger.LogException(exception);
            }
        }

        /// <summary>
        /// The sleep scales the average interval by how full the buffer is. With 700 ms and an
        /// interval of 40: pending 0 gives 40 * 1.7 = 68 ms; pending 350 gives 40 * 1.35 = 54 ms;
        /// pending 1050 gives coefficient 0, clamped to 0.3, so 12 ms. A null frame gives 40 * 0.7
        /// = 28 ms.
        /// </summary>
        private int CalcSleepTime(FrameInfo frame, double pendingTime)
        {
            var sleepCoeff = 0.7;
            if (frame != null)
            {
                var delta = (_bufferSizeMs - pendingTime) / (_bufferSizeMs);
                if (delta > 0)
                {
                    // Below target, the dequeuer slows gently; above target it speeds up twice as
                    // hard, to drain the backlog.
                    delta = delta * 0.7;
                }
                else
                {
                    delta = delta * 2;
                }
                sleepCoeff = 1.0 + delta;
                if (sleepCoeff < 0.3)
                {
                    sleepCoeff = 0.3;
                }
                if (sleepCoeff > 2.0)
                {
                    sleepCoeff = 2.0;
                }
            }
            return (int)(_averageInterval * sleepCoeff);
        }

        public void Add(FrameInfo frame)
        {
            lock (_frameQueue)
            {
                // The oldest frames are dropped first, so after the enqueue the queue holds at
                // most _maxQueueSize + 1 items.
                while (_frameQueue.Count > _maxQueueSize)
                {
                    _frameQueue.Dequeue();
                }
                _frameQueue.Enqueue(frame);
            }
            if (frame != null)
            {
                _frameStatistics.Add(frame.TimeStamp);
            }
            _receiveStatistics.Add(Environment.TickCount);
        }

        public void Start(string channelName)
        {
            var status = _streamStatus;
            if (status != null && status.StreamActive)
            {
                return;
            }

            // Stops any earlier loop before its status object is replaced; the new thread gets a
            // fresh object.
            status.StreamActive = false;

            _streamStatus = new StreamActiveStatus { StreamActive = true, ThreadName = "!Buffer from " + channelName };

            _frameDequeuer = new Thread(frameDequeuer_DoWork)
            {
                Name = _streamStatus.ThreadName,
                IsBackground = true
            };
            _frameDequeuer.Start(_streamStatus);
        }

        public void Stop()
        {
            // The thread sees StreamActive only after its current sleep, so it can exit up to one
            // sleep interval later.
            lock (_frameQueue)
            {
                _frameQueue.Clear();
            }
            if (_streamStatus != null)
            {
                _streamStatus.StreamActive = false;
            }
        }

        public void Clear()
        {
            lock (_frameQueue)
            {
                _frameQueue.Clear();
            }
        }

        public void UpdateStat()
        {
            try
            {
                // Avg is taken as milliseconds between arrivals (GetReceiveFps uses 1000 / Avg).
                // Pacing follows it only while the statistics are current.
                if (_receiveStatistics.IsStatisticsActual(5000))
                {
                    _averageInterval = (int)_receiveStatistics.Avg;
                }
            }
            catch (Exception exception)
            {
                SLogger.LogException(exception);
            }
        }

        public double GetReceiveFps()
        {
            return 1000.0 / _receiveStatistics.Avg;
        }
        
        public double GetMinReceiveFps()
        {
            return 1000.0 / _receiveStatistics.Max;
        }

        public double GetMaxReceiveFps()
        {
            var result = 1000.0 / _receiveStatistics.Min;
            // A minimum interval of 0 would give infinity; 0 is reported instead.
            if (double.IsInfinity(result))
            {
                return 0;
            }
            return result;
        }
    
        public double GetReceiveAverageDelay()
        {
            return _receiveStatistics.Avg;
        }

        public double GetReceiveMinDelay()
        {
            return _receiveStatistics.Min;
        }
        
        public double GetReceiveMaxDelay()
        {
            return _receiveStatistics.Max;
        }

        public double GetBufferAverageDelay()
        {
            return _bufferStatistics.Avg;
        }
        
        public double GetBufferMinDelay()
        {
            return _bufferStatistics.Min;
        }
        
        public double GetBufferMaxDelay()
        {
            return _bufferStatistics.Max;
        }
        
        public double GetFrameAverageDelay()
        {
            return _frameStatistics.Avg;
        }

        public double GetFrameMinDelay()
        {
            return _frameStatistics.Min;
        }
        
        public double GetFrameMaxDelay()
        {
            return _frameStatistics.Max;
        }

        public double GetQueueMaxSize()
        {
            return _queueStatistics.Max;
        }

        public double GetQueueAverageSize()
        {
            return _queueStatistics.Avg;
        }

        public double GetQueueMinValue()
        {
            return _queueStatistics.Min;
        }

        public override string ToString()
        {
            return _id.ToString();
        }
    }
}
