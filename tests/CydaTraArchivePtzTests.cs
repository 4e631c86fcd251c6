/*
 * Tests archive fragments, archive playback and PTZ control through BrirarelManager against the
 * StandInServer fixture, which xUnit shares among all tests of the class. Expected times are
 * offsets from Recorded: the asserts imply Entrance frames every half second from 0 to 4.5 s and
 * from 60 to 62 s, with a gap between. Fragments and Play turn the callback and queue APIs into
 * blocking calls with timeouts. The PTZ test reads the server's Ptz state object directly to see
 * what each command changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CydaTra;
using CydaTra.BrirarelManagerFiles;
using CydaTra.PTZ;
using CydaTra.Utils;
using Xunit;

namespace Tests
{
    public class CydaTraArchivePtzTests : IClassFixture<StandInServer>
    {
        private static readonly DateTime Recorded = new DateTime(2026, 12, 1, 10, 0, 0, DateTimeKind.Utc);

        private readonly StandInServer _server;

        public CydaTraArchivePtzTests(StandInServer server)
        {
            _server = server;
        }

        /// <summary>
        /// The handler stores the arguments and sets the event; a reply that takes longer than 10 s
        /// fails the assert.
        /// </summary>
        private static GotArchiveFragmentsEventArgs Fragments(BrirarelManager manager, DateTime from, DateTime to)
        {
            GotArchiveFragmentsEventArgs result = null;
            var done = new ManualResetEvent(false);
            manager.GetArchiveFragments(StandInServer.Entrance, (source, args) =>
            {
                result = args;
                done.Set();
            }, from, to);
            Assert.True(done.WaitOne(10000));
            return result;
        }

        /// <summary>
        /// Each call uses a fresh cell id and collects up to count frames, stopping early once no
        /// frame comes within 3 s, so a short result shows up in the callers' sequence asserts.
        /// </summary>
        private static List<FrameInfo> Play(BrirarelManager manager, Guid channelId, DateTime start, bool forward, bool oneFrameOnly, int count)
        {
            var channel = manager.GetFrameChannel(channelId);
            var queue = new VideoSoundQueue();
            var cell = Guid.NewGuid();
            channel.AttachVideoArchiveQueue(cell, queue, start, 4, forward, oneFrameOnly);
            manager.UpdateCameras();
            var frames = new List<FrameInfo>();
            FrameInfo frame;
            while (frames.Count < count && (frame = StandInServer.WaitFor(queue, f => true, 3000)) != null)
            {
                frames.Add(frame);
            }
            Assert.All(frames, f => Assert.True(f.IsArchive));
            // Detaching and sending the update again releases the channel on the shared server
            // before the next call or test.
            channel.FullDetachFromQueue(cell);
            manager.UpdateCameras();
            return frames;
        }

        [Fact]
        public void FragmentsShowTheGapInTheRecordings()
        {
            var manager = _server.LoginAsAdmin();
            // A window from one minute before to two after covers both recordings: the first ends
            // at its last frame, 4.5 s, the second at 62 s.
            var all = Fragments(manager, Recorded.AddMinutes(-1), Recorded.AddMinutes(2));
            Assert.Equal(StandInServer.Entrance, all.ChannelId);
            Assert.Equal(new[] { Recorded, Recorded.AddMinutes(1) }, all.Fragments.Select(f => f.StartTime));
            Assert.Equal(new[] { Recorded.AddSeconds(4.5), Recorded.AddMinutes(1).AddSeconds(2) }, all.Fragments.Select(f => f.EndTime));

            // Fragment bounds are cut to the window: the first now starts at 2 s instead of 0, the
            // second ends at 61 s instead of 62.
            var clipped = Fragments(manager, Recorded.AddSeconds(2), Recorded.AddSeconds(61));
            Assert.Equal(new[] { Recorded.AddSeconds(2), Recorded.AddMinutes(1) }, clipped.Fragments.Select(f => f.StartTime));
            Assert.Equal(Recorded.AddSeconds(61), clipped.Fragments[1].EndTime);

            // 10 to 50 s lies wholly in the gap, so no fragment is given.
            Assert.Empty(Fragments(manager, Recorded.AddSeconds(10), Recorded.AddSeconds(50)).Fragments);
        }

        [Fact]
        public void ArchivePlaysForwardsAndBackwardsFromTheStartTime()
        {
            var manager = _server.LoginAsAdmin();
            var forward = Play(manager, StandInServer.Entrance, Recorded.AddSeconds(1), true, false, 4);
            Assert.Equal(new[] { 1.0, 1.5, 2.0, 2.5 }, forward.Select(f => (f.TimeStamp - Recorded).TotalSeconds));

            // Backwards from 61.2 s the first frame is the last one at or before it, 61.0; after
            // 60.0 playback jumps the gap to 4.5 s, the last frame of the first recording.
            var backward = Play(manager, StandInServer.Entrance, Recorded.AddSeconds(61.2), false, false, 4);
            Assert.Equal(new[] { 61.0, 60.5, 60.0, 4.5 }, backward.Select(f => (f.TimeStamp - Recorded).TotalSeconds));
        }

        [Fact]
        public void OneFrameOnlyGivesOneFrameAndTheAdvancedFrameMovesTheStartTime()
        {
            var manager = _server.LoginAsAdmin();
            // Three frames are asked for but only one may come; from 0.7 s forward it is the next
            // frame, at 1 s, not the earlier one at 0.5.
            var one = Play(manager, StandInServer.Entrance, Recorded.AddSeconds(0.7), true, true, 3);
            Assert.Single(one);
            Assert.Equal(Recorded.AddSeconds(1), one[0].TimeStamp);

            // an H.264 channel asks for one frame through the advanced request
            var parking = manager.GetFrameChannel(StandInServer.Parking);
            var queue = new VideoSoundQueue();
            var cell = Guid.NewGuid();
            parking.AttachVideoArchiveQueue(cell, queue, Recorded.AddSeconds(0.2), 1, true, true);
            manager.UpdateCameras();
            var advanced = StandInServer.WaitFor(queue, f => true);
            // The one frame of an H.264 channel carries the channel's advanced query id, not the
            // real-time one.
            Assert.Equal(parking.AdvancedQueryId, advanced.QueryId);
            Assert.Equal(Recorded.AddSeconds(1), advanced.TimeStamp);
            // After the pause the channel's queried start time must have moved to the frame it
            // got, 1 s, written in WebSlUtilsFormat.
            Thread.Sleep(300);
            Assert.Equal(Recorded.AddSeconds(1).ToString(WebSlUtilsFormat), parking.GetQueriedChannels().Single().starttime);
            parking.FullDetachFromQueue(cell);
            manager.UpdateCameras();
        }

        /// <summary>
        /// Day.month.year, hour without a leading zero, then milliseconds, matching the starttime
        /// strings the assert below compares.
        /// </summary>
        private const string WebSlUtilsFormat = "dd.MM.yyyy H:mm:ss.fff";

        [Fact]
        public void PtzRequesterGetsCapabilitiesAndPresetsAndCommandsTheCamera()
        {
            var manager = _server.LoginAsAdmin();
            var gotCaps = new ManualResetEvent(false);
            var ptz = new PtzRequester(manager, manager.ServerConfig.AvailableChannels.Single(c => c.Id == StandInServer.Parking));
            ptz.GotPtzCaps += (sender, args) => gotCaps.Set();
            // The capabilities may arrive before the handler is attached, so capabilities already
            // set also pass.
            Assert.True(gotCaps.WaitOne(10000) || ptz.PtzCapabilities != null);
            Assert.True(ptz.PtzCapabilities.ZoomSupports);
            Assert.True(ptz.PtzCapabilities.SupportedStepMoveDirections.HasFlag(Gardalor.PanTiltDirection.Left));
            Assert.False(ptz.PtzCapabilities.SupportedStepMoveDirections.HasFlag(Gardalor.PanTiltDirection.LeftTop));
            // Step moves and continuous moves have separate direction sets: LeftTop is missing
            // from the first but present in the second.
            Assert.True(ptz.PtzCapabilities.SupportedContiniousMoveDirections.HasFlag(Gardalor.PanTiltDirection.LeftTop));
            Assert.Equal(new[] { "Gate", "Cars" }, ptz.Presets);

            // Pan, tilt and focus start at 0, zoom at 1, autofocus on and preset -1, as the Ptz
            // class sets them.
            var state = _server.Server.Site.Channels[StandInServer.Parking].Ptz;
            ptz.Move(10, -10);
            ptz.Move(0, -10);
            ptz.Stop();
            ptz.Zoom(1);
            // Only the last command is waited for; the pan and tilt asserts expect both moves to
            // have added up by then, to pan -20 and tilt 10, and Zoom(1) to take zoom from 1 to 2.
            WaitUntil(() => state.Zoom == 2);
            Assert.Equal(10, state.Tilt);
            Assert.Equal(-20, state.Pan);
            ptz.GoHome();
            WaitUntil(() => state.Zoom == 1);
            Assert.Equal(0, state.Pan);
            // Index 1 is the second preset, Cars; the server must take the pan and tilt stored
            // with it.
            ptz.GoToPreset(1);
            WaitUntil(() => state.Preset == 1);
            Assert.Equal(-45, state.Pan);
            Assert.Equal(-20, state.Tilt);
            ptz.StartChangeFocus(-1);
            WaitUntil(() => !state.AutoFocus);
            ptz.SetAutoFocus();
            WaitUntil(() => state.AutoFocus);

            // Entrance has no PTZ, so no event is awaited: after a fixed pause the capabilities
            // stay null and the preset list is empty, not null.
            var none = new PtzRequester(manager, manager.ServerConfig.AvailableChannels.Single(c => c.Id == StandInServer.Entrance));
            Thread.Sleep(500);
            Assert.Null(none.PtzCapabilities);
            Assert.Empty(none.Presets);
        }

        /// <summary>
        /// Polls every 10 ms for up to 10 s; the last assert evaluates the condition again, so a
        /// timeout fails the test.
        /// </summary>
        private static void WaitUntil(Func<bool> condition)
        {
            var start = Environment.TickCount;
            while (!condition() && Environment.TickCount - start < 10000)
            {
                Thread.Sleep(10);
            }
            Assert.True(condition());
        }
    }
}
