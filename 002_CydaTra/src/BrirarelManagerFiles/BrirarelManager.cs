/*
 * Keeps the login details and server configuration, owns the per-channel FrameChannel objects, and
 * routes frames and info messages from frame receivers to them. GetConfigAsync must run first and
 * its ConfigLoadedEvent must report Ok, because GetFrameChannel and GetArchiveFragments look
 * channels up in ServerConfig. Receivers whose events are wired to frameReceiver_FrameReady and
 * frameReceiver_InfoReady feed only channels already created by GetFrameChannel. Bursts of
 * UpdateCamerasWithDelay calls collapse into one UpdateCameras run on a timer thread. Because
 * frame events and updates can come from other threads, FrameChannels is locked on every access.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using CydaTra.Utils;

namespace CydaTra.BrirarelManagerFiles
{
    /// <summary>
    /// Вход на сервер, каналы кадров и приёмники кадров серверов
    /// </summary>
    public abstract class BrirarelManager
    {
        /// <summary>
        /// Quiet period counted from the first call of a burst: for example, calls at 0, 100 and
        /// 250 ms give one UpdateCameras run at about 300 ms.
        /// </summary>
        private const int UpdateDelayMs = 300;

        /// <summary>
        /// Keyed by channel id and filled lazily by GetFrameChannel; read under lock(FrameChannels)
        /// because frame events arrive on receiver threads.
        /// </summary>
        protected readonly Dictionary<Guid, FrameChannel> FrameChannels = new Dictionary<Guid, FrameChannel>();

        protected readonly Dictionary<Guid, FrameReceiver> FrameReceivers = new Dictionary<Guid, FrameReceiver>();

        private readonly object _updateLocker = new object();
        /// <summary>
        /// Non-null only while an update is pending; read and written only under _updateLocker.
        /// </summary>
        private Timer _updateTimer;
        private string _host;
        private string _port;

        public string Username { get; private set; }

        public string Password { get; private set; }

        public ServerConfig ServerConfig { get; private set; }

        public event EventHandler<ConfigLoadedEventArgs> ConfigLoadedEvent;

        public void GetConfigAsync(string host, string port, string login, string company, string passwordHash)
        {
            // Host and port are kept for GetServerUrlByServerId, which builds every server URL
            // from them.
            _host = host;
            _port = port;
            Username = login;
            Password = passwordHash;
            IConfigLoader loader = PlatformDependentCreator.Instance.GetConfigLoader();
            // The result arrives through ConfigLoader_ConfigLoaded, which stores the config and
            // re-raises the event to this class's subscribers.
            loader.ConfigLoaded += ConfigLoader_ConfigLoaded;
            loader.GetConfigAsync(host, port, login, company, passwordHash);
        }

        private void ConfigLoader_ConfigLoaded(object sender, ConfigLoadedEventArgs args)
        {
            // ServerConfig is replaced only on Ok; on any other result the previous config stays,
            // and subscribers still get the failing args.
            if (args.Result == ConfigLoadedEventArgs.StatusResult.Ok)
            {
                ServerConfig = args.ServerConfig;
            }
            EventHandler<ConfigLoadedEventArgs> handler = ConfigLoadedEvent;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Видео всех серверов принимается через сервер, на который выполнен вход
        /// </summary>
        public string GetServerUrlByServerId(Guid serverId)
        {
            return string.Format("http://{0}:{1}", _host, _port);
        }

        public FrameChannel GetFrameChannel(Guid channelId)
        {
            lock (FrameChannels)
            {
                FrameChannel channel;
                // Creates the channel on first request from its description in ServerConfig; First
                // throws InvalidOperationException when the id is not among AvailableChannels, and
                // nothing is added in that case.
                if (!FrameChannels.TryGetValue(channelId, out channel))
                {
                    var description = ServerConfig.AvailableChannels.First(c => c.Id == channelId);
                    channel = new FrameChannel(description) { ChannelId = channelId };
                    FrameChannels.Add(channelId, channel);
                }
                return channel;
            }
        }

        /// <summary>
        /// Запрашивает у сервера канала записанные в архив интервалы между from и to (UTC) и передаёт их callback
        /// </summary>
        public void GetArchiveFragments(Guid channelId, GotArchiveFragmentsEventHandler callback, DateTime from, DateTime to)
        {
            // Uses the same lookup as GetFrameChannel, so it needs a loaded ServerConfig and a
            // known channel id.
            var channel = ServerConfig.AvailableChannels.First(c => c.Id == channelId);
            // Login, password and both times are escaped. from and to are formatted with
            // WebSlUtils.TimestampFormat under the invariant culture, so the query text does not
            // depend on the user's locale.
            var uri = new Uri(string.Format("{0}/archive?login={1}&password={2}&channelid={3}&from={4}&to={5}",
                GetServerUrlByServerId(channel.AttachedToServer), Uri.EscapeDataString(Username), Uri.EscapeDataString(Password), channelId,
                Uri.EscapeDataString(from.ToString(WebSlUtils.TimestampFormat, CultureInfo.InvariantCulture)),
                Uri.EscapeDataString(to.ToString(WebSlUtils.TimestampFormat, CultureInfo.InvariantCulture))));
            WebGet.Start(uri, answer =>
            {
                // A null answer ends here, and callback is never called.
                if (answer == null)
                {
                    return;
                }
                // Each Fragment element needs StartTime and EndTime attributes that parse as
                // DateTime; both are converted to UTC to match from and to.
                var fragments = XElement.Parse(answer).Elements("Fragment").Select(f => new ArchiveFragment
                {
                    StartTime = ((DateTime)f.Attribute("StartTime")).ToUniversalTime(),
                    EndTime = ((DateTime)f.Attribute("EndTime")).ToUniversalTime()
                }).ToList();
                callback(this, new GotArchiveFragmentsEventArgs { ChannelId = channelId, FromTime = from, ToTime = to, Fragments = fragments });
            });
        }

        public abstract void UpdateCameras();

        /// <summary>
        /// Обновляет запросы к серверам через UpdateDelayMs; вызовы за это время объединяются в одно обновление
        /// </summary>
        public void UpdateCamerasWithDelay()
        {
            lock (_updateLocker)
            {
                // A pending timer absorbs this call; the lock stops two threads from both creating
                // a timer.
                if (_updateTimer != null)
                {
                    return;
                }
                // One-shot timer: it fires once after UpdateDelayMs and never repeats, because the
                // period is Timeout.Infinite.
                _updateTimer = new Timer(UpdateTimer_Tick, null, UpdateDelayMs, Timeout.Infinite);
            }
        }

        private void UpdateTimer_Tick(object state)
        {
            lock (_updateLocker)
            {
                // The timer is cleared before UpdateCameras runs, so calls made during the update
                // schedule a new run instead of being absorbed into this one.
                _updateTimer.Dispose();
                _updateTimer = null;
            }
            // Exceptions are logged here rather than left to escape on the timer thread.
            try
            {
                UpdateCameras();
            }
            catch (Exception ex)
            {
                SLogger.LogException(ex);
            }
        }

        protected void frameReceiver_FrameReady(object source, FrameReadyEventArgs args)
        {
            // Frames for channels never created through GetFrameChannel are dropped.
            FrameChannel channel = FindChannel(args.Frame.ChannelId);
            if (channel == null)
            {
                return;
            }
            // Frames of type SoundFrameInfo go to the sound path; every other frame goes to video.
            var soundFrame = args.Frame as SoundFrameInfo;
            if (soundFrame != null)
            {
                channel.SetSoundFrame(soundFrame);
            }
            else
            {
                channel.SetVideoFrame(args.Frame);
            }
        }

        protected void frameReceiver_InfoReady(object source, RawChannelInfoEventArgs args)
        {
            FrameChannel channel = FindChannel(args.ChannelId);
            if (channel != null)
            {
                channel.SetInfoMessage(args.Info);
            }
        }

        /// <summary>
        /// Only looks up; unlike GetFrameChannel it never creates a channel, and it returns null
        /// for unknown ids.
        /// </summary>
        private FrameChannel FindChannel(Guid channelId)
        {
            lock (FrameChannels)
            {
                FrameChannel channel;
                FrameChannels.TryGetValue(channelId, out channel);
                return channel;
            }
        }
    }
}
