/*
 * Logs in to the server, picks a channel, receives a set number of its frames and then detaches.
 * Three waits with 10-second limits drive the flow: the login answer, which comes back through
 * ConfigLoadedEvent and a ManualResetEvent, and then each frame, through the queue's wait handle.
 * The queue is attached under a fresh subscriber Guid and removed with the same Guid, and
 * UpdateCameras is called after each of these two steps.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using CydaTra;
using CydaTra.BrirarelManagerFiles;
using CydaTra.Utils;

namespace CydaTraExample
{
    /// <summary>
    /// Logs in to a video server with the library, lists the channels, asks one for live video,
    /// prints the frames it receives and saves the first JPEG.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Exit codes: 2 for wrong usage, 1 for no answer, a failed login or an unknown channel,
        /// and 0 once the frame loop ends.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: CydaTraExample.exe HOST PORT LOGIN PASSWORD [CHANNEL_NAME] [FRAMES]");
                return 2;
            }
            var manager = PlatformDependentCreator.Instance.GetBrirarelManager();
            ConfigLoadedEventArgs login = null;
            var loggedIn = new ManualResetEvent(false);
            // The handler is subscribed before GetConfigAsync, so an early answer is not lost. It
            // stores e before calling Set, so login is already filled in when WaitOne returns
            // true.
            manager.ConfigLoadedEvent += (sender, e) =>
            {
                login = e;
                loggedIn.Set();
            };
            manager.GetConfigAsync(args[0], args[1], args[2], "", Md5Hash(args[3]));
            if (!loggedIn.WaitOne(10000))
            {
                Console.WriteLine("no answer from the server");
                return 1;
            }
            Console.WriteLine("login: " + login.Result);
            if (login.Result != ConfigLoadedEventArgs.StatusResult.Ok)
            {
                return 1;
            }

            foreach (var channel in manager.ServerConfig.AvailableChannels)
            {
                Console.WriteLine("channel {0} {1,-10} main {2}, alternative {3}, sound {4}", channel.Id, channel.Name,
                    channel.MainStreamFormat, channel.AlternativeStreamFormat, channel.IsSoundOn);
            }
            // Channel names must match exactly (==). With no name given, the first channel is
            // used. Either way the result is null if nothing matches or the list is empty.
            var chosen = args.Length > 4
                ? manager.ServerConfig.AvailableChannels.FirstOrDefault(c => c.Name == args[4])
                : manager.ServerConfig.AvailableChannels.FirstOrDefault();
            if (chosen == null)
            {
                Console.WriteLine("no such channel");
                return 1;
            }
            // int.Parse throws if FRAMES is not an integer.
            int frames = args.Length > 5 ? int.Parse(args[5]) : 10;

            var frameChannel = manager.GetFrameChannel(chosen.Id);
            var queue = new VideoSoundQueue();
            var subscriber = Guid.NewGuid();
            frameChannel.AttachVideoQueue(subscriber, queue, null, 640, 480, false, 10);
            manager.UpdateCameras();

            bool saved = false;
            // The loop has no increment step: it ends after `frames` non-null frames or after 10 s
            // with no signal. A null from Dequeue does not count as a frame.
            for (int received = 0; received < frames && queue.GetWaitHandle().WaitOne(10000);)
            {
                var frame = queue.Dequeue();
                if (frame == null)
                {
                    continue;
                }
                received++;
                Console.WriteLine("frame: channel {0}, {1}, {2} bytes, {3:yyyy-MM-dd HH:mm:ss.fff} UTC",
                    frame.ChannelId, frame.ContentType, frame.Frame.Length, frame.TimeStamp);
                // Only the first MJPEG frame is written, to frame.jpg in the current directory,
                // replacing any earlier file.
                if (!saved && frame.IsMjpegFrame())
                {
                    File.WriteAllBytes("frame.jpg", frame.Frame);
                    Console.WriteLine("saved frame.jpg");
                    saved = true;
                }
            }

            frameChannel.FullDetachFromQueue(subscriber);
            manager.UpdateCameras();
            return 0;
        }

        private static string Md5Hash(string password)
        {
            using (var md5 = MD5.Create())
            {
                // "x2" gives two lowercase hex digits per byte, so the 16-byte MD5 becomes a
                // 32-character string.
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(password)).Select(b => b.ToString("x2")));
            }
        }
    }
}
