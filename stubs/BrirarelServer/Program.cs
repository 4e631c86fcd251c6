// Stand-in video server (see README.md): BrirarelServer.exe PORT DATA_FOLDER
using System;
using System.Threading;

namespace BrirarelServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: BrirarelServer.exe PORT DATA_FOLDER");
                return 2;
            }
            var server = new Server(args[1]);
            server.Start(int.Parse(args[0]));
            Console.WriteLine("Stand-in video server on http://127.0.0.1:{0}/ and http://localhost:{0}/ serving {1}", server.Port, args[1]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
