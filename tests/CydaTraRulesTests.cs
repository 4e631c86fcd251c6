/*
 * Exercises CydaTra's client side: how a FrameChannel turns its attached video, sound and archive
 * queues into query parameter sets, how frames keep flowing while viewers come and go, how a
 * configuration answer is decoded or rejected, how queues and the FrameBuffer trim and order
 * frames, how flow statistics age out old samples, and how SPS headers, timestamps and G.711 µ-law
 * code words are read. Jpeg builds tiny frames whose single byte identifies them in assertions.
 * LoginToRawServer plays a scripted HTTP answer over a loopback socket and logs in through
 * StandInServer.Login. Hex turns the inline SPS text into bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CydaTra;
using CydaTra.BrirarelManagerFiles;
using CydaTra.ConfigObjects;
using CydaTra.Sound;
using CydaTra.Stat;
using CydaTra.Utils;
using Xunit;

namespace Tests
{
    public class CydaTraRulesTests
    {
        /// <summary>
        /// Builds a one-byte JPEG frame whose byte n is its identity in later assertions; Received
        /// and TimeStamp are both set to the given time, so a frame's age is controlled by that
        /// argument alone.
        /// </summary>
        private static FrameInfo Jpeg(int n, DateTime received)
        {
            return new FrameInfo { ContentType = "image/jpeg", Frame = new byte[] { (byte)n }, Received = received, TimeStamp = received };
        }

        [Fact]
        public void FrameChannelBuildsQueryParametersFromItsSubscribers()
        {
            // Both stream formats are MJPEG here, so the live query's stream type and raw-H.264
            // flag come out of the MJPEG branch.
            var mjpeg = new FrameChannel(new ChannelDescription { MainStreamFormat = VideoStreamFormats.MJPEG, AlternativeStreamFormat = VideoStreamFormats.MJPEG })
                { ChannelId = Guid.NewGuid() };
            Guid small = Guid.NewGuid(), full = Guid.NewGuid();
            // With a 320x240, 5 fps, windowed subscriber and a 1280x720, 12 fps, full-screen one
            // attached, the single live query asserted below carries the full-screen subscriber's
            // 1280, 720, "on" and 12.
            mjpeg.AttachVideoQueue(small, new VideoSoundQueue(), new FrameQueue<string>(), 320, 240, false, 5);
            mjpeg.AttachVideoQueue(full, new VideoSoundQueue(), null, 1280, 720, true, 12);
            Guid queryBeforeSound = mjpeg.RealTimeQueryId;
            mjpeg.AttachSoundQueue(full, new FrameQueue<SoundFrameInfo>());
            var queried = mjpeg.GetQueriedChannels();

            // A live MJPEG channel yields exactly two queries: the real-time one, then an info
            // channel identified by InfoQueryId.
            Assert.Equal(2, queried.Count);
            var live = queried[0];
            Assert.Equal("on", live.fullscreen);
            Assert.Equal("1280", live.resolutionx);
            Assert.Equal("720", live.resolutiony);
            Assert.Equal("12", live.fps);
            Assert.Equal("on", live.sound);
            Assert.Equal("g711u", live.soundformat);
            Assert.NotEqual(queryBeforeSound, live.QueryId);
            Assert.Equal(mjpeg.RealTimeQueryId, live.QueryId);
            // Although main and alternative are both MJPEG, the query asks for the alternative
            // stream and no raw H.264.
            Assert.Equal("false", live.rawh264);
            Assert.Equal("alternative", live.streamtype);
            Assert.Equal("true", queried[1].isinfochannel);
            Assert.Equal(mjpeg.InfoQueryId, queried[1].QueryId);

            // With an H.264 main stream the live query asks for raw H.264 from the main stream,
            // and the second entry becomes the advanced query: one frame only, not raw, not
            // archive.
            var h264 = new FrameChannel(new ChannelDescription { MainStreamFormat = VideoStreamFormats.H264 }) { ChannelId = Guid.NewGuid() };
            h264.AttachVideoQueue(full, new VideoSoundQueue(), null, 0, 0, true);
            queried = h264.GetQueriedChannels();
            Assert.Equal("true", queried[0].rawh264);
            Assert.Equal("main", queried[0].streamtype);
            var advanced = queried[1];
            Assert.Equal(h264.AdvancedQueryId, advanced.QueryId);
            Assert.Equal("true", advanced.oneframeonly);
            Assert.Equal("false", advanced.rawh264);
            Assert.False(advanced.IsArchive);

            // DisableH264 forces the channel back to a non-raw alternative stream even though only
            // the main format is set; exactly one entry lacks the info flag.
            var disabled = new FrameChannel(new ChannelDescription { MainStreamFormat = VideoStreamFormats.H264, DisableH264 = true }) { ChannelId = Guid.NewGuid() };
            disabled.AttachVideoQueue(full, new VideoSoundQueue());
            queried = disabled.GetQueriedChannels();
            Assert.Single(queried.Where(q => q.isinfochannel == null));
            Assert.Equal("false", queried[0].rawh264);
            Assert.Equal("alternative", queried[0].streamtype);

            var archive = new FrameChannel(new ChannelDescription { MainStreamFormat = VideoStreamFormats.MJPEG }) { ChannelId = Guid.NewGuid() };
            // An archive subscriber replaces the real-time query: the list holds exactly one
            // entry, the archive query, and it carries the sound request.
            archive.AttachVideoArchiveQueue(full, new VideoSoundQueue(), DateTime.UtcNow);
            archive.AttachSoundQueue(full, new FrameQueue<SoundFrameInfo>());
            Guid realTime = archive.RealTimeQueryId;
            var played = archive.GetQueriedChannels().Single();
            Assert.Equal("on", played.sound);
            Assert.Equal(archive.ArchiveQueryId, played.QueryId);
            Assert.Equal(realTime, archive.RealTimeQueryId);
        }

        [Fact]
        public void FramesReachViewersWhileOthersAttachAndDetach()
        {
            // Buffering is off so frames set on the channel are expected to reach the viewer
            // without a buffering stage.
            var channel = new FrameChannel(new ChannelDescription { MainStreamFormat = VideoStreamFormats.MJPEG }) { ChannelId = Guid.NewGuid(), IsBufferingOn = false };
            var viewer = new VideoSoundQueue();
            channel.AttachVideoQueue(Guid.NewGuid(), viewer);
            var end = DateTime.UtcNow.AddMilliseconds(500);
            // For half a second a second thread keeps attaching and fully detaching fresh queues
            // while this thread pushes frames, so any failure from the subscriber set changing
            // during delivery surfaces as an exception.
            var others = new Thread(() =>
            {
                while (DateTime.UtcNow < end)
                {
                    var id = Guid.NewGuid();
                    channel.AttachVideoQueue(id, new VideoSoundQueue());
                    channel.FullDetachFromQueue(id);
                }
            });
            others.Start();
            // The exception is kept rather than rethrown so the other thread is joined before the
            // assertion.
            Exception error = null;
            try
            {
                while (DateTime.UtcNow < end)
                {
                    channel.SetVideoFrame(Jpeg(1, DateTime.UtcNow));
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
            others.Join();
            Assert.Null(error);
            // The viewer attached before the race is never detached, so it must have received
            // frames despite the churn.
            Assert.True(viewer.Count > 0);
        }

        /// <summary>Answers one configuration request with the body parts, sent 200 ms apart, then closes the connection.</summary>
        private static ConfigLoadedEventArgs LoginToRawServer(string headers, params byte[][] parts)
        {
            // Port 0 lets the system pick a free port; Login reads the real one back from
            // LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var answering = new Thread(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var request = new StreamReader(stream, Encoding.ASCII);
                    // Consumes the request up to the blank line ending its headers; ReadLine
                    // returning null on a closed stream also ends the loop.
                    while (!string.IsNullOrEmpty(request.ReadLine()))
                    {
                    }
                    // The caller's header line sits between Content-Type and Connection: close, so
                    // each case chooses between Content-Length and chunked framing.
                    var head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/xml; charset=utf-8\r\n" + headers + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    // Each part is flushed and followed by a 200 ms pause so the client receives
                    // the body in separate reads; disposing the client after the last part closes
                    // the connection.
                    foreach (var part in parts)
                    {
                        stream.Write(part, 0, part.Length);
                        stream.Flush();
                        Thread.Sleep(200);
                    }
                }
            });
            answering.Start();
            try
            {
                return StandInServer.Login(PlatformDependentCreator.Instance.GetBrirarelManager(), ((IPEndPoint)listener.LocalEndpoint).Port, "admin", "admin");
            }
            finally
            {
                // Joining before stopping the listener lets the answering thread finish writing
                // every part.
                answering.Join();
                listener.Stop();
            }
        }

        [Fact]
        public void ConfigurationAnswersAreDecodedWholeOrEndInFail()
        {
            // The channel name is non-ASCII, so it spans multi-byte UTF-8 sequences that the split
            // below can cut.
            var config = Encoding.UTF8.GetBytes("<Configuration><Servers /><Channels><ChannelInfo Id=\"" + Guid.NewGuid() + "\" Name=\"Въезд\" AttachedToServer=\"" +
                Guid.NewGuid() + "\" IsDisabled=\"false\"><Streams /></ChannelInfo></Channels></Configuration>");
            int split = Array.IndexOf(config, (byte)0xD0) + 1; // inside the two bytes of the first letter of the name
            var ok = LoginToRawServer("Content-Length: " + config.Length, config.Take(split).ToArray(), config.Skip(split).ToArray());
            Assert.Equal(ConfigLoadedEventArgs.StatusResult.Ok, ok.Result);
            Assert.Equal("Въезд", ok.ServerConfig.AvailableChannels.Single().Name);

            var broken = Encoding.UTF8.GetBytes("<Configuration><Servers>");
            var foreignGroup = Encoding.UTF8.GetBytes("<Configuration><Servers /><Channels /><RootSecurityObject /><UserGroup xmlns=\"urn:other\"><Name>x</Name></UserGroup></Configuration>");
            // An empty body, a truncated document and a UserGroup in a foreign namespace must each
            // end in Fail rather than a partial configuration.
            Assert.Equal(ConfigLoadedEventArgs.StatusResult.Fail, LoginToRawServer("Content-Length: 0").Result);
            Assert.Equal(ConfigLoadedEventArgs.StatusResult.Fail, LoginToRawServer("Content-Length: " + broken.Length, broken).Result);
            Assert.Equal(ConfigLoadedEventArgs.StatusResult.Fail, LoginToRawServer("Content-Length: " + foreignGroup.Length, foreignGroup).Result);
            // the connection breaks off in the middle of a chunk
            Assert.Equal(ConfigLoadedEventArgs.StatusResult.Fail, LoginToRawServer("Transfer-Encoding: chunked",
                Encoding.ASCII.GetBytes((config.Length + 100).ToString("x") + "\r\n"), config).Result);
        }

        [Fact]
        public void QueuesShrinkToTheNewestFrames()
        {
            // After 15 items the queue holds 11 and its head is "4": the four oldest, 0 to 3, were
            // dropped to keep the newest.
            var queue = new FrameQueue<string>();
            for (int i = 0; i < 15; i++)
            {
                queue.Enqueue(i.ToString());
            }
            Assert.Equal(11, queue.Count);
            Assert.Equal("4", queue.Dequeue());

            // Three frames of one group all stay queued.
            var video = new VideoSoundQueue();
            video.Enqueue(new FrameInfo { ContentType = "video/h264; i-frame", Frame = new byte[] { 1 } });
            video.Enqueue(new FrameInfo { ContentType = "video/h264; p-frame", Frame = new byte[] { 2 } });
            video.Enqueue(new FrameInfo { ContentType = "video/h264; p-frame", Frame = new byte[] { 3 } });
            Assert.Equal(3, video.Count);
            // Once a new i-frame and its p-frame arrive, only those two remain and the head is the
            // new i-frame, so the older group was discarded.
            video.Enqueue(new FrameInfo { ContentType = "video/h264; i-frame", Frame = new byte[] { 4 } });
            video.Enqueue(new FrameInfo { ContentType = "video/h264; p-frame", Frame = new byte[] { 5 } });
            Assert.Equal(2, video.Count);
            Assert.Equal(4, video.Dequeue().Frame[0]);
        }

        [Fact]
        public void FrameBufferKeepsOrderAndDropsStaleFrames()
        {
            var buffer = new FrameBuffer(100);
            var delivered = new List<int>();
            // The callback runs on the buffer's own thread, hence the lock shared with the
            // assertion below.
            buffer.OnFrameBuffered = f => { lock (delivered) delivered.Add(f.Frame[0]); };
            var now = DateTime.UtcNow;
            // Frames 1 and 4 were received five seconds ago and are expected to be dropped as
            // stale; 2, 3 and 5 must come out in the order added.
            buffer.Add(Jpeg(1, now.AddSeconds(-5)));
            buffer.Add(Jpeg(2, now));
            buffer.Add(Jpeg(3, now));
            buffer.Add(Jpeg(4, now.AddSeconds(-5)));
            buffer.Add(Jpeg(5, now));
            // Frames are added before Start; the 600 ms sleep gives the delivery thread time to
            // release them.
            buffer.Start("test");
            Thread.Sleep(600);
            buffer.Stop();
            lock (delivered)
            {
                Assert.Equal(new[] { 2, 3, 5 }, delivered);
            }
        }

        [Fact]
        public void FlowStatisticsKeepTheLastPortions()
        {
            // No samples yet, so the statistics are not actual.
            var ticks = new TickCountFlowStatistics(1000, 5);
            Assert.False(ticks.IsStatisticsActual(1000));
            // Eleven ticks 40 apart give ten gaps of 40, so Avg is 40.
            for (int t = 0; t <= 400; t += 40)
            {
                ticks.Add(t);
            }
            Assert.Equal(40, ticks.Avg);
            // The gap from 400 to 500 is 100, which becomes Max while Min stays 40.
            ticks.Add(500);
            Assert.Equal(100, ticks.Max);
            Assert.Equal(40, ticks.Min);
            Assert.True(ticks.IsStatisticsActual(1000));
            // Gaps after this loop are all 10 (after the 100 from 500 to 600), and Max falls to
            // 10, showing the earlier 100 gaps no longer count.
            for (int t = 600; t <= 2000; t += 10)
            {
                ticks.Add(t);
            }
            Assert.Equal(10, ticks.Max);
            ticks.Clear();
            Assert.Equal(0, ticks.Avg);

            // After 100 and then 1 to 10, Min 5 and Max 10 show only the latest values, 5 through
            // 10, are still counted; 100 and 1 to 4 have aged out.
            var sizes = new DoubleFlowStatistics(10, 2);
            foreach (var v in new double[] { 100, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 })
            {
                sizes.Add(v);
            }
            Assert.Equal(5, sizes.Min);
            Assert.Equal(10, sizes.Max);

            var times = new DateTimeFlowStatistics(1000, 1);
            var start = new DateTime(2026, 1, 1);
            times.Add(start);
            times.Add(start.AddMilliseconds(200));
            times.Add(start.AddMilliseconds(100));
            times.Add(start.AddMilliseconds(400));
            // Avg 250 matches the gaps 200 (0 to 200) and 300 (100 to 400), with the backwards
            // step from 200 to 100 left out of the average.
            Assert.Equal(250, times.Avg);
        }

        [Fact]
        public void SpsGivesTheCroppedPictureSize()
        {
            var channels = Path.Combine(StandInServer.DataFolder, "channels");
            var small = H264SpsHelper.Read(File.ReadAllBytes(Path.Combine(channels, "parking", "main", "01.h264")));
            // 120 is not a multiple of the 16-pixel macroblock, so this height can only come out
            // right if the SPS cropping is applied.
            Assert.Equal(160, small.Width);
            Assert.Equal(120, small.Height);
            var big = H264SpsHelper.Read(File.ReadAllBytes(Path.Combine(channels, "bigh264", "main", "01.h264")));
            Assert.Equal(2560, big.Width);
            Assert.Equal(1440, big.Height);

            // High profile, interlaced (frame_mbs_only_flag = 0), 320x240
            var interlaced = H264SpsHelper.Read(new byte[] { 0, 0, 0, 1 }.Concat(Hex("67640015acd941410fcb808800000300080000030190f8a14cb0")).ToArray());
            // In an interlaced SPS each height map unit covers two macroblock rows, so the reader
            // must double the unit count before cropping to get 240.
            Assert.Equal(320, interlaced.Width);
            Assert.Equal(240, interlaced.Height);

            // A stream whose first unit is not an SPS, and an SPS after a three-byte start code
            // that ends right after its first byte, are both rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => H264SpsHelper.Read(new byte[] { 0, 0, 0, 1, 0x65, 0x88 }));
            Assert.Throws<ArgumentException>(() => H264SpsHelper.Read(new byte[] { 0, 0, 1, 0x67, 0x42 }));
        }

        [Fact]
        public void TimestampsAreReadInOrderOfPreference()
        {
            var utils = PlatformDependentCreator.Instance.GetUtils();
            var time = new DateTime(2026, 12, 1, 10, 0, 5, 250, DateTimeKind.Utc);
            // The first argument is DateTime.ToBinary text; the other two would give different
            // times, so matching proves it is preferred.
            Assert.Equal(time, utils.ParseTimestamp(time.ToBinary().ToString(), "2000-01-01T00:00:00Z", "01.01.2000 0:00:00.000"));
            // An empty first argument falls through to the ISO form; 13:00:05.250 at +03:00
            // becomes 10:00:05.250 UTC.
            Assert.Equal(time, utils.ParseTimestamp("", "2026-12-01T13:00:05.250+03:00", "01.01.2000 0:00:00.000"));
            // With the first two missing the dotted form is used, read day before month, and the
            // result is marked as UTC.
            Assert.Equal(time, utils.ParseTimestamp(null, null, "01.12.2026 10:00:05.250"));
            Assert.Equal(DateTimeKind.Utc, utils.ParseTimestamp(null, null, "01.12.2026 10:00:05.250").Kind);
            // When nothing parses the result is DateTime.MinValue rather than an exception.
            Assert.Equal(DateTime.MinValue, utils.ParseTimestamp("x", "y", "z"));

            RotationModes mode;
            // Enum names match regardless of case; an unknown name returns false.
            Assert.True(utils.TryParseEnum("by180degree", out mode));
            Assert.Equal(RotationModes.By180Degree, mode);
            Assert.False(utils.TryParseEnum("Sideways", out mode));
        }

        [Fact]
        public void G711UCodeWordsDecodeToPcm()
        {
            // Both 0xFF and 0x7F decode to zero, the µ-law positive and negative zero.
            Assert.Equal(0, G711UDecoder.Decode(0xFF));
            Assert.Equal(0, G711UDecoder.Decode(0x7F));
            // 0x00 and 0x80 are the extreme code words, giving -32124 and 32124.
            Assert.Equal(-32124, G711UDecoder.Decode(0x00));
            Assert.Equal(32124, G711UDecoder.Decode(0x80));
            Assert.Equal(-8, G711UDecoder.Decode(0x7E));
            Assert.Equal(924, G711UDecoder.Decode(0xCF));
            // Each code word becomes a 16-bit little-endian sample: -32124 is 0x8284, written 84
            // 82, and 32124 is 0x7D7C, written 7C 7D.
            Assert.Equal(new byte[] { 0x84, 0x82, 0x7C, 0x7D }, G711UDecoder.DecodeToPcm(new byte[] { 0x00, 0x80 }));
        }

        /// <summary>
        /// Converts each pair of hex digits to a byte; an odd trailing digit is ignored by the
        /// integer division.
        /// </summary>
        private static byte[] Hex(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }
    }
}
