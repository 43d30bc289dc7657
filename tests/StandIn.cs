using System.Net;
using System.Net.Sockets;
using ServerStandIn;

namespace ZENRATOR.Tests
{
    /// <summary>
    /// Starts the stand-in server of stubs/ on 127.0.0.1, on a port that nothing uses.
    /// </summary>
    public static class StandIn
    {
        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Gives the server's address, ending with "/".
        /// </summary>
        public static string Start()
        {
            int port = FreePort();
            new StandInServer("127.0.0.1", port, null).Start();
            return string.Format("http://127.0.0.1:{0}/", port);
        }
    }
}
