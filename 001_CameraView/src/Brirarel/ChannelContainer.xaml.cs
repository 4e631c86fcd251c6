/*
 * A cell that shows one channel's picture and frame time, its state text, a context menu, PTZ
 * controls and an archive timeline. Outside code fills the video and event queues. Each
 * UpdatePicture call shows at most one queued frame and reads one state message, and a separate
 * UpdateStat call shows buffer statistics. Setting Description resets the queues, state, PTZ and
 * displayer, then attaches the channel's FrameChannel from ApplicationState.Brirarel. The
 * Enable*View methods switch between full-screen live, full-screen archive and preview, and menu,
 * timeline and displayer events reach the owner as ArchiveRequested, FullScreenRequested and
 * ChangeChannelRequested.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using CameraView.Controls.ChannelSelection;
using CydaTra;
using CydaTra.BrirarelManagerFiles;
using CydaTra.ConfigObjects;
using CydaTra.PTZ;
using Utils = CydaTra.Utils;

namespace CameraView.Brirarel
{
    /// <summary>
    /// Ячейка канала: картинка и время кадра, состояние канала, меню, PTZ, шкала архива
    /// </summary>
    public partial class ChannelContainer : UserControl
    {
        private const string TimeFormat = "dd.MM.yyyy HH:mm:ss";
        /// <summary>
        /// In playing archive mode, a frame gap longer than this turns the state text into the
        /// end-of-archive message.
        /// </summary>
        private const int EndOfArchiveTimeoutMs = 3000;

        /// <summary>
        /// Frames waiting to be shown. UpdatePicture takes at most one per call, and the queue is
        /// emptied on channel change and Stop.
        /// </summary>
        private readonly Utils.VideoSoundQueue _videoQueue = new Utils.VideoSoundQueue();
        /// <summary>
        /// Channel messages as XML text; only their State attribute is read.
        /// </summary>
        private readonly Utils.FrameQueue<string> _eventQueue = new Utils.FrameQueue<string>();
        private ChannelDescription _description;
        private FrameChannel _frameChannel;
        private PtzRequester _ptzRequester;
        private bool _selected;
        private bool _frameReceived;
        /// <summary>
        /// Environment.TickCount of the last shown frame, checked against EndOfArchiveTimeoutMs in
        /// StateText.
        /// </summary>
        private int _lastFrameTick;
        /// <summary>
        /// Frames shown since the last UpdateStat. That method reads the counter, resets it and
        /// divides it by 2.0 to get frames per second over its 2 s period.
        /// </summary>
        private int _displayedFrames;
        /// <summary>
        /// Last State attribute read. It is null until a message arrives, and after a channel
        /// change.
        /// </summary>
        private string _channelState;
        /// <summary>
        /// The right-click that opened the menu, kept so BtPresets_Click can hand it to
        /// Ptz.ShowPresetsPopup.
        /// </summary>
        private MouseButtonEventArgs _menuMouseArgs;

        /// <summary>
        /// Запрос архива (назначается владельцем ячейки); Speed == 0 - остановка
        /// </summary>
        public EventHandler<ArchiveRequestedEventArgs> ArchiveRequested;

        /// <summary>
        /// Запрос полноэкранного режима (назначается владельцем ячейки); в режиме архива - возврат к живому видео
        /// </summary>
        public EventHandler FullScreenRequested;

        /// <summary>
        /// Запрос смены канала ячейки; Guid.Empty - убрать канал из ячейки
        /// </summary>
        public event EventHandler<ChangeChannelRequestedEventArgs> ChangeChannelRequested;

        public ChannelContainer()
        {
            InitializeComponent();
            // A new Id per cell, used as the key when UpdateStat asks the frame channel for this
            // cell's buffer.
            Id = Guid.NewGuid();
            Displayer.StreamNotSupported += Displayer_StreamNotSupported;
            // Timeline requests go through this cell's own raisers, so the owner receives the cell
            // as sender and a stop also triggers the delayed camera update.
            ArchiveTimeLine.ArchiveRequested += (sender, args) => OnArchiveRequested(args);
            ArchiveTimeLine.LiveRequested += (sender, args) => OnFullScreenRequested();
        }

        /// <summary>
        /// Идентификатор подписчика на кадры канала
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Канал, к которому ячейка подключалась последним; Guid.Empty - ни к какому
        /// </summary>
        public Guid LastChannelId { get; private set; }

        public ChannelDescription Description
        {
            get { return _description; }
            set
            {
                // Detach from the previous channel first so its VideoNotSupported no longer
                // reaches this cell.
                if (_frameChannel != null)
                {
                    _frameChannel.VideoNotSupported -= FrameChannel_VideoNotSupported;
                    _frameChannel = null;
                }
                ClosePtz();
                _description = value;
                // Queued frames and state belong to the old channel and must not appear under the
                // new name.
                _videoQueue.Clear();
                _eventQueue.Clear();
                _channelState = null;
                _frameReceived = false;
                TbName.Text = value != null ? value.Name : string.Empty;
                // Null leaves the cell empty: LastChannelId keeps the previous channel and the old
                // displayer stays in place.
                if (value == null)
                {
                    return;
                }
                LastChannelId = value.Id;
                // Replace the displayer before setting the rotation so the angle is applied to the
                // new displayer.
                ReplaceDisplayer();
                Displayer.SetRotationAngle(value.GetRotationDegree());
                // Without a Brirarel instance no frame channel is attached, so UpdateStat shows
                // nothing and Displayer_StreamNotSupported returns early.
                if (ApplicationState.Brirarel != null)
                {
                    _frameChannel = ApplicationState.Brirarel.GetFrameChannel(value.Id);
                    _frameChannel.VideoNotSupported += FrameChannel_VideoNotSupported;
                }
                // Runs after _description is set because UpdatePtz reads IsPtzOn.
                UpdatePtz();
            }
        }

        /// <summary>
        /// Дисплей хранит состояние одного потока (начатый H.264, разрешение): новому каналу - новый дисплей
        /// </summary>
        private void ReplaceDisplayer()
        {
            // Capture the slot index first so the new displayer takes the same position in
            // VideoGrid.
            int index = VideoGrid.Children.IndexOf(Displayer);
            // Unsubscribe before Dispose so the disposed displayer no longer reaches this handler.
            Displayer.StreamNotSupported -= Displayer_StreamNotSupported;
            Displayer.Dispose();
            Displayer = new H264Displayer();
            Displayer.StreamNotSupported += Displayer_StreamNotSupported;
            VideoGrid.Children[index] = Displayer;
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                SelectionBorder.BorderBrush = new SolidColorBrush(value ? Colors.Orange : Colors.Transparent);
            }
        }

        public bool FullScreenMode { get; set; }

        public bool ArchiveMode { get; private set; }

        public bool PreviewMode { get; set; }

        /// <summary>
        /// Запрошен один кадр архива: после него воспроизведение считается остановленным
        /// </summary>
        public bool OneFrameOnlyRequested { get; set; }

        /// <summary>
        /// Stored in the timeline so the cell and the timeline buttons share one stopped flag.
        /// </summary>
        public bool ArchiveStopped
        {
            get { return ArchiveTimeLine.IsStopped; }
            set { ArchiveTimeLine.IsStopped = value; }
        }

        /// <summary>
        /// Архив открыт впервые: шкала встанет на время первого кадра
        /// </summary>
        public bool FirstTimeStarted { get; set; }

        public double ArchiveSpeed
        {
            get { return ArchiveTimeLine.Speed; }
            set { ArchiveTimeLine.Speed = value; }
        }

        public bool IsForward
        {
            get { return ArchiveTimeLine.IsForward; }
            set { ArchiveTimeLine.IsForward = value; }
        }

        public Utils.FrameQueue<FrameInfo> GetVideoQueue()
        {
            return _videoQueue;
        }

        /// <summary>
        /// The sound queue belongs to the current displayer, so a caller gets a different queue
        /// after each channel change.
        /// </summary>
        public Utils.FrameQueue<SoundFrameInfo> GetSoundQueue()
        {
            return Displayer.GetSoundQueue();
        }

        public Utils.FrameQueue<string> GetEventQueue()
        {
            return _eventQueue;
        }

        /// <summary>
        /// Интервалы архива для шкалы (вызывается из потока запроса)
        /// </summary>
        public void GotArchiveFragments(object source, GotArchiveFragmentsEventArgs args)
        {
            // Raised on the request's thread; the timeline draws on its canvas, so the call is
            // marshalled to the UI dispatcher.
            Dispatcher.BeginInvoke(() => ArchiveTimeLine.AddFragments(args.Fragments));
        }

        /// <summary>
        /// По таймеру менеджера: кадр из очереди - на экран, сообщение канала - в состояние
        /// </summary>
        public void UpdatePicture()
        {
            FrameInfo frame = _videoQueue.Dequeue();
            if (frame != null)
            {
                ShowFrame(frame);
            }
            string info = _eventQueue.Dequeue();
            if (info != null)
            {
                ReadChannelState(info);
            }
            // The time text changes only after a first frame and once the displayer can report a
            // timestamp; otherwise the old text stays.
            if (_frameReceived && Displayer.CanShowTimestamp)
            {
                TbTime.Text = Displayer.GetCurTimeStamp().ToLocalTime().ToString(TimeFormat);
            }
            // The state is recomputed on every tick because the end-of-archive check depends on
            // elapsed time, not on new data.
            UpdateState();
        }

        private void ShowFrame(FrameInfo frame)
        {
            // Makes the picture visible again after HidePicture and hides the loading spinner.
            Displayer.Visibility = Visibility.Visible;
            Loading.Visibility = Visibility.Collapsed;
            Displayer.SetFrame(frame);
            _frameReceived = true;
            _lastFrameTick = Environment.TickCount;
            _displayedFrames++;
            if (!ArchiveMode)
            {
                return;
            }
            // Moving the timeline marker can also shift its visible window when the frame time
            // falls outside it.
            FirstTimeStarted = false;
            ArchiveTimeLine.SetCurrentTime(frame.TimeStamp);
            // A one-frame request marks playback as stopped after its first frame, so the state
            // does not switch to end-of-archive and later scale clicks also ask for single frames.
            if (OneFrameOnlyRequested)
            {
                OneFrameOnlyRequested = false;
                ArchiveStopped = true;
            }
        }

        private void ReadChannelState(string info)
        {
            try
            {
                // A missing attribute gives null. A parse error is logged and the previous state
                // is kept.
                _channelState = (string)XElement.Parse(info).Attribute("State");
            }
            catch (Exception ex)
            {
                Utils.SLogger.LogException(ex);
            }
        }

        private void UpdateState()
        {
            string state = StateText();
            // Assign only on change because this runs on every timer tick.
            if (TbState.Text != state)
            {
                TbState.Text = state;
            }
        }

        private string StateText()
        {
            // Checks in priority order. No channel gives empty text, and NoConnection overrides
            // everything else. End of archive applies only in playing archive mode after a frame,
            // once Common.IsTimeOver reports 3000 ms since it. For example, a last frame at tick
            // 10000 and now 13500 gives a gap of 3500. Before the first frame the text says
            // requesting, then buffering until the displayer can show a timestamp.
            if (_description == null)
            {
                return string.Empty;
            }
            if (_channelState == "NoConnection")
            {
                return Localization.Localization.NoConnectionText;
            }
            if (ArchiveMode && !ArchiveStopped && _frameReceived && Common.IsTimeOver(_lastFrameTick, EndOfArchiveTimeoutMs))
            {
                return Localization.Localization.EndOfArchiveString;
            }
            if (!_frameReceived)
            {
                return Localization.Localization.RequestingStreamStatusString;
            }
            return Displayer.CanShowTimestamp ? string.Empty : Localization.Localization.BufferingStatusString;
        }

        /// <summary>
        /// По таймеру менеджера раз в 2 с: статистика буфера кадров канала
        /// </summary>
        public void UpdateStat()
        {
            // Read and reset first so frames shown from now on count toward the next period.
            int displayed = _displayedFrames;
            _displayedFrames = 0;
            FrameBuffer buffer = _frameChannel != null ? _frameChannel.GetBuffer(Id) : null;
            if (buffer != null)
            {
                // Buffer statistics are updated even while debug info is hidden, so the
                // measurement keeps running.
                buffer.UpdateStat();
            }
            if (!ApplicationState.ShowDebugInfo || buffer == null)
            {
                TbStat.Visibility = Visibility.Collapsed;
                return;
            }
            TbStat.Visibility = Visibility.Visible;
            // For example, 50 frames shown since the last call are reported as 25.0 per second.
            TbStat.Text = string.Format("{0} {1:0.0}\n{2} {3:0.0}\n{4} {5:0.0}\n{6} {7}\n{8} {9}x{10}",
                Localization.Localization.ReceivingStatString, buffer.GetReceiveFps(),
                Localization.Localization.BufferingStatString, buffer.GetQueueAverageSize(),
                Localization.Localization.DisplayingStatString, displayed / 2.0,
                Localization.Localization.TimestampStatString, TbTime.Text,
                Localization.Localization.ContainerSizeString, (int)ActualWidth, (int)ActualHeight);
        }

        public void StartAnimation()
        {
            // The spinner appears only while no frame has arrived yet.
            Loading.Visibility = _frameReceived ? Visibility.Collapsed : Visibility.Visible;
        }

        public void StopAnimation()
        {
            Loading.Visibility = Visibility.Collapsed;
        }

        public void HidePicture()
        {
            Displayer.Visibility = Visibility.Collapsed;
            TbTime.Text = string.Empty;
            TbState.Text = string.Empty;
        }

        public void Stop()
        {
            // Description and frame channel are kept, so the cell can be restarted on the same
            // channel.
            MenuPopup.IsOpen = false;
            _videoQueue.Clear();
            _eventQueue.Clear();
            Displayer.SwitchSound(false);
            ClosePtz();
            StopAnimation();
            HidePicture();
        }

        public void EnableFullScreenView()
        {
            FullScreenMode = true;
            // Full-screen live leaves archive mode and hides the timeline. Sound plays only if it
            // is on both globally and for the channel.
            ArchiveMode = false;
            ArchiveTimeLine.Visibility = Visibility.Collapsed;
            SwitchSound();
            UpdatePtz();
        }

        public void EnableArchiveFullScreenView()
        {
            // FullScreenMode is not changed here, and because ArchiveMode is true, UpdatePtz
            // closes PTZ.
            ArchiveMode = true;
            ArchiveTimeLine.Visibility = Visibility.Visible;
            SwitchSound();
            UpdatePtz();
        }

        public void EnablePreviewView()
        {
            // Preview always mutes and, through PreviewMode, keeps PTZ closed. Nothing here resets
            // PreviewMode.
            PreviewMode = true;
            ArchiveTimeLine.Visibility = Visibility.Collapsed;
            Displayer.SwitchSound(false);
            UpdatePtz();
        }

        private void SwitchSound()
        {
            Displayer.SwitchSound(ApplicationState.IsSoundOn && _description != null && _description.IsSoundOn);
        }

        /// <summary>
        /// PTZ - в полноэкранном живом видео канала с PTZ
        /// </summary>
        private void UpdatePtz()
        {
            // PTZ is shown only when all six conditions hold. An existing requester is reused
            // while it stays shown, so it is not rebuilt on every view switch.
            bool ptzShown = FullScreenMode && !ArchiveMode && !PreviewMode && _description != null && _description.IsPtzOn && ApplicationState.Brirarel != null;
            if (!ptzShown)
            {
                ClosePtz();
            }
            else if (_ptzRequester == null)
            {
                _ptzRequester = new PtzRequester(ApplicationState.Brirarel, _description);
                Ptz.SetPtzRequester(_ptzRequester);
            }
            Ptz.Visibility = ptzShown ? Visibility.Visible : Visibility.Collapsed;
        }

        private void ClosePtz()
        {
            // Dropping the requester also hides the presets menu item and stops click-to-move.
            _ptzRequester = null;
            Ptz.Visibility = Visibility.Collapsed;
        }

        private void Displayer_StreamNotSupported(object sender, EventArgs e)
        {
            // H.264 этого канала не показать: дальше канал запрашивается в MJPEG
            if (_description == null || _frameChannel == null)
            {
                // Without a channel or frame channel there is nothing to re-request.
                return;
            }
            _description.DisableH264 = true;
            _frameChannel.ChangeId();
            ApplicationState.Brirarel.UpdateCamerasWithDelay();
        }

        private void FrameChannel_VideoNotSupported(object sender, EventArgs e)
        {
            // разрешение H.264 слишком велико: канал перезапрашивается с другим потоком
            ApplicationState.Brirarel.UpdateCamerasWithDelay();
        }

        private void OnArchiveRequested(ArchiveRequestedEventArgs args)
        {
            // The owner's handler runs first. A stop request (Speed 0) then also schedules a
            // delayed camera update.
            EventHandler<ArchiveRequestedEventArgs> handler = ArchiveRequested;
            if (handler != null)
            {
                handler(this, args);
            }
            if (args.Speed == 0 && ApplicationState.Brirarel != null)
            {
                ApplicationState.Brirarel.UpdateCamerasWithDelay();
            }
        }

        private void OnFullScreenRequested()
        {
            EventHandler handler = FullScreenRequested;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnChangeChannelRequested(Guid channelId)
        {
            EventHandler<ChangeChannelRequestedEventArgs> handler = ChangeChannelRequested;
            if (handler != null)
            {
                handler(this, new ChangeChannelRequestedEventArgs(channelId));
            }
        }

        private void VideoGrid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handled so the click does not reach other handlers. Preview cells show no menu.
            e.Handled = true;
            if (PreviewMode)
            {
                return;
            }
            // Choosing or hiding a channel and going full screen are offered only in the grid.
            // Archive needs a channel that allows it, screenshot needs a received frame, and
            // presets need a requester with at least one preset.
            bool inGrid = !FullScreenMode && !ArchiveMode;
            bool hasChannel = _description != null;
            BtSelectChannel.Visibility = inGrid ? Visibility.Visible : Visibility.Collapsed;
            BtHideChannel.Visibility = inGrid && hasChannel ? Visibility.Visible : Visibility.Collapsed;
            BtFullScreen.Visibility = inGrid && hasChannel ? Visibility.Visible : Visibility.Collapsed;
            BtArchive.Visibility = !ArchiveMode && hasChannel && _description.AllowedArchive ? Visibility.Visible : Visibility.Collapsed;
            BtScreenshot.Visibility = _frameReceived ? Visibility.Visible : Visibility.Collapsed;
            BtPresets.Visibility = _ptzRequester != null && _ptzRequester.Presets.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
            _menuMouseArgs = e;
            // The popup opens at the click point, relative to VideoGrid.
            Point position = e.GetPosition(VideoGrid);
            MenuPopup.HorizontalOffset = position.X;
            MenuPopup.VerticalOffset = position.Y;
            MenuPopup.IsOpen = true;
        }

        private void VideoGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // щелчок по картинке поворачивает камеру с PTZ к этой точке
            if (_ptzRequester == null || _ptzRequester.PtzCapabilities == null || !_ptzRequester.PtzCapabilities.MoveToSupports
                || VideoGrid.ActualWidth < 1 || VideoGrid.ActualHeight < 1)
            {
                // Click-to-move needs a requester whose capabilities support MoveTo, and a grid at
                // least 1 px wide and high so the division below is defined.
                return;
            }
            Point position = e.GetPosition(VideoGrid);
            // Coordinates are passed as fractions of the grid size; for example, a click at (320,
            // 120) on 640x480 gives (0.5, 0.25).
            Ptz.MoveTo(position.X / VideoGrid.ActualWidth, position.Y / VideoGrid.ActualHeight);
        }

        private void Menu_MouseLeave(object sender, MouseEventArgs e)
        {
            MenuPopup.IsOpen = false;
        }

        private void BtSelectChannel_Click(object sender, RoutedEventArgs e)
        {
            MenuPopup.IsOpen = false;
            // The window opens with the current channel preselected, or with Guid.Empty for an
            // empty cell.
            var window = new SelectChannelWindow(_description != null ? _description.Id : Guid.Empty);
            window.Closed += (o, args) =>
            {
                // Only a confirmed, non-empty choice changes the channel; the hide button is used
                // to clear a cell.
                if (window.DialogResult == true && window.SelectedChannelId != Guid.Empty)
                {
                    OnChangeChannelRequested(window.SelectedChannelId);
                }
            };
            window.Show();
        }

        private void BtFullScreen_Click(object sender, RoutedEventArgs e)
        {
            MenuPopup.IsOpen = false;
            OnFullScreenRequested();
        }

        private void BtArchive_Click(object sender, RoutedEventArgs e)
        {
            MenuPopup.IsOpen = false;
            // Asks for a single forward frame from one minute ago at speed 1; the owner decides
            // how to show it.
            OnArchiveRequested(new ArchiveRequestedEventArgs
            {
                StartTime = DateTime.UtcNow.AddMinutes(-1),
                Speed = 1,
                IsForward = true,
                OneFrameOnly = true
            });
        }

        private void BtPresets_Click(object sender, RoutedEventArgs e)
        {
            MenuPopup.IsOpen = false;
            Ptz.ShowPresetsPopup(_menuMouseArgs);
        }

        private void BtScreenshot_Click(object sender, RoutedEventArgs e)
        {
            MenuPopup.IsOpen = false;
            byte[] image = Displayer.TakeScreenshot();
            // Nothing is saved when the displayer returns no image.
            if (image == null)
            {
                return;
            }
            var dialog = new SaveFileDialog
            {
                Filter = Localization.Localization.ImageFilesFilter,
                DefaultExt = "jpg",
                DefaultFileName = "screenshot.jpg"
            };
            if (dialog.ShowDialog() == true)
            {
                using (Stream stream = dialog.OpenFile())
                {
                    // The bytes are written exactly as TakeScreenshot returned them.
                    stream.Write(image, 0, image.Length);
                }
            }
        }

        private void BtHideChannel_Click(object sender, RoutedEventArgs e)
        {
            MenuPopup.IsOpen = false;
            // Guid.Empty asks the owner to clear this cell.
            OnChangeChannelRequested(Guid.Empty);
        }

        public class ChangeChannelRequestedEventArgs : EventArgs
        {
            public ChangeChannelRequestedEventArgs(Guid channelId)
            {
                // Guid.Empty means the cell should become empty.
                ChannelId = channelId;
            }

            /// <summary>
            /// Новый канал ячейки; Guid.Empty - убрать канал из ячейки
            /// </summary>
            public Guid ChannelId { get; private set; }
        }

        public class ArchiveRequestedEventArgs : EventArgs
        {
            public DateTime StartTime { get; set; }

            /// <summary>
            /// Скорость воспроизведения; 0 - остановка
            /// </summary>
            public double Speed { get; set; }

            public bool IsForward { get; set; }

            /// <summary>
            /// True asks for a single frame, after which the cell marks playback as stopped.
            /// </summary>
            public bool OneFrameOnly { get; set; }
        }
    }
}
