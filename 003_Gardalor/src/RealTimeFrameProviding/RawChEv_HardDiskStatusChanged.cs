using System;
using System.Runtime.InteropServices;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Событие изменения состояния жесткого диска
    /// </summary>
    [Guid("0261EBEE-FE03-4A13-8327-1B62D3B6F9E5")]
    [Serializable]
    public class RawChEv_HardDiskStatusChanged : RawChannelEvent
    {
        /// <summary>
        /// Информация о HDD
        /// </summary>
        public string DiskInfo;

        /// <summary>
        /// HDD Номер
        /// </summary>
        public int DiskNumber;

        /// <summary>
        /// Код состояния HDD
        /// </summary>
        public int CodeStatus;

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="diskInfo"></param>
        /// <param name="diskNumber"></param>
        /// <param name="codeStatus"></param>
        public RawChEv_HardDiskStatusChanged(string diskInfo, int diskNumber, int codeStatus)
        {
            // The values are stored as given. Nothing checks the disk number or the status code
            // against any range.
            this.DiskInfo = diskInfo;
            this.DiskNumber = diskNumber;
            this.CodeStatus = codeStatus;
        }

        /// <summary>
        /// определяет необходимость сохранения события
        /// </summary>
        public override EventArchiveSaveMode SaveMode
        {
            // Disk status changes are passed on but not archived.
            get { return EventArchiveSaveMode.None; }
        }
    }
}
