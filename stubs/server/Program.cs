// Stands in for the chat and call gateway the client signs in to: the HTTP scripts under /script/
// and the push channel. It listens on 127.0.0.1 only, keeps all state in memory for the life of the
// process and prints one line per request and per push event. With a newest client version, older
// clients are offered an upgrade when they sign in.
//   mono ChatServer.exe [httpPort] [pushPort] [newestVersion]      (defaults 8080 8081, no offer)
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ChatServer
{
    public static class Program
    {
        public static int HttpPort = 8080, PushPort = 8081;

        public static string BaseUrl => "http://127.0.0.1:" + HttpPort;

        public static string PushUrl => "http://127.0.0.1:" + PushPort;

        public static void Main(string[] args)
        {
            if (args.Length > 0) HttpPort = int.Parse(args[0]);
            if (args.Length > 1) PushPort = int.Parse(args[1]);
            if (args.Length > 2) Gateway.Newest = Version.Parse(args[2]);
            var http = new HttpListener();
            http.Prefixes.Add(BaseUrl + "/");
            http.Start();
            var push = new TcpListener(IPAddress.Loopback, PushPort);
            push.Start();
            new Thread(() => { while (true) { TcpClient c = push.AcceptTcpClient(); new Thread(() => ServePush(c)) { IsBackground = true }.Start(); } }) { IsBackground = true }.Start();
            new Thread(Tick) { IsBackground = true }.Start();
            Log("listening on " + BaseUrl + "/script/ and push " + PushUrl);
            while (true)
            {
                HttpListenerContext ctx = http.GetContext();
                ThreadPool.QueueUserWorkItem(_ => ServeHttp(ctx));
            }
        }

        public static void Log(string line)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + line);
            Console.Out.Flush();
        }

        private static void ServeHttp(HttpListenerContext ctx)
        {
            string raw = ctx.Request.RawUrl, path = raw, shown = "";
            var q = new Dictionary<string, string>();
            int mark = raw.IndexOf('?');
            if (mark >= 0)
            {
                path = raw.Substring(0, mark);
                foreach (string pair in raw.Substring(mark + 1).Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    string key = eq < 0 ? pair : pair.Substring(0, eq), value = eq < 0 ? "" : Decode(pair.Substring(eq + 1));
                    if (!q.ContainsKey(key)) q[key] = value;
                    if (key != "clid" && key != "seq") shown += " " + key + "=" + (key == "pass" ? "***" : value);
                }
            }
            string body, who;
            lock (Gateway.Gate)
            {
                body = Gateway.Handle(path, q, out who);
                Gateway.CheckPresence();
            }
            Log("http " + path + (who == null ? "" : " [" + who + "]") + shown + " -> " + (body ?? "404"));
            byte[] bytes = Encoding.ASCII.GetBytes(body ?? "not found");
            ctx.Response.StatusCode = body == null ? 404 : 200;
            ctx.Response.ContentType = path.StartsWith("/help/") ? "text/html" : "text/plain";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>
        /// Reads the one request line the client sends ("GET http://h:p/cgi-bin/alive.pl?sid=K  HTTP/1.1"),
        /// answers the status line and any flags that waited, then holds the socket until either side closes it.
        /// </summary>
        private static void ServePush(TcpClient client)
        {
            Gateway.Session s = null;
            try
            {
                NetworkStream stream = client.GetStream();
                stream.ReadTimeout = 10000;
                var request = new StringBuilder();
                while (request.Length < 4096 && !request.ToString().Contains("\n\r\n") && !request.ToString().Contains("\n\n"))
                {
                    int b = stream.ReadByte();
                    if (b < 0) break;
                    request.Append((char)b);
                }
                string line = request.ToString(), sid = "";
                int at = line.IndexOf("sid=");
                if (at >= 0)
                {
                    sid = line.Substring(at + 4);
                    int end = sid.IndexOfAny(new[] { ' ', '&', '\r', '\n' });
                    if (end >= 0) sid = sid.Substring(0, end);
                }
                lock (Gateway.Gate)
                {
                    s = Gateway.OpenPush(sid, client);
                    Gateway.CheckPresence();
                }
                if (s == null)
                {
                    client.Close();
                    return;
                }
                stream.ReadTimeout = Timeout.Infinite;
                while (stream.ReadByte() >= 0) { }
            }
            catch (Exception) { }
            if (s != null)
                lock (Gateway.Gate) Gateway.ClosePush(s, client);
            client.Close();
        }

        /// <summary>
        /// Every 5 s notices sessions that went quiet; every 20 s pings the open push sockets.
        /// </summary>
        private static void Tick()
        {
            for (int n = 1; ; n++)
            {
                Thread.Sleep(5000);
                lock (Gateway.Gate)
                {
                    Gateway.CheckPresence();
                    if (n % 4 == 0) Gateway.PingAll();
                }
            }
        }

        /// <summary>
        /// Decodes a query value as the client encodes it: '+' is a space and each %XX is one
        /// character of that code (the client sends only the low byte of each character).
        /// </summary>
        public static string Decode(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '+') sb.Append(' ');
                else if (s[i] == '%' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2]))
                {
                    sb.Append((char)Convert.ToInt32(s.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Percent-encodes the UTF-8 bytes of s, keeping only letters, digits and "-_." (space is %20).
        /// </summary>
        public static string Enc(string s)
        {
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s ?? ""))
            {
                char c = (char)b;
                if (c < 128 && (char.IsLetterOrDigit(c) || c == '-' || c == '_' || c == '.')) sb.Append(c);
                else sb.Append('%').Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
