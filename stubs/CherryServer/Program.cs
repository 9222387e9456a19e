// CherryServer: stands in for everything the Cherry reader reaches over the network: its backend
// (Constants.Api_Base_Url, every /i/... endpoint the service layer's tasks call, see Api.cs), the
// live-tile endpoint of the scheduled agent (/i/views/livetile.json), the image hosts and proxies
// (Pictures.cs), article pages, and the sign-in and bookmark services (SignIn.cs). The client
// reaches it through its HTTP proxy setting, so requests arrive for any host; routing is by path.
// With --data FOLDER, the requests that change what it keeps go to FOLDER/changes.jsonl with
// their times and are handled again at the next start; without it, every start is the seed.
//
// Sign-in and bookmark stand-in, any host, {p} = sina | tencent | renren | douban | youdao |
// evernote | yinxiang | google | instapaper | pocket | huaban; parameters in the query or in a
// form body (application/x-www-form-urlencoded):
//   GET|POST /oauth/{p}/authorize  redirect_uri | callback | oauth_callback (default
//            http://HOST/oauth/{p}/callback), optional username (or account, email) & password,
//            optional state. With no credentials, or both non-empty: 302 to the callback with
//            ?access_token=T&oauth_token=T&oauth_token_secret=S&oauth_verifier=T&code=T
//            &refresh_token=R&expires_in=86400&token_type=bearer&uid=U&screen_name=NAME[&state=..]
//            ("&" instead of "?" when the callback has a query). A credential present but empty:
//            302 to the callback with ?error=access_denied&error_code=21330 (401 page without one).
//   GET      /static/share/youdao/index.php  (APIConstants.CydaLinBaseUrl + this path) = the
//            authorize of youdao, default callback http://HOST/static/share/youdao/callback.php.
//   GET|POST /oauth/{p}/token  username & password (or x_auth_username & x_auth_password), or
//            refresh_token, or code | oauth_token | access_token from the redirect. 200 JSON
//            {"access_token","oauth_token","oauth_token_secret","refresh_token","token_type":"bearer",
//            "expires_in":"86400","uid","screen_name"}; a refresh revokes the old access token.
//            Empty password, unknown code or refresh token: 401 {"error":"invalid_grant","error_code":"21330"}.
//   GET|POST /oauth/{p}/add  (Instapaper, Pocket, HuaBan bookmarks/pins) access_token | oauth_token,
//            or username & password; url, title, description (or content, text), image (or picurl).
//            200 {"result":true,"id":"N"}; token unknown or revoked: 401 {"error":"invalid_token",
//            "error_code":"10001"}; empty password: 401 {"error":"invalid_credentials","error_code":"21330"}.
//   GET      /oauth/{p}/list  access_token | oauth_token, or username & password: what was added
//            (also the notes shared through /i/share/* with that token), newest first.
//   GET      /oauth/{p}/callback, /static/share/youdao/callback.php: a plain page, titled
//            "Success access_token=T" when the redirect carried access_token=T, else "done".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace CherryServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 0;
            string data = null;
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
                else if (args[i] == "--data")
                    data = args[i + 1];
            using (var server = Server.Start(port, data))
            {
                Console.WriteLine("CherryServer listening on http://127.0.0.1:" + server.Port + "/");
                var done = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
                new Thread(() => { while (Console.In.ReadLine() != null) { } done.Set(); }) { IsBackground = true }.Start();
                done.Wait();
            }
        }
    }

    public sealed class Server : IDisposable
    {
        /// <summary>The backend's reads: what they answer is not kept in the data folder.</summary>
        static readonly HashSet<string> reads = new HashSet<string>(("subscriber/showall subscriber/top subscriber/recommend user/recommend status/get " +
            "status/hometimeline trends/hotstatus trends/get trends/detail trends/hot status/update views/coverpages views/apprecommend views/livetile " +
            "comments/show favorites/getfavorites feedback/get reader/articlelistwithfolder reader/cydalinfeed reader/googlefeed").Split(' ').Select(x => "/i/" + x));
        readonly HttpListener listener;
        readonly Store store = new Store();
        readonly SignIn signIn;
        readonly Api api;
        readonly string changes; // the data folder's file of the requests that change what is kept; null: kept in memory only

        Server(HttpListener listener, int port, string data)
        {
            this.listener = listener;
            Port = port;
            List<string> kept = new List<string>();
            if (data != null)
            {
                Directory.CreateDirectory(data);
                changes = System.IO.Path.Combine(data, "changes.jsonl");
                if (!File.Exists(changes))
                    File.WriteAllText(changes, Store.Write(Store.O("seed", Environment.TickCount)) + "\n");
                kept.AddRange(File.ReadAllLines(changes));
            }
            // the tokens the sign-in stand-in grants follow the seed, so that a replay grants the same ones
            signIn = new SignIn(kept.Count > 0 ? (int)JsonNode.Parse(kept[0])["seed"] : Environment.TickCount);
            api = new Api(store, signIn);
            foreach (string line in kept.Skip(1))
            {
                var n = JsonNode.Parse(line);
                Store.Clock = (long)n["time"];
                try
                {
                    Handle(new Req((string)n["method"], (string)n["url"], (string)n["host"], (string)n["body"]), false);
                }
                catch (Exception)
                {
                }
            }
            Store.Clock = null;
        }

        public int Port { get; }

        /// <summary>The reading records the app uploaded (/i/user/staytime), each as its JSON text.</summary>
        public string[] Behaviors
        {
            get { lock (store.Gate) return store.Behaviors.ConvertAll(b => b.ToJsonString()).ToArray(); }
        }

        /// <summary>Listens on http://*:port/ (any host name, as a proxy sees them); 0 picks a free port. With a data
        /// folder, what clients change is kept there and comes back at the next start; without one, each start is the seed.</summary>
        public static Server Start(int port = 0, string data = null)
        {
            for (int attempt = 0; ; attempt++)
            {
                int p = port;
                if (p == 0)
                {
                    var probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    p = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                }
                var listener = new HttpListener();
                listener.Prefixes.Add("http://*:" + p + "/");
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException) when (port == 0 && attempt < 5)
                {
                    listener.Close();
                    continue;
                }
                var server = new Server(listener, p, data);
                new Thread(server.Loop) { IsBackground = true, Name = "CherryServer" }.Start();
                return server;
            }
        }

        public void Dispose() => listener.Close();

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        void Serve(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var q = new Req(context.Request);
                Reply r = Handle(q, true);
                if (r == null && Pictures.IsPicture(q.Path))
                    r = new Reply { Type = "image/png", Bytes = Pictures.For(q.Path, q) };
                else if (r == null)
                    lock (store.Gate)
                        r = Page(q);
                response.StatusCode = r.Status;
                if (r.Location != null)
                    response.RedirectLocation = r.Location;
                var bytes = r.Bytes ?? Encoding.UTF8.GetBytes(r.Body ?? "");
                response.ContentType = r.Type;
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception e)
            {
                try
                {
                    response.StatusCode = 500;
                    var bytes = Encoding.UTF8.GetBytes(Store.Write(Store.O("error", e.Message)));
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                try { response.Close(); } catch (Exception) { }
            }
        }

        /// <summary>The backend and the sign-in services; null for any other path. A request that may change what
        /// is kept goes to the data folder (keep), with its time, to be handled again at the next start.</summary>
        Reply Handle(Req q, bool keep)
        {
            bool backend = q.Path.StartsWith("/i/");
            if (!backend && !q.Path.StartsWith("/oauth/") && !q.Path.StartsWith("/static/share/youdao/"))
                return null;
            lock (store.Gate)
            {
                Reply r = backend ? api.Handle(q) : signIn.Handle(q);
                bool read = reads.Contains(q.Path.Replace(".json", "")) || q.Path.EndsWith("/list") || q.Path.Contains("callback");
                if (keep && changes != null && !read)
                    File.AppendAllText(changes, Store.Write(Store.O("time", Store.Now(), "method", q.Method, "url", q.Url, "host", q.Host, "body", q.Body)) + "\n");
                return r;
            }
        }

        /// <summary>Any other URL is a web page: an item's original page, else a plain page.</summary>
        Reply Page(Req q)
        {
            var m = System.Text.RegularExpressions.Regex.Match(q.Path, @"^/a/(\d+)\.html$");
            if (m.Success && store.Items.TryGetValue(long.Parse(m.Groups[1].Value), out var it))
                return Reply.Html(it.Title ?? it.Section.Title, Store.Html(it));
            return Reply.Html(q.Host, "<p>" + WebUtility.HtmlEncode(q.Host + q.Path) + "</p>");
        }
    }

    sealed class Reply
    {
        public int Status = 200;
        public string Type = "application/json; charset=utf-8", Body, Location;
        public byte[] Bytes;

        public static Reply Json(object o, int status = 200) => new Reply { Body = Store.Write(o), Status = status };
        public static Reply Text(string body) => new Reply { Body = body };
        public static Reply Html(string title, string body, int status = 200) => new Reply
        {
            Status = status, Type = "text/html; charset=utf-8",
            Body = "<html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(title) + "</title></head><body>" + body + "</body></html>"
        };
        public static Reply Redirect(string url) => new Reply { Status = 302, Location = url, Type = "text/html", Body = "" };
    }

    /// <summary>
    /// A request as the client sends it: "name=value" pairs joined by "&amp;", not URL-encoded
    /// (BundleUtils.Concat). Split on "&amp;" and the first "="; a piece whose name is none of the
    /// client's parameter names, or comes again later, belongs to the value before (raw HTML in
    /// content/title).
    /// </summary>
    sealed class Req
    {
        static readonly HashSet<string> names = new HashSet<string>(("udid devicetype key version sectiontype sectionid cydalinaccount " +
            "secret secretkey username password sysversion devicemodel behaviorlist content os platname network status_id next count " +
            "mediaid objuid isShowContent maxid sinceid folderid flag timestamp continue pi marketname statusid subtag isfirstlogon " +
            "sectionversion status picurl title url idlist keyword type email nickname time securitykey userid").Split(' '));

        readonly Dictionary<string, string> raw = new Dictionary<string, string>();
        readonly HashSet<string> fromBody = new HashSet<string>();
        public readonly string Method, Host, Path, Url, Body;

        public Req(HttpListenerRequest r)
            : this(r.HttpMethod, r.RawUrl, r.Headers["Host"], BodyOf(r))
        {
        }

        static string BodyOf(HttpListenerRequest r)
        {
            if (!r.HasEntityBody)
                return null;
            using (var reader = new StreamReader(r.InputStream, r.ContentEncoding ?? Encoding.UTF8))
                return reader.ReadToEnd();
        }

        public Req(string method, string url, string host, string body)
        {
            Method = method;
            Url = url;
            Body = body;
            Host = (host ?? "localhost").Split(':')[0];
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                int slash = url.IndexOf('/', url.IndexOf("//") + 2);
                Host = url.Substring(url.IndexOf("//") + 2, (slash < 0 ? url.Length : slash) - url.IndexOf("//") - 2).Split(':')[0];
                url = slash < 0 ? "/" : url.Substring(slash);
            }
            int mark = url.IndexOf('?');
            Path = Uri.UnescapeDataString(mark < 0 ? url : url.Substring(0, mark));
            bool strict = Path.StartsWith("/i/");
            if (mark >= 0)
                Parse(url.Substring(mark + 1), strict, false);
            if (body != null)
                Parse(body, strict, true);
        }

        void Parse(string s, bool strict, bool body)
        {
            string last = null;
            var pieces = s.Split('&');
            var final = new Dictionary<string, int>();
            for (int i = 0; i < pieces.Length; i++)
                final[pieces[i].Split('=')[0]] = i;
            for (int i = 0; i < pieces.Length; i++)
            {
                string piece = pieces[i];
                int eq = piece.IndexOf('=');
                string name = eq < 0 ? piece : piece.Substring(0, eq);
                // In raw HTML an earlier "&url=" belongs to the content; the last one is the field.
                if (last != null && (eq < 0 || (strict && (!names.Contains(name) || final[name] != i))))
                {
                    raw[last] += "&" + piece;
                    continue;
                }
                if (name.Length == 0)
                    continue;
                last = name;
                raw[name] = eq < 0 ? "" : piece.Substring(eq + 1);
                if (body) fromBody.Add(name); else fromBody.Remove(name);
            }
        }

        /// <summary>The value as the client meant it: query values lose the escapes the URI added,
        /// body values are taken as sent; null when absent.</summary>
        public string this[string name] => !raw.TryGetValue(name, out var v) ? null : fromBody.Contains(name) ? v : Uri.UnescapeDataString(v);

        /// <summary>A value the client URL-encoded itself (HttpUtility.UrlEncode: "+" is a space),
        /// and form fields of the sign-in pages.</summary>
        public string Text(string name) => raw.TryGetValue(name, out var v) ? Uri.UnescapeDataString(v.Replace('+', ' ')) : null;

        public string First(params string[] names)
        {
            foreach (var n in names)
                if (raw.ContainsKey(n))
                    return Text(n);
            return null;
        }
    }
}
