// STAND-IN: starts the stand-in server of StandInServer.cs: ServerStandIn.exe HOST PORT [VER_HTML]
using System;
using System.Threading;

namespace ServerStandIn
{
    public class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: ServerStandIn.exe HOST PORT [VER_HTML]");
                Environment.Exit(2);
            }
            StandInServer server = new StandInServer(args[0], int.Parse(args[1]), args.Length > 2 ? args[2] : null);
            server.Start();
            Console.WriteLine("stand-in server on http://{0}:{1}/", args[0], args[1]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
