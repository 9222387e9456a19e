using System.Net;
using System.Net.Http;
using CherryServer;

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
    }
}
