using System;

// ReSharper disable once CheckNamespace
namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Empty base type; commands are told apart only by their runtime type.
    /// </summary>
    public class RawChannelCommand
    {
    }

    /// <summary>
    /// Команда, выполняемая непосредственно с камерой
    /// </summary>
    public class RawCameraCommand : RawChannelCommand
    {
    }

    /// <summary>
    /// RecState is true for enable commands and false for disable commands; each constructor sets
    /// it.
    /// </summary>
    public abstract class RawSwitchManualRecCommand : RawChannelCommand
    {
        /// <summary>
        /// Задает или возвращает активность записи
        /// </summary>
        public bool RecState;
    }

    public class RawEnableRecordingCommand : RawSwitchManualRecCommand
    {
        /// <summary>
        /// Интервал записи в мс.
        /// </summary>
        public int TimeInterval;

        /// <summary>
        /// Создает команду ручной записи с бесконечным временным интервалом
        /// </summary>
        public RawEnableRecordingCommand()
        {
            RecState = true;
            TimeInterval = -1; //бесконечный интеравл
        }

        /// <summary>
        /// Создает команду ручной записи
        /// </summary>
        ///<param name="msInterval">Интервал в мс.</param>
        public RawEnableRecordingCommand(int msInterval)
        {
            RecState = true;
            // msInterval is not checked, so passing -1 here also gives the unlimited interval.
            TimeInterval = msInterval;
        }
    }

    public class RawDisableRecordingCommand : RawSwitchManualRecCommand
    {
        public RawDisableRecordingCommand()
        {
            RecState = false;
        }
    }

    [Serializable]
    public abstract class RawFrame
    {
        public FrameId Id;
        public DateTime TimeStamp;
        public FrameId[] Dependencies;

        /// <summary>
        /// Data is not serialized, so a deserialized frame carries its ids and time but no payload.
        /// </summary>
        [NonSerialized]
        public ReusableArray<byte> Data;

        public void SetDependencies(RawFrame[] frames)
        {
            // A null or empty array leaves Dependencies as it was instead of clearing it.
            if (frames != null && frames.Length > 0)
            {
                Dependencies = new FrameId[frames.Length];
                for (int i = 0; i < Dependencies.Length; i++)
                    if (frames[i] != null)
                        Dependencies[i] = frames[i].Id;
            }
        }
    }

    /// <summary>
    /// Базовый звуковой фрейм
    /// </summary>
    [Serializable]
    public abstract class RawSoundFrame : RawFrame
    {
        /// <summary>
        /// Количество отсчетов в секунду на один канал.
        /// </summary>
        protected int samplesRate;

        /// <summary>
        /// Количество бит в секунду на один отсчет.
        /// </summary>
        protected int bitsPerSample;

        /// <summary>
        /// Количество каналов.
        /// </summary>
        protected int channels;

        /// <summary>
        /// Битрейт звука.
        /// </summary>
        protected int bitrate;

        public int BitsPerSample
        {
            get { return bitsPerSample; }
            set { bitsPerSample = value; }
        }

        public int SamplesPerSecond
        {
            get { return samplesRate; }
            set { samplesRate = value; }
        }

        public int Channels
        {
            get { return channels; }
            set { channels = value; }
        }

        /// <summary>
        /// Stays zero unless a constructor or caller sets it; several frame types never do.
        /// </summary>
        public int Bitrate
        {
            get { return bitrate; }
            set { bitrate = value; }
        }
    }

    [Serializable]
    public class RawMSADPCMFrame : RawSoundFrame
    {
        public RawMSADPCMFrame()
        {}

        /// <summary>
        /// Defaults are 8000 samples per second, mono and 16 bits; the bitrate stays zero.
        /// </summary>
        public RawMSADPCMFrame(byte[] data, int samplesrate = 8000, int channels = 1, int bitsPerSample = 16)
        {
            this.Data = data.AsReusableArray();
            this.samplesRate = samplesrate;
            this.bitsPerSample = bitsPerSample;
            this.channels = channels;
        }

        public RawMSADPCMFrame(IReferencedBytes refBytes, int samplesrate = 8000, int channels = 1, int bitsPerSample = 16)
        {
            this.Data = refBytes.CreateReusableArray();
            this.samplesRate = samplesrate;
            this.bitsPerSample = bitsPerSample;
            this.channels = channels;
        }
    }
}
