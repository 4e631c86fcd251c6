/*
 * Hosts a BrirarelServer Server in the test process on a free port, serving the sample data folder
 * found by walking up from the test binaries. Tests use its fixed channel ids, log in through
 * Login or LoginAsAdmin, and wait for a particular frame with WaitFor. Login subscribes to the
 * manager's ConfigLoadedEvent, starts the asynchronous configuration load and blocks until the
 * event fires. Disposing the instance disposes the server.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using BrirarelServer;
using CameraView;
using CydaTra;
using CydaTra.BrirarelManagerFiles;
using CydaTra.Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The stand-in video server started in-process on a free loopback port, with the sample data.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        /// <summary>
        /// Fixed channel ids that tests compare against.
        /// </summary>
        public static readonly Guid Entrance = new Guid("0209de6a-7793-4202-b7df-d113c07494ce");
        public static readonly Guid Parking = new Guid("1a46f18c-22bd-4458-a226-9d453a6e0b93");
        public static readonly Guid BackDoor = new Guid("5cabe7ff-27bd-4241-afa4-3a11bf90352c");
        public static readonly Guid Warehouse = new Guid("965fb447-8f1a-49a3-b310-629c02295d2b");
        public static readonly Guid Roof = new Guid("fcab3ae8-a17c-4d0b-bd1b-d80aa9ca704e");
        public static readonly Guid Lobby4K = new Guid("f2062659-6904-42dc-a81f-cb5453c11784");

        public readonly Server Server;

        /// <summary>
        /// The server is started at construction, so every instance must be disposed to release the
        /// port.
        /// </summary>
        public StandInServer()
        {
            Server = new Server(DataFolder);
            Server.Start(Server.FindFreePort());
        }

        public static string DataFolder
        {
            get
            {
                // Climbs parent directories from the test binaries until one contains
                // stubs/BrirarelServer/data.
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "BrirarelServer", "data")))
                {
                    dir = dir.Parent;
                }
                return Path.Combine(dir.FullName, "stubs", "BrirarelServer", "data");
            }
        }

        /// <summary>Logs in as Login.xaml.cs does (password hashed by McMD5), through the manager that PlatformDependentCreator gives.</summary>
        public static ConfigLoadedEventArgs Login(BrirarelManager manager, int port, string login, string password)
        {
            ConfigLoadedEventArgs result = null;
            var done = new ManualResetEvent(false);
            // The handler is attached before the request so an answer can't arrive unobserved; the
            // event's Set orders the write of result before the read after WaitOne.
            manager.ConfigLoadedEvent += (sender, args) =>
            {
                result = args;
                done.Set();
            };
            // The password travels as the McMD5 fingerprint of its UTF-8 bytes.
            manager.GetConfigAsync("127.0.0.1", port.ToString(), login, "", new McMD5 { ValueAsByte = Encoding.UTF8.GetBytes(password) }.FingerPrint);
            // No answer within 10 seconds fails the test.
            Assert.True(done.WaitOne(10000), "no answer to the login");
            return result;
        }

        public BrirarelManager LoginAsAdmin()
        {
            var manager = PlatformDependentCreator.Instance.GetBrirarelManager();
            Assert.Equal(ConfigLoadedEventArgs.StatusResult.Ok, Login(manager, Server.Port, "admin", "admin").Result);
            return manager;
        }

        /// <summary>
        /// Polls the queue until an item passes the filter or the timeout ends, then returns null;
        /// items that don't match are dequeued and lost, and only an empty queue causes a 10 ms
        /// sleep.
        /// </summary>
        public static T WaitFor<T>(FrameQueue<T> queue, Func<T, bool> wanted, int timeoutMs = 10000) where T : class
        {
            var start = Environment.TickCount;
            while (Environment.TickCount - start < timeoutMs)
            {
                var item = queue.Dequeue();
                if (item != null && wanted(item))
                {
                    return item;
                }
                if (item == null)
                {
                    Thread.Sleep(10);
                }
            }
            return null;
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
