// Stand-in video server (see README.md): HttpListener on 127.0.0.1 and localhost answering the client's requests.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace BrirarelServer
{
    public class Server : IDisposable
    {
        private readonly Site _site;
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<Guid, Session> _sessions = new Dictionary<Guid, Session>();
        private volatile bool _running;

        /// <summary>Lets a Silverlight application from another host or port make its requests (all paths, any headers).</summary>
        private const string ClientAccessPolicy = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<access-policy><cross-domain-access><policy>"
            + "<allow-from http-request-headers=\"*\"><domain uri=\"*\" /></allow-from>"
            + "<grant-to><resource path=\"/\" include-subpaths=\"true\" /></grant-to></policy></cross-domain-access></access-policy>";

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
            _listener.Prefixes.Add(string.Format("http://localhost:{0}/", port));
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
                    case "/archive":
                        Archive(context, user, query);
                        break;
                    case "/ptz":
                        PtzCommand(context, user, query);
                        break;
                    case "/clientaccesspolicy.xml":
                        Reply(context, 200, ClientAccessPolicy, "text/xml");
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

        private Channel FindChannel(HttpListenerContext context, User user, NameValueCollection query)
        {
            Channel channel;
            Guid id;
            if (user == null)
            {
                Reply(context, 403, "Incorrect login");
                return null;
            }
            if (!Guid.TryParse(query["channelid"], out id) || !_site.Channels.TryGetValue(id, out channel) || channel.Disabled)
            {
                Reply(context, 404, "No such channel");
                return null;
            }
            return channel;
        }

        /// <summary>The recorded intervals of a channel within from..to: recordings less than MaxGap apart make one interval.</summary>
        private void Archive(HttpListenerContext context, User user, NameValueCollection query)
        {
            var maxGap = TimeSpan.FromSeconds(2);
            Channel channel = FindChannel(context, user, query);
            if (channel == null)
            {
                return;
            }
            DateTime from = ParseTime(query["from"]), to = ParseTime(query["to"]);
            var fragments = new XElement("ArchiveFragments");
            for (int i = 0; i < channel.Archive.Count;)
            {
                int last = i;
                while (last + 1 < channel.Archive.Count && channel.Archive[last + 1].Time - channel.Archive[last].Time < maxGap)
                {
                    last++;
                }
                DateTime start = channel.Archive[i].Time, end = channel.Archive[last].Time;
                if (start <= to && end >= from)
                {
                    fragments.Add(new XElement("Fragment", new XAttribute("StartTime", start < from ? from : start),
                        new XAttribute("EndTime", end > to ? to : end)));
                }
                i = last + 1;
            }
            Reply(context, 200, fragments.ToString());
        }

        private static DateTime ParseTime(string text)
        {
            return DateTime.ParseExact(text, Session.TimestampFormat, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }

        /// <summary>
        /// PTZ of a channel: "caps" gives its capabilities and presets; the commands change its state.
        /// The stand-in turns by steps: move adds tilt and pan in degrees, stop leaves the position as it is,
        /// moveto turns to a point of the picture given as fractions of its width and height.
        /// </summary>
        private void PtzCommand(HttpListenerContext context, User user, NameValueCollection query)
        {
            Channel channel = FindChannel(context, user, query);
            if (channel == null)
            {
                return;
            }
            Ptz ptz = channel.Ptz;
            if (ptz == null)
            {
                Reply(context, 403, "PTZ is not supported");
                return;
            }
            Func<string, double> number = name => double.Parse(query[name], CultureInfo.InvariantCulture);
            lock (ptz)
            {
                switch (query["command"])
                {
                    case "caps":
                        Reply(context, 200, new XElement("PtzInfo", ptz.Capabilities,
                            new XElement("Presets", ptz.Presets.Select(p => new XElement("Preset", (string)p.Attribute("Name"))))).ToString());
                        return;
                    case "move":
                        ptz.Pan = Math.Max(-180, Math.Min(180, ptz.Pan + number("pan")));
                        ptz.Tilt = Math.Max(-90, Math.Min(90, ptz.Tilt + number("tilt")));
                        ptz.Preset = -1;
                        break;
                    case "stop":
                        break;
                    case "zoom":
                        ptz.Zoom = Math.Max(1, Math.Min(10, ptz.Zoom + number("direction")));
                        break;
                    case "focus":
                        ptz.Focus += number("direction");
                        ptz.AutoFocus = false;
                        break;
                    case "autofocus":
                        ptz.AutoFocus = true;
                        break;
                    case "home":
                        ptz.Pan = ptz.Tilt = 0;
                        ptz.Zoom = 1;
                        ptz.Preset = -1;
                        break;
                    case "preset":
                        int index = (int)number("index");
                        if (index < 0 || index >= ptz.Presets.Count)
                        {
                            Reply(context, 400, "No such preset");
                            return;
                        }
                        ptz.Pan = (double)ptz.Presets[index].Attribute("Pan");
                        ptz.Tilt = (double)ptz.Presets[index].Attribute("Tilt");
                        ptz.Zoom = (double)ptz.Presets[index].Attribute("Zoom");
                        ptz.Preset = index;
                        break;
                    case "moveto":
                        ptz.Pan += (number("x") - 0.5) * 60 / ptz.Zoom;
                        ptz.Tilt += (0.5 - number("y")) * 40 / ptz.Zoom;
                        ptz.Preset = -1;
                        break;
                    default:
                        Reply(context, 400, "Unknown command");
                        return;
                }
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

        private static void Reply(HttpListenerContext context, int status, string text, string contentType = "text/plain")
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
