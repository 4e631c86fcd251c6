using System;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// указывает, что список пресетов обновился
    /// </summary>
    [Serializable]
    public class RawChEv_PtzPresetRefresh : RawChannelEvent
    {
        /// <summary>
        /// имена
        /// </summary>
        public string[] presetsNames;

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="presetsNames">имена</param>
        public RawChEv_PtzPresetRefresh(string[] presetsNames)
        {
            // The array is kept by reference, so the caller must not change it after the event is
            // raised.
            this.presetsNames = presetsNames;
        }

        /// <summary>
        /// определяет необходимость сохранения события
        /// </summary>
        public override EventArchiveSaveMode SaveMode
        {
            // Preset list refreshes are not archived.
            get { return EventArchiveSaveMode.None; }
        }
    }
}
