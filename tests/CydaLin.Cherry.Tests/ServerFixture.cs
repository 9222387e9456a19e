using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using CherryServer;
using Xunit;

// One UI dispatcher, one proxy setting and one isolated store per process: test classes take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CydaLin.Cherry.Tests
{
    /// <summary>
    /// One CherryServer for the whole test run, started on a free port at first use. The app keeps
    /// its fixed host names; the proxy setting sends them all to this server.
    /// </summary>
    public static class TestServer
    {
        static readonly object gate = new object();
        static Server server;
        static WebProxy proxy;

        static Server Instance
        {
            get
            {
                lock (gate)
                {
                    if (server == null)
                    {
                        server = Server.Start();
                        proxy = new WebProxy("http://127.0.0.1:" + server.Port + "/");
                    }
                    return server;
                }
            }
        }

        public static int Port => Instance.Port;

        /// <summary>The reading records the app has uploaded so far.</summary>
        public static string[] Behaviors => Instance.Behaviors;

        public static WebProxy Proxy => Instance == null ? null : proxy;

        /// <summary>Points WebClient, HttpWebRequest and HttpClient of this process at the server.</summary>
        public static void UseProxy()
        {
            WebRequest.DefaultWebProxy = Proxy;
            HttpClient.DefaultProxy = Proxy;
        }

        /// <summary>The server can no longer be reached: the app's proxy points at a closed port.</summary>
        public static void Down()
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://localhost:" + FreePort() + "/");
        }

        /// <summary>A loopback port nothing listens on.</summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>What the server answers for a URL of any host (to see what the app left there).</summary>
        public static string Get(string url)
        {
            using (var web = new WebClient { Proxy = Proxy, Encoding = Encoding.UTF8 })
                return web.DownloadString(url);
        }
    }
}
