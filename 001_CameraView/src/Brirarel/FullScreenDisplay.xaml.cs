using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CydaTra;
using CydaTra.ConfigObjects;
using CydaTra.BrirarelManagerFiles;

namespace CameraView.Brirarel
{
    /// <summary>
    /// Локальный видеомонитор
    /// </summary>
    public partial class FullScreenDisplay
    {
        /// <summary>
        /// Менеджер камер отображения
        /// </summary>
        private ChannelContainerManager _camerasManager;

        /// <summary>
        /// Событие выхода из полноэкранного режима отображения
        /// </summary>
        public event EventHandler ExitFullscreen;

        /// <summary>
        /// Init must run after InitializeComponent, because it configures the ChannelContainer
        /// element that the markup creates.
        /// </summary>
        public FullScreenDisplay()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Инициализация отображения
        /// </summary>
        void Init()
        {
            // The callbacks are assigned with "=", not "+=", so they replace any handler set
            // earlier on the container and this view is its only receiver.
            ChannelContainer.ArchiveRequested = cc_ArchiveRequested;
            ChannelContainer.FullScreenRequested = cc_FullScreenRequested;
            ChannelContainer.Selected = true;
            ChannelContainer.FullScreenMode = true;
            _camerasManager = new ChannelContainerManager();
        }

        /// <summary>
        /// Запрошена работа с архивом
        /// </summary>
        private void cc_ArchiveRequested(object sender, ChannelContainer.ArchiveRequestedEventArgs args)
        {
            // The current stream is detached on every request, including a null or zero-speed one,
            // so speed 0 leaves the container stopped.
            StopLocal();
            if (args == null) return;
            if (args.Speed == 0) return; //стоп
            // This is read before StartArchiveLocal runs, so it reflects the mode before this
            // request.
            bool firstArchiveRequest = !ChannelContainer.ArchiveMode; //запущен ли до этого архив
            StartArchiveLocal(ChannelContainer, args.StartTime, args.Speed, args.IsForward, args.OneFrameOnly);
            // Archive bounds are set only when entering archive mode, so later speed or direction
            // changes keep them.
            if (firstArchiveRequest)
                _camerasManager.SetInitialArchiveBounds(args.StartTime);
            if (args.OneFrameOnly)
                ChannelContainer.OneFrameOnlyRequested = true;
        }

        /// <summary>
        /// Запрошен полноэкранный режим отображения видеопотока
        /// </summary>
        private void cc_FullScreenRequested(object sender, EventArgs args)
        {
            // In live mode the request is ignored; only archive mode switches back to the live
            // stream.
            if (!ChannelContainer.ArchiveMode) return; //Используется, когда полноэкранный режим архива кликили по картинке, которая была на паузе     
            StopLocal();
            StartVideo(ChannelContainer);
        }

        /// <summary>
        /// Остановка локального видеомонитора (камеры с контейнера)
        /// </summary>
        private void StopLocal()
        {
            var brirarelManager = ApplicationState.Brirarel;
            StopCamera(ChannelContainer);
        }

        /// <summary>
        /// Остановка камеры
        /// </summary>
        /// <param name="channelContainer">Контейнер источника видеопотока</param>
        private void StopCamera(ChannelContainer channelContainer)
        {
            var brirarelManager = ApplicationState.Brirarel;
            FrameChannel channel = brirarelManager.GetFrameChannel(channelContainer.LastChannelId);
            channel.FullDetachFromQueue(channelContainer.Id);
        }

        /// <summary>
        /// Запуск отображения видеопотока
        /// </summary>
        /// <param name="camera">Камера видеопотока</param>
        public void StartVideo(ChannelContainer camera)
        {
            // CommonStart only copies the description from camera; the element registered below is
            // always this view's own ChannelContainer.
            CommonStart(camera);
            // CommonStart has already navigated to the login page in this case.
            if (ApplicationState.Brirarel == null)
            {
                return;
            }
            _camerasManager.AddCamera(ChannelContainer);
            ChannelContainer.EnableFullScreenView();
            ApplicationState.Brirarel.UpdateCamerasWithDelay();
        }

        /// <summary>
        /// Отображение полноэкранного видеомонитора
        /// </summary>
        public void Show()
        {
            Storyboard.Begin();
            Visibility = Visibility.Visible;
            ChannelContainer.StartAnimation();
        }

        /// <summary>
        /// Запуск воспроизведения архива из тайм-лайна опубликованного события
        /// </summary>
        /// <param name="camera">Камера видеопотока</param>
        /// <param name="startTime">Время запуска воспроизведения архива</param>
        /// <param name="speed">Скорость воспроизведения архива</param>
        /// <param name="isForward">Направление архива</param>
        public void StartArchiveFromMultiPicture(ChannelContainer camera, DateTime startTime, double speed = 1, bool isForward = true)
        {
            // These flags are set before the start, so it is handled as a first, single-frame
            // start. oneFrameOnly is passed as true whatever the speed.
            Storyboard.Begin();
            ChannelContainer.ArchiveStopped = false;
            ChannelContainer.OneFrameOnlyRequested = true;
            ChannelContainer.FirstTimeStarted = true;
            StartArchiveLocal(camera, startTime, speed, isForward, true);
            if (ApplicationState.Brirarel == null)
            {
                return;
            }
            // Unlike cc_ArchiveRequested, this path resets the bounds on every call.
            _camerasManager.SetInitialArchiveBounds(startTime);
        }

        /// <summary>
        /// Запуск видеомонитора в режиме воспроизведения архива
        /// </summary>
        /// <param name="camera">Камера видеопотока</param>
        /// <param name="startTime">Время запуска воспроизведения архива</param>
        /// <param name="speed">Скорость воспроизведения архива</param>
        /// <param name="isForward">Направление архива</param>
        /// <param name="oneFrameOnly">Признак отображения только одного кадра из архива</param>
        private void StartArchiveLocal(ChannelContainer camera, DateTime startTime, double speed = 1, bool isForward = true, bool oneFrameOnly = false)
        {
           _camerasManager.AddArchiveCamera(ChannelContainer);
            CommonStart(camera);
            if (ApplicationState.Brirarel == null)
            {
                return;
            }
            _camerasManager.StartArchive(startTime, speed, isForward, oneFrameOnly);
            ChannelContainer.ArchiveSpeed = speed;
            ChannelContainer.IsForward = isForward;
            ChannelContainer.EnableArchiveFullScreenView();
        }

        /// <summary>
        /// Общий метод запуска видеомонитора
        /// </summary>
        /// <param name="camera">Камера видеопотока или null для обычного запуска</param>
        private void CommonStart(ChannelContainer camera)
        {
            // When there is no manager, this navigates to login and returns nothing, so callers
            // must check ApplicationState.Brirarel again themselves.
            var brirarelManager = ApplicationState.Brirarel;
            if (brirarelManager == null)
            {
                var uri = new Uri("/Login", UriKind.Relative);
                ApplicationState.NavigationService.Navigate(uri);
                return;
            }
            // camera is dereferenced here, so it must be non-null whenever a manager exists. A
            // camera without a description keeps the previous one.
            ChannelDescription channelDescription = camera.Description;
            if (channelDescription == null) return;
            ChannelContainer.Description = channelDescription;
        }

        private void CloseImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Visibility = Visibility.Collapsed;
            Stop();
        }

        /// <summary>
        /// Остановка активного процесса (трансляции)
        /// </summary>
        private void Stop()
        {
            // Cleanup runs only if a description was set, meaning something was started.
            // ExitFullscreen is raised in every case.
            BrirarelManager brirarelManager = ApplicationState.Brirarel;
            if (ChannelContainer.Description != null)
            {
                ChannelContainer.ArchiveTimeLine.Clear();
                StopCamera(ChannelContainer);
                brirarelManager.UpdateCameras();
                _camerasManager.ClearAndStopTimers();
            }
            if (ExitFullscreen != null)
            {
                ExitFullscreen(this, new EventArgs());
            }
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click closes the view; single clicks do nothing here.
            if (e.ClickCount > 1)
            {
                Visibility = Visibility.Collapsed;
                Stop();
            }
        }
    }
}
