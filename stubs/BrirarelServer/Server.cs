// Stand-in video server (see README.md): HttpListener on 127.0.0.1 answering the client's requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace BrirarelServer
{
    public class Server : IDisposable
    {
        private readonly Site _site;
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<Guid, Session> _sessions = new Dictionary<Guid, Session>();
        private volatile bool _running;

        public Server(string dataFolder)
        {
            _site = new Site(dataFolder);
        }

        public int Port { get; private set; }

        public Site Site
        {
            get { return _site; }
        }

        public int SessionCount
        {
            get { lock (_sessions) return _sessions.Count; }
        }

        public static int FindFreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Start(int port)
        {
            Port = port;
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            _listener.Start();
            _running = true;
            new Thread(Listen) { IsBackground = true, Name = "BrirarelServer " + port }.Start();
        }

        public void Dispose()
        {
            _running = false;
            _listener.Close();
        }

        private void Listen()
        {
            while (_running)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    if (!_running)
                    {
                        return;
                    }
                    continue;
                }
                new Thread(() => Handle(context)) { IsBackground = true }.Start();
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                var query = context.Request.QueryString;
                User user = _site.FindUser(query["login"], query["password"]);
                switch (context.Request.Url.AbsolutePath.ToLowerInvariant())
                {
                    case "/configex":
                        Reply(context, 200, user == null ? "Incorrect login" : _site.BuildConfiguration(user));
                        break;
                    case "/data":
                        if (user == null)
                        {
                            Reply(context, 403, "Incorrect login");
                        }
                        else
                        {
                            Stream(context, new Session(_site, user));
                        }
                        break;
                    case "/update":
                        Update(context, user, query["sessionid"]);
                        break;
                    default:
                        Reply(context, 404, "Not found");
                        break;
                }
            }
            catch (Exception)
            {
                try
                {
                    context.Response.Abort();
                }
                catch (Exception)
                {
                }
            }
        }

        private void Update(HttpListenerContext context, User user, string sessionId)
        {
            Session session;
            Guid id;
            lock (_sessions)
            {
                if (!Guid.TryParse(sessionId, out id) || !_sessions.TryGetValue(id, out session) || session.User != user)
                {
                    session = null;
                }
            }
            if (session == null)
            {
                Reply(context, 404, "No such session");
                return;
            }
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                session.Update(reader.ReadToEnd());
            }
            Reply(context, 200, "OK");
        }

        private void Stream(HttpListenerContext context, Session session)
        {
            lock (_sessions)
            {
                _sessions.Add(session.Id, session);
            }
            try
            {
                var response = context.Response;
                response.SendChunked = true;
                response.ContentType = "multipart/x-mixed-replace; boundary=frame";
                var output = response.OutputStream;
                WritePart(output, new Part().Add("Session-Id", session.Id));
                while (_running)
                {
                    foreach (var part in session.DueParts(DateTime.UtcNow))
                    {
                        WritePart(output, part);
                    }
                    Thread.Sleep(5);
                }
            }
            finally
            {
                lock (_sessions)
                {
                    _sessions.Remove(session.Id);
                }
            }
        }

        private static void WritePart(Stream output, Part part)
        {
            var header = new StringBuilder("--frame\r\n");
            foreach (var h in part.Headers)
            {
                header.Append(h.Key).Append(": ").Append(h.Value).Append("\r\n");
            }
            header.Append("Content-Length: ").Append(part.Body.Length).Append("\r\n\r\n");
            var bytes = Encoding.ASCII.GetBytes(header.ToString());
            output.Write(bytes, 0, bytes.Length);
            output.Write(part.Body, 0, part.Body.Length);
            output.Write(new byte[] { 13, 10 }, 0, 2);
            output.Flush();
        }

        private static void Reply(HttpListenerContext context, int status, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
