using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using CydaTra.BrirarelManagerFiles;
using CydaTra.Utils;

namespace CydaTra.Sound
{
    /// <summary>
    /// Источник звука для MediaElement (только Silverlight): звуковые кадры G.711u из очереди
    /// воспроизводятся как PCM 16 бит, 8 кГц, моно; пока кадров нет, отдаётся тишина
    /// </summary>
    public class BrirarelAudioMediaStreamSource : LiveMediaStreamSource
    {
        private const int SampleRate = 8000;
        private const int SilenceMs = 20;
        // WAVEFORMATEX: PCM, 1 канал, 8000 Гц, 16000 байт/с, выравнивание 2, 16 бит
        private const string WaveFormat = "01000100401F0000803E000002001000" + "0000";

        private readonly FrameQueue<SoundFrameInfo> _queue = new FrameQueue<SoundFrameInfo>();
        private readonly Dictionary<MediaSampleAttributeKeys, string> _emptyAttributes = new Dictionary<MediaSampleAttributeKeys, string>();
        private MediaStreamDescription _description;
        private long _timestamp;

        /// <summary>
        /// Длина звукового буфера, мс (15 - 1000)
        /// </summary>
        public int BufferLength
        {
            set { AudioBufferLength = value; }
        }

        public FrameQueue<SoundFrameInfo> GetQueue()
        {
            return _queue;
        }

        protected override void OpenMediaAsync()
        {
            var streamAttributes = new Dictionary<MediaStreamAttributeKeys, string>();
            streamAttributes[MediaStreamAttributeKeys.CodecPrivateData] = WaveFormat;
            _description = new MediaStreamDescription(MediaStreamType.Audio, streamAttributes);
            ReportLiveMediaOpened(_description);
        }

        protected override void GetSampleAsync(MediaStreamType mediaStreamType)
        {
            SoundFrameInfo frame = _queue.Dequeue();
            byte[] pcm = frame != null ? G711UDecoder.DecodeToPcm(frame.Frame) : new byte[SampleRate * SilenceMs / 1000 * 2];
            long duration = pcm.Length / 2 * TimeSpan.TicksPerSecond / SampleRate;
            var sample = new MediaStreamSample(_description, new MemoryStream(pcm), 0, pcm.Length, _timestamp, duration, _emptyAttributes);
            _timestamp += duration;
            ReportGetSampleCompleted(sample);
        }

        /// <summary>
        /// Stop у MediaElement возвращает позицию к началу: время сэмплов тоже, накопленный звук сбрасывается
        /// </summary>
        protected override void SeekAsync(long seekToTime)
        {
            _timestamp = seekToTime;
            _queue.Clear();
            base.SeekAsync(seekToTime);
        }

        protected override void CloseMedia()
        {
            _queue.Clear();
        }
    }
}
