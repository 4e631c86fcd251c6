/*
 * Connects a set of ChannelContainer views to frame channels from _brirarel, looked up by channel
 * Id, and drives two DispatcherTimers that pull pictures and statistics from every container. In
 * live mode, AddCameras/AddCamera subscribe each container's channel-change and click events and
 * attach its video queue. In archive mode, AddArchiveCamera replaces the list with one container,
 * and SetInitialArchiveBounds and StartArchive then request fragments and attach an archive queue.
 * Grid assignments are written into ApplicationState.Grid1Config, keyed by the container's grid
 * number, and saved. Detaching always goes through StopCamera, which uses LastChannelId, so the
 * old channel is released before a new one is attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using CameraView.Controls.TimeLine;
using CameraView.Grids;
using CydaTra;
using CydaTra.BrirarelManagerFiles;
using Utils = CydaTra.Utils;

namespace CameraView.Brirarel
{
    public class ChannelContainerManager
    {
        /// <summary>
        /// Every container being driven. Archive mode keeps exactly one entry here.
        /// </summary>
        private readonly List<ChannelContainer> _cameras = new List<ChannelContainer>();

        /// <summary>
        /// Loop index shared by both tick handlers. Each handler sets it to 0 before and after its
        /// pass.
        /// </summary>
        private int _lastCamera;
        private DispatcherTimer _updatePicturesDispatcherTimer;
        private DispatcherTimer _updateStatTimer;
        /// <summary>
        /// One-shot timer: its Tick handler stops it after one UpdateChannelsSizes, so calls to
        /// UpdateChannelsWithDelay within one second collapse into one resize pass.
        /// </summary>
        private readonly DispatcherTimer _delayedUpdateTimer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 1000) };

        private readonly BrirarelManager _brirarel;

        public EventHandler FullScreenRequested;

        public EventHandler ArchiveRequested;

        public ChannelContainerManager()
        {
            _delayedUpdateTimer.Tick += (o, e) =>
                                             {
                                                 UpdateChannelsSizes();
                                                 _delayedUpdateTimer.Stop();
                                             };
            // Taken once from ApplicationState, so that value must already be set when the manager
            // is built.
            _brirarel = ApplicationState.Brirarel;
        }

        public void AddCameras(ChannelContainer[] cameras)
        {
            try
            {
                // Timers start even when cameras is null, so a call with null still begins picture
                // and stat polling.
                StartTimers();
                if (cameras == null)
                {
                    return;
                }
                _cameras.AddRange(cameras);

                // Runs over the whole list, so containers added earlier are also re-subscribed and
                // restarted, not just the new ones.
                StartAllCameras();
                _brirarel.UpdateCamerasWithDelay();
            }
            catch (Exception ex)
            {
                Utils.SLogger.LogException(ex);
                Console.WriteLine(ex);
            }
        }

        public void AddCamera(ChannelContainer channel)
        {
            try
            {
                StartTimers();
                _cameras.Add(channel);
                StartAllCameras();
            }
            catch (Exception ex)
            {
                Utils.SLogger.LogException(ex);
            }
        }

        public void AddArchiveCamera(ChannelContainer archiveChannelContainer)
        {
            try
            {
                // Replaces every entry with the single archive container. No timer or stream is
                // started here; StartArchive does that.
                _cameras.Clear();
                _cameras.Add(archiveChannelContainer);
                // When the timeline's bounds change, fragments for the new range are requested
                // through ArchiveTimeLine_UpdateBounds.
                archiveChannelContainer.ArchiveTimeLine.UpdateBounds += ArchiveTimeLine_UpdateBounds;
            }
            catch (Exception ex)
            {
                Utils.SLogger.LogException(ex);
            }
        }

        private void ArchiveTimeLine_UpdateBounds(object source, UpdateBoundsEventArgs args)
        {
            if (_cameras == null || _cameras.Count < 1)
            {
                return;
            }
            var cc = _cameras[0];
            // Results come back through the container's own GotArchiveFragments callback.
            _brirarel.GetArchiveFragments(cc.Description.Id, cc.GotArchiveFragments, args.FromTime, args.ToTime);
        }

        /// <summary>
        /// Must be called after AddArchiveCamera, because it reads _cameras[0], which throws on an
        /// empty list.
        /// </summary>
        public void SetInitialArchiveBounds(DateTime startTime)
        {
            // Loads a window from two hours before to one hour after the start time. For example,
            // a start of 12:00 gives 10:00 to 13:00, and the timeline cursor is placed at 12:00.
            DateTime loadedFrom = startTime.AddHours(-2);
            DateTime loadedTo = startTime.AddHours(1);
            var cc = _cameras[0];
            cc.ArchiveTimeLine.SetBoundTimes(loadedFrom, loadedTo);
            cc.ArchiveTimeLine.SetCurrentTime(startTime);
            _brirarel.GetArchiveFragments(cc.Description.Id, cc.GotArchiveFragments, loadedFrom, loadedTo);
        }

        public void StartArchive(DateTime startTime, double speed, bool isForward, bool oneFrameOnly)
        {
            // Archive playback needs exactly one container; a count of 0 or 2 and above throws.
            if (_cameras.Count < 1 || _cameras.Count > 1)
            {
                throw new Exception("More than one archive camera");
            }
            var cc = _cameras[0];
            StartTimers();
            if (cc.Description == null)
            {
                return;
            }
            // Detaches whatever queue the container held under LastChannelId before the archive
            // queue is attached.
            RemoveSetPictureHandler(cc);
            // Removing before adding keeps one subscription however often StartArchive is called.
            cc.MouseLeftButtonDown -= ChannelContainer_MouseLeftButtonDown;
            cc.MouseLeftButtonDown += ChannelContainer_MouseLeftButtonDown;

            var camera = _brirarel.GetFrameChannel(cc.Description.Id);
            camera.AttachVideoArchiveQueue(cc.Description.Id, cc.GetVideoQueue(), startTime, speed, isForward, oneFrameOnly, FindWidth(cc), FindHeight(cc), false, 0);
            // Sound is attached only in full-screen or archive mode, and only when both the global
            // setting and the channel's own setting are on.
            if (cc.FullScreenMode || cc.ArchiveMode)
            {
                if (ApplicationState.IsSoundOn && cc.Description.IsSoundOn)
                {
                    camera.AttachSoundQueue(cc.Id, cc.GetSoundQueue());
                }
            }
            _brirarel.UpdateCamerasWithDelay();
        }

        /// <summary>
        /// For each container, sends its current pixel size to its frame channel and records its
        /// channel Id at its grid number. A container without a description has its grid entry
        /// removed instead. The config is saved once at the end.
        /// </summary>
        public void UpdateChannelsSizes()
        {
            foreach (ChannelContainer cameraContainer in _cameras)
            {
                int number = GridTypesHelper.GetNumber(ApplicationState.Grid1Config.GridType, cameraContainer);
                if (cameraContainer == null || cameraContainer.Description == null)
                {
                    ApplicationState.Grid1Config.GridsChannels[ApplicationState.Grid1Config.GridType].Remove(number);
                    continue;
                }
                int width = FindWidth(cameraContainer);
                int height = FindHeight(cameraContainer);
                var camera = _brirarel.GetFrameChannel(cameraContainer.Description.Id);
                camera.UpdateVideoResolution(cameraContainer.Id, width, height);
                ApplicationState.Grid1Config.GridsChannels[ApplicationState.Grid1Config.GridType][number] =
                    cameraContainer.Description.Id;
            }
            _brirarel.UpdateCamerasWithDelay();
            ApplicationState.SaveGridConfig();
        }

        /// <summary>
        /// Starts the one-second timer only if it is not already running, so repeated calls within
        /// that second do not push the resize back.
        /// </summary>
        public void UpdateChannelsWithDelay()
        {
            if (!_delayedUpdateTimer.IsEnabled)
            {
                _delayedUpdateTimer.Start();
            }
        }

        /// <summary>
        /// Walks up the Parent chain until an element has an ActualWidth of at least 1 and returns
        /// that width truncated to int (639.7 gives 639). It returns 0 for null, for running out of
        /// parents, or on an exception. A container not yet laid out inside a 640-wide grid
        /// therefore reports 640.
        /// </summary>
        public static int FindWidth(FrameworkElement uc)
        {
            if (uc == null)
            {
                return 0;
            }
            try
            {
                FrameworkElement parent = uc;
                while (parent.ActualWidth < 1)
                {
                    parent = parent.Parent as FrameworkElement;
                    if (parent == null)
                    {
                        return 0;
                    }
                }
                return (int)parent.ActualWidth;
            }
            catch (Exception ex)
            {
                Utils.SLogger.LogException(ex);
                return 0;
            }
        }

        /// <summary>
        /// Same parent walk as FindWidth, using ActualHeight.
        /// </summary>
        public static int FindHeight(FrameworkElement uc)
        {
            if (uc == null)
            {
                return 0;
            }
            try
            {
            FrameworkElement parent = uc;
            while (parent.ActualHeight < 1)
            {
                parent = parent.Parent as FrameworkElement;
                if (parent == null)
                {
                    return 0;
                }
            }
            return (int)parent.ActualHeight;
            }
            catch (Exception ex)
            {
                Utils.SLogger.LogException(ex);
                return 0;
            }
        }

        /// <summary>
        /// Each handler is removed, then added, so it is attached once per container even on
        /// repeated calls. Containers without a description get the handlers but no stream.
        /// </summary>
        private void StartAllCameras()
        {
            try
            {
                foreach (var cont in _cameras)
                {
                    cont.ChangeChannelRequested -= ChannelContainer_ChangeChannelRequested;
                    cont.ChangeChannelRequested += ChannelContainer_ChangeChannelRequested;
                    cont.MouseLeftButtonDown -= ChannelContainer_MouseLeftButtonDown;
                    cont.MouseLeftButtonDown += ChannelContainer_MouseLeftButtonDown;
                    if (cont.Description != null)
                    {
                        ChangeChannel(cont, cont.Description);
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.SLogger.LogException(ex);
            }
        }

        /// <summary>
        /// Handlers are removed and queues detached while the containers are still in the list;
        /// only then is the list cleared.
        /// </summary>
        public void ClearAndStopTimers()
        {
            ClearEventHandles();
            _cameras.Clear();
            StopTimers();
        }

        /// <summary>
        /// The timers are stopped and unsubscribed but kept, so StartTimers can reuse them.
        /// </summary>
        private void StopTimers()
        {
            try
            {
                if (_updatePicturesDispatcherTimer != null)
                {
                    _updatePicturesDispatcherTimer.Stop();
                    _updatePicturesDispatcherTimer.Tick -= UpdatePictures_Tick;
                }

                if (_updateStatTimer != null)
                {
                    _updateStatTimer.Stop();
                    _updateStatTimer.Tick -= UpdateStatTimer_Tick;
                }
            }
            catch (Exception ex)
            {
                Utils.SLogger.LogException(ex);
            }
        }

        /// <summary>
        /// Can be called repeatedly: existing timers are reused, handlers are re-subscribed once,
        /// and Start is called only when a timer is not running.
        /// </summary>
        private void StartTimers()
        {
            try
            {
                if (_updatePicturesDispatcherTimer == null)
                {
                    _updatePicturesDispatcherTimer = new DispatcherTimer();
                }

                _updatePicturesDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 2);
                _updatePicturesDispatcherTimer.Tick -= UpdatePictures_Tick;
                _updatePicturesDispatcherTimer.Tick += UpdatePictures_Tick;

                if (!_updatePicturesDispatcherTimer.IsEnabled)
                {
                    _updatePicturesDispatcherTimer.Start();
                }

                if (_updateStatTimer == null)
                {
                    _updateStatTimer = new DispatcherTimer();
                }

                _updateStatTimer.Interval = new TimeSpan(0, 0, 0, 2);
                _updateStatTimer.Tick -= UpdateStatTimer_Tick;
                _updateStatTimer.Tick += UpdateStatTimer_Tick;

                if (!_updateStatTimer.IsEnabled)
                {
                    _updateStatTimer.Start();
                }
            }
            catch (Exception ex)
            {
                Utils.SLogger.LogException(ex);
            }
        }

        private void UpdateStatTimer_Tick(object sender, EventArgs e)
        {
            _lastCamera = 0;
            if (_cameras == null)
            {
                return;
            }
            // An exception from one container is logged and the loop goes on with the next one, so
            // one failing view does not stop the others.
            while (_lastCamera < _cameras.Count)
            {
                try
                {
                    ChannelContainer cc = _cameras[_lastCamera];
                    cc.UpdateStat();
                }
                catch (Exception ex)
                {
                    Utils.SLogger.LogException(ex);
                }
                _lastCamera++;
            }
            _lastCamera = 0;
        }

        public void UpdatePictures_Tick(object o, EventArgs sender)
        {
            _lastCamera = 0;
            if (_cameras == null)
            {
                return;
            }
            // Same per-container error handling as the stat pass, here calling UpdatePicture.
            while (_lastCamera < _cameras.Count)
            {
                try
                {
                    ChannelContainer cc = _cameras[_lastCamera];
                    cc.UpdatePicture();
                }
                catch (Exception ex)
                {
                    Utils.SLogger.LogException(ex);
                }
                _lastCamera++;
            }
            _lastCamera = 0;
        }

        /// <summary>
        /// Detaches the old channel (found by LastChannelId) before the new description is set,
        /// then attaches the new one and starts the container's animation.
        /// </summary>
        public void ChangeChannel(ChannelContainer cc, CydaTra.ConfigObjects.ChannelDescription chd)
        {
            if (cc == null)
            {
                return;
            }
            RemoveSetPictureHandler(cc);
            cc.Description = chd;
            StartCamera(cc);
            cc.StartAnimation();
        }

        /// <summary>
        /// Reattaches the container's current description without changing it and without starting
        /// the animation.
        /// </summary>
        private void RestartChannel(ChannelContainer cc)
        {
            if (cc == null)
            {
                return;
            }
            RemoveSetPictureHandler(cc);
            StartCamera(cc);
        }

        private void StartCamera(ChannelContainer cc)
        {
            int width = FindWidth(cc);
            int height = FindHeight(cc);
            var camera = _brirarel.GetFrameChannel(cc.Description.Id);
            // Frame rate comes from ApplicationState. The size is the container's laid-out size
            // found through the parent walk.
            camera.AttachVideoQueue(cc.Id, cc.GetVideoQueue(), cc.GetEventQueue(), width, height, cc.FullScreenMode || cc.ArchiveMode, ApplicationState.FrameRate);
            if (cc.FullScreenMode || cc.ArchiveMode)
            {
                if (ApplicationState.IsSoundOn && cc.Description.IsSoundOn)
                {
                    camera.AttachSoundQueue(cc.Id, cc.GetSoundQueue());
                }
            }
        }

        private void RemoveSetPictureHandler(ChannelContainer cc)
        {
            StopCamera(cc);
        }

        /// <summary>
        /// Detaches streams but keeps the list and descriptions, so RestartAllCameras can attach
        /// them again.
        /// </summary>
        public void PauseAllCameras()
        {
            foreach (var cont in _cameras)
            {
                if (cont.Description != null)
                {
                    StopCamera(cont);
                }
            }
        }

        public void RestartAllCameras()
        {
            foreach (var cont in _cameras)
            {
                if (cont.Description != null)
                {
                    RestartChannel(cont);
                }
            }
            _brirarel.UpdateCamerasWithDelay();
        }

        /// <summary>
        /// Guid.Empty in the request clears the cell. An Id not found in the server's available
        /// channels is ignored. Otherwise the channel is switched, saved to the grid config, and
        /// UpdateCameras is called at once rather than with a delay.
        /// </summary>
        private void ChannelContainer_ChangeChannelRequested(Object sender, ChannelContainer.ChangeChannelRequestedEventArgs args)
        {
            var cameraContainer = sender as ChannelContainer;
            if (cameraContainer == null)
            {
                return;
            }
            int number = GridTypesHelper.GetNumber(ApplicationState.Grid1Config.GridType, cameraContainer);
            if (args.ChannelId == Guid.Empty)
            {
                StopAndRemoveChannel(cameraContainer, number);
                return;
            }
            var chd = _brirarel.ServerConfig.AvailableChannels.FirstOrDefault(c => c.Id == args.ChannelId);
            if (chd == null)
            {
                return;
            }
            ChangeChannel(cameraContainer, chd);
            ApplicationState.Grid1Config.GridsChannels[ApplicationState.Grid1Config.GridType][number] = cameraContainer.Description.Id;
            ApplicationState.SaveGridConfig();
            _brirarel.UpdateCameras();
        }

        /// <summary>
        /// Detaches the stream, then blanks and deselects the container, then drops its grid entry
        /// and saves the config.
        /// </summary>
        private void StopAndRemoveChannel(ChannelContainer cc, int number)
        {
            if (cc.Description != null)
            {
                StopCamera(cc);
            }
            cc.HidePicture();
            cc.Description = null;
            cc.Selected = false;
            _brirarel.UpdateCameras();
            ApplicationState.Grid1Config.GridsChannels[ApplicationState.Grid1Config.GridType].Remove(number);
            ApplicationState.SaveGridConfig();
        }

        private void StopCamera(ChannelContainer cc)
        {
            // Keyed by LastChannelId rather than Description, so it still releases the right
            // channel after Description has been replaced or set to null.
            if (cc == null || cc.LastChannelId == Guid.Empty)
            {
                return;
            }
            var camera = _brirarel.GetFrameChannel(cc.LastChannelId);
            camera.FullDetachFromQueue(cc.Id);
        }

        private void ChannelContainer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A second click with ClickCount of 2 or more is ignored; the first click of a double
            // click has already toggled selection.
            if (e.ClickCount >= 2)
            {
                return;
            }
            var cameraContainer = sender as ChannelContainer;
            if (cameraContainer == null)
            {
                return;
            }
            // Selection applies only to ordinary grid cells, not to full-screen, archive or
            // preview containers.
            if (cameraContainer.FullScreenMode || cameraContainer.ArchiveMode || cameraContainer.PreviewMode)
            {
                return;
            }
            // Every container is deselected, then the clicked one is toggled from its earlier
            // state, so at most one stays selected. Clicking a selected cell deselects everything,
            // and a cell with no description cannot be selected.
            var oldSelected = cameraContainer.Selected;
            foreach (var cont in _cameras)
            {
                cont.Selected = false;
            }
            if (cameraContainer.Description != null)
            {
                cameraContainer.Selected = !(oldSelected);
            }
        }

        private void ClearEventHandles()
        {
            if (_cameras == null)
            {
                return;
            }
            foreach (var cont in _cameras)
            {
                cont.ChangeChannelRequested -= ChannelContainer_ChangeChannelRequested;
                cont.MouseLeftButtonDown -= ChannelContainer_MouseLeftButtonDown;
                RemoveSetPictureHandler(cont);
                // Besides unsubscribing and detaching, each container's own Stop is called.
                cont.Stop();
            }
        }
    }
}
