/*
 * Tests login and live streaming through BrirarelManager and FrameReceiver against a
 * StandInServer: the configuration and each failed-login result, logins with URL-reserved
 * characters, receiver restarts, live MJPEG and its sessions, sound and info queues, and H.264
 * start and refusal. Most tests share the class fixture; the live-video test starts its own server
 * so that the session counts it checks hold only its own sessions. Channels are attached per cell,
 * sent with UpdateCameras, and detached and sent again at the end of each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CydaTra;
using CydaTra.BrirarelManagerFiles;
using CydaTra.ConfigObjects;
using CydaTra.PTZ;
using CydaTra.Utils;
using Xunit;

namespace Tests
{
    public class CydaTraLiveTests : IClassFixture<StandInServer>
    {
        private readonly StandInServer _server;

        public CydaTraLiveTests(StandInServer server)
        {
            _server = server;
        }

        [Fact]
        public void LoginGivesTheConfigurationOrTheReasonItFailed()
        {
            var creator = PlatformDependentCreator.Instance;
            var ok = StandInServer.Login(creator.GetBrirarelManager(), _server.Server.Port, "admin", "admin");
            Assert.Equal(ConfigLoadedEventArgs.StatusResult.Ok, ok.Result);
            var config = ok.ServerConfig;
            Assert.Equal(2, config.Servers.Count);
            Assert.Equal(5, config.AvailableChannels.Count);
            // Roof must be left out of the available channels.
            Assert.DoesNotContain(config.AvailableChannels, c => c.Id == StandInServer.Roof);
            var parking = config.AvailableChannels.Single(c => c.Id == StandInServer.Parking);
            Assert.Equal(VideoStreamFormats.H264, parking.MainStreamFormat);
            Assert.Equal(180, parking.GetRotationDegree());
            var lobby = config.AvailableChannels.Single(c => c.Id == StandInServer.Lobby4K);
            Assert.Equal(VideoStreamFormats.MJPEG, lobby.AlternativeStreamFormat);
            Assert.True(config.AvailableChannels.Single(c => c.Id == StandInServer.Entrance).IsSoundOn);
            // The security tree keeps the order of the server's data: two children under the root,
            // five channels across the tree, and Parking under the first child's first child.
            Assert.Equal(new[] { "Main building", "Warehouse" }, config.RootSecObject.ChildSecObjects.Select(o => o.Name));
            Assert.Equal(5, config.RootSecObject.GetChildChannels().Count);
            Assert.Equal(new[] { StandInServer.Parking }, config.RootSecObject.ChildSecObjects[0].ChildSecObjects[0].ChildChannels);
            Assert.Equal("Operators", config.UserGroup.Name);
            // The group name comes from the user's Group, and CanPTZ is true because
            // BuildUserGroup writes every right as true.
            Assert.True(config.UserGroup.CanPTZ);

            Assert.Equal(ConfigLoadedEventArgs.StatusResult.IncorrectLogin,
                StandInServer.Login(creator.GetBrirarelManager(), _server.Server.Port, "admin", "wrong").Result);
            // Besides the group name, the only per-user value BuildUserGroup writes is
            // CanGetTranscodedVideoFromMobileServer, taken from the user's Mobile flag.
            Assert.Equal(ConfigLoadedEventArgs.StatusResult.MobileDenied,
                StandInServer.Login(creator.GetBrirarelManager(), _server.Server.Port, "guard", "guard").Result);
            Assert.Equal(ConfigLoadedEventArgs.StatusResult.Fail,
                StandInServer.Login(creator.GetBrirarelManager(), BrirarelServer.Server.FindFreePort(), "admin", "admin").Result);
        }

        [Fact]
        public void ALoginWithReservedCharactersIsUnderstoodByEveryRequest()
        {
            // The user is added to the shared fixture's list at run time; &, #, + and the space
            // all have a meaning in a URL query, so every request carrying the login must escape
            // it.
            _server.Server.Site.Users.Add(new BrirarelServer.User { Login = "R&D #1+2", Password = "night", Group = "Operators", Mobile = true });
            var manager = PlatformDependentCreator.Instance.GetBrirarelManager();
            Assert.Equal(ConfigLoadedEventArgs.StatusResult.Ok, StandInServer.Login(manager, _server.Server.Port, "R&D #1+2", "night").Result);

            var entrance = manager.GetFrameChannel(StandInServer.Entrance);
            var cell = Guid.NewGuid();
            var queue = new VideoSoundQueue();
            entrance.AttachVideoQueue(cell, queue, null, 320, 240, false, 10);
            manager.UpdateCameras();
            Assert.NotNull(StandInServer.WaitFor(queue, f => true));
            entrance.FullDetachFromQueue(cell);
            manager.UpdateCameras();

            var fragments = new ManualResetEvent(false);
            // Live video, archive fragments and PTZ capabilities go through different requests,
            // and each must reach the server with the login intact.
            manager.GetArchiveFragments(StandInServer.Entrance, (sender, args) => fragments.Set(), DateTime.UtcNow.AddDays(-30), DateTime.UtcNow);
            Assert.True(fragments.WaitOne(10000));
            var gotCaps = new ManualResetEvent(false);
            var ptz = new PtzRequester(manager, manager.ServerConfig.AvailableChannels.Single(c => c.Id == StandInServer.Parking));
            ptz.GotPtzCaps += (sender, args) => gotCaps.Set();
            Assert.True(gotCaps.WaitOne(10000) || ptz.PtzCapabilities != null);
        }

        [Fact]
        public void AReceiverStartedAgainReadsOnlyItsNewSession()
        {
            var manager = _server.LoginAsAdmin();
            // The receiver is built directly on the data URL, with no manager attaching channels.
            var receiver = new FrameReceiver { Source = new Uri(manager.GetServerUrlByServerId(Guid.Empty) + "/data?login=admin&password=" + manager.Password) };
            var sessions = new List<Guid>();
            var started = new AutoResetEvent(false);
            receiver.Started += (sender, args) =>
            {
                // The list is locked because the test thread reads it at the end.
                lock (sessions)
                {
                    sessions.Add(receiver.SessionId);
                }
                started.Set();
            };
            receiver.Start();
            Assert.True(started.WaitOne(10000));
            receiver.Stop();
            Thread.Sleep(500);
            // After a stop the second start must raise Started again with a new session id, so the
            // receiver does not go on reading the first session.
            receiver.Start();
            Assert.True(started.WaitOne(10000));
            Thread.Sleep(500);
            receiver.Stop();
            lock (sessions)
            {
                Assert.Equal(2, sessions.Count);
                Assert.NotEqual(sessions[0], sessions[1]);
            }
        }

        [Fact]
        public void LiveVideoComesWithTheCurrentQueryAndStopsWhenDetached()
        {
            // A server of its own keeps sessions opened by other tests out of its session count,
            // and is disposed at the end.
            using (var server = new StandInServer())
            {
                LiveVideo(server);
            }
        }

        private static void LiveVideo(StandInServer server)
        {
            var manager = server.LoginAsAdmin();
            var entrance = manager.GetFrameChannel(StandInServer.Entrance);
            var warehouse = manager.GetFrameChannel(StandInServer.Warehouse);
            Guid entranceCell = Guid.NewGuid(), warehouseCell = Guid.NewGuid();
            var entranceQueue = new VideoSoundQueue();
            var warehouseQueue = new VideoSoundQueue();
            entrance.AttachVideoQueue(entranceCell, entranceQueue, null, 320, 240, false, 10);
            warehouse.AttachVideoQueue(warehouseCell, warehouseQueue, null, 320, 240, false, 10);
            manager.UpdateCameras();

            var frame = StandInServer.WaitFor(entranceQueue, f => true);
            Assert.NotNull(frame);
            Assert.Equal(StandInServer.Entrance, frame.ChannelId);
            // A live frame carries the channel's real-time query id, a JPEG start-of-image marker
            // at its front and a time within 10 s of now.
            Assert.Equal(entrance.RealTimeQueryId, frame.QueryId);
            Assert.True(frame.IsMjpegFrame());
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, frame.Frame.Take(2));
            Assert.False(frame.IsArchive);
            Assert.True((DateTime.UtcNow - frame.TimeStamp).TotalSeconds < 10);
            Assert.NotNull(StandInServer.WaitFor(warehouseQueue, f => f.ChannelId == StandInServer.Warehouse));
            // One server session for each attached channel.
            Assert.Equal(2, server.Server.SessionCount);

            entrance.FullDetachFromQueue(entranceCell);
            manager.UpdateCameras();
            // The first pause lets the stop take effect, clearing drops frames already queued, and
            // the second pause shows that Entrance gets no more while Warehouse still does.
            Thread.Sleep(500);
            entranceQueue.Clear();
            warehouseQueue.Clear();
            Thread.Sleep(700);
            Assert.Equal(0, entranceQueue.Count);
            Assert.True(warehouseQueue.Count > 0);

            warehouse.FullDetachFromQueue(warehouseCell);
            manager.UpdateCameras();
            Thread.Sleep(500);
            // Detaching the last channel leaves the server with no session.
            Assert.Equal(0, server.Server.SessionCount);
        }

        [Fact]
        public void SoundAndInfoMessagesReachTheirQueues()
        {
            var manager = _server.LoginAsAdmin();
            var entrance = manager.GetFrameChannel(StandInServer.Entrance);
            var backDoor = manager.GetFrameChannel(StandInServer.BackDoor);
            Guid cell = Guid.NewGuid();
            var sound = new FrameQueue<SoundFrameInfo>();
            var info = new FrameQueue<string>();
            entrance.AttachVideoQueue(cell, new VideoSoundQueue(), null, 0, 0, true, 10);
            entrance.AttachSoundQueue(cell, sound);
            // BackDoor is attached with an info queue, which must receive a text containing
            // NoConnection.
            backDoor.AttachVideoQueue(cell, new VideoSoundQueue(), info);
            manager.UpdateCameras();

            var soundFrame = StandInServer.WaitFor(sound, f => true);
            Assert.NotNull(soundFrame);
            Assert.Equal("audio/g711u", soundFrame.ContentType);
            // G.711 µ-law takes one byte per sample at 8000 samples a second, so 800 bytes carry
            // 0.1 s of sound.
            Assert.Equal(800, soundFrame.Frame.Length);
            Assert.Contains("NoConnection", StandInServer.WaitFor(info, s => true));

            entrance.FullDetachFromQueue(cell);
            backDoor.FullDetachFromQueue(cell);
            manager.UpdateCameras();
        }

        [Fact]
        public void H264StartsWithAnIndependentFrameAndTooLargeVideoIsRefused()
        {
            var manager = _server.LoginAsAdmin();
            var parking = manager.GetFrameChannel(StandInServer.Parking);
            var lobby = manager.GetFrameChannel(StandInServer.Lobby4K);
            Guid cell = Guid.NewGuid();
            var parkingQueue = new FrameQueue<FrameInfo>();
            var notSupported = new ManualResetEvent(false);
            lobby.VideoNotSupported += (sender, args) => notSupported.Set();
            parking.AttachVideoQueue(cell, parkingQueue, null, 0, 0, false, 10);
            lobby.AttachVideoQueue(cell, new FrameQueue<FrameInfo>(), null, 0, 0, true, 10);
            manager.UpdateCameras();

            // Frames are skipped until the first H.264 one, which must be independent so a decoder
            // can start from it; its SPS gives a width of 160.
            var first = StandInServer.WaitFor(parkingQueue, f => f.ContentType.StartsWith("video/h264"));
            Assert.NotNull(first);
            Assert.True(first.IsIndependentFrame());
            Assert.Equal(160, H264SpsHelper.Read(first.Frame).Width);
            // The 4K lobby channel is attached but refused, which shows only as the
            // VideoNotSupported event.
            Assert.True(notSupported.WaitOne(10000));

            parking.FullDetachFromQueue(cell);
            lobby.FullDetachFromQueue(cell);
            manager.UpdateCameras();
        }
    }
}
