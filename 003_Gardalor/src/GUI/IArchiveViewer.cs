/*
 * Contract for an archive viewer that exposes its WPF control, reports and switches its channel,
 * and seeks the frame nearest a given time.
 */
using System;

namespace Gardalor.GUI
{
    public interface IArchiveViewer
    {
        System.Windows.Controls.UserControl UserControl { get; }
        Guid ChannelId { get; }
        void SwitchToChannel(Guid newChannelId);
        void SetFillDisplayMode();
        void FindFrameNearestToTimeAction(Guid reqId, DateTime time);
        void SetPrintBtnVisibility(bool value);
        void SetSaveBtnVisibility(bool value);
    }
}
