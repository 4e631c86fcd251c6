using System;
using System.Runtime.InteropServices;
using Gardalor.Archiving;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Сигнализирует о том, что состояние камеры обновилось.
    /// </summary>
    [Serializable]
    public class RawChEv_StateRefresh : RawChannelEvent
    {
        /// <summary>
        /// определяет необходимость сохранения события
        /// </summary>
        public override EventArchiveSaveMode SaveMode
        {
            // This event is a bare state-refresh signal. It carries no data and is never archived.
            get { return EventArchiveSaveMode.None; }
        }
    }

    /// <summary>
    /// Изменение сигнала на задней панели камеры
    /// </summary>
    [Guid("B19168EA-F3BB-473D-96B8-E82D278B3E7E")]
    [EventLocalizedNameGUI("ObriRio.CameraInputSignalChangedEvent")]
    [EventDatabaseName("inputsignalchanged")]
    [EventGenerationFrequency(EventGenerationFrequencyMode.Middle)]
    [Serializable]
    public class RawChEv_InputSignalLevelChanged : RawChannelEvent
    {
        /// <summary>
        /// идентификатор порта
        /// </summary>
        [EventFieldLocalizedNameGUI("ObriRio.CameraPortId")]
        [EventFieldSaveable(0, true)]
        public int portID;

        /// <summary>
        /// флaг положения ключа
        /// </summary>
        [EventFieldLocalizedNameGUI("ObriRio.CameraPortValue")]
        [EventFieldSaveable(1, true)]
        public bool portValue;

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="id"></param>
        /// <param name="value"></param>
        public RawChEv_InputSignalLevelChanged(int id, int value)
        {
            portID = id;
            // Any nonzero value counts as on: 1 and 2 both give true, and only 0 gives false.
            portValue = value != 0;
        }

        /// <summary>
        /// определяет необходимость сохранения события
        /// </summary>
        public override EventArchiveSaveMode SaveMode
        {
            // This is the only event in this file whose mode is Both rather than None or Basic.
            get { return EventArchiveSaveMode.Both; }
        }
    }
}
