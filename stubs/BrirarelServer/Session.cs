// Stand-in video server (see README.md): one /data session, the queries its last update asked for,
// and the parts due to be sent for them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace BrirarelServer
{
    public class Part
    {
        public readonly List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();
        public byte[] Body = new byte[0];

        public Part Add(string name, object value)
        {
            Headers.Add(new KeyValuePair<string, string>(name, Convert.ToString(value, CultureInfo.InvariantCulture)));
            return this;
        }
    }

    public class Query
    {
        public Guid QueryId;
        public Guid ChannelId;
        public bool IsArchive;
        public bool Info;
        public bool OneFrameOnly;
        public bool Sound;
        public bool RawH264;
        public string StreamType;
        public int Fps;
        public DateTime StartTime;
        public double Speed;
        public bool Forward;
        public int? ArchiveIndex;
        public int Position;
        public int SoundPosition;
        public DateTime NextFrame = DateTime.MinValue;
        public DateTime NextSound = DateTime.MinValue;
        public bool Done;

        public static Query Parse(XElement e)
        {
            int fps;
            int.TryParse((string)e.Attribute("fps"), NumberStyles.Integer, CultureInfo.InvariantCulture, out fps);
            double speed;
            if (!double.TryParse((string)e.Attribute("speed"), NumberStyles.Float, CultureInfo.InvariantCulture, out speed) || speed <= 0)
            {
                speed = 1;
            }
            DateTime startTime;
            DateTime.TryParseExact((string)e.Attribute("starttime"), Session.TimestampFormat, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out startTime);
            return new Query
            {
                QueryId = (Guid)e.Attribute("QueryId"),
                ChannelId = (Guid)e.Attribute("ChannelId"),
                IsArchive = (bool?)e.Attribute("IsArchive") ?? false,
                Info = (string)e.Attribute("isinfochannel") == "true",
                OneFrameOnly = (string)e.Attribute("oneframeonly") == "true",
                Sound = (string)e.Attribute("sound") == "on" && (string)e.Attribute("soundformat") == "g711u",
                RawH264 = (string)e.Attribute("rawh264") == "true",
                StreamType = (string)e.Attribute("streamtype"),
                Fps = fps,
                StartTime = startTime,
                Speed = speed,
                Forward = (string)e.Attribute("isforward") != "false"
            };
        }
    }

    public class Session
    {
        public const string TimestampFormat = "dd.MM.yyyy H:mm:ss.fff";
        private const int SoundChunkBytes = 800; // 100 ms of G.711u at 8 kHz

        private readonly Site _site;
        private readonly object _locker = new object();
        private Dictionary<string, Query> _queries = new Dictionary<string, Query>();

        public readonly Guid Id = Guid.NewGuid();
        public readonly User User;

        public Session(Site site, User user)
        {
            _site = site;
            User = user;
        }

        /// <summary>Replaces the queries with those of the DataQueryParams XML; a query asked again unchanged goes on where it was.</summary>
        public void Update(string queryXml)
        {
            var queries = new Dictionary<string, Query>();
            foreach (var e in XDocument.Parse(queryXml).Descendants("DataQueryChannelParams"))
            {
                string key = string.Join(";", e.Attributes().Select(a => a.Name + "=" + a.Value).OrderBy(s => s, StringComparer.Ordinal));
                Query query;
                lock (_locker)
                {
                    if (!_queries.TryGetValue(key, out query))
                    {
                        query = Query.Parse(e);
                    }
                }
                queries[key] = query;
            }
            lock (_locker)
            {
                _queries = queries;
            }
        }

        public List<Part> DueParts(DateTime now)
        {
            var parts = new List<Part>();
            lock (_locker)
            {
                foreach (var query in _queries.Values.Where(q => !q.Done))
                {
                    Channel channel;
                    if (!_site.Channels.TryGetValue(query.ChannelId, out channel) || channel.Disabled)
                    {
                        continue;
                    }
                    if (query.Info)
                    {
                        parts.Add(InfoPart(channel, channel.Online ? "Online" : "NoConnection"));
                        query.Done = true;
                    }
                    else if (query.IsArchive)
                    {
                        AddArchiveParts(parts, channel, query, now);
                    }
                    else if (channel.Online)
                    {
                        AddLiveParts(parts, channel, query, now);
                    }
                }
            }
            return parts;
        }

        private void AddLiveParts(List<Part> parts, Channel channel, Query query, DateTime now)
        {
            if (now >= query.NextFrame)
            {
                var part = VideoPart(channel, query, now);
                if (part != null)
                {
                    parts.Add(part);
                }
                query.NextFrame = now.AddMilliseconds(1000.0 / (query.Fps > 0 ? query.Fps : channel.Fps));
                query.Done = query.OneFrameOnly;
            }
            if (query.Sound && channel.SoundData != null && now >= query.NextSound)
            {
                var chunk = new byte[SoundChunkBytes];
                for (int i = 0; i < chunk.Length; i++)
                {
                    chunk[i] = channel.SoundData[(query.SoundPosition + i) % channel.SoundData.Length];
                }
                query.SoundPosition = (query.SoundPosition + chunk.Length) % channel.SoundData.Length;
                parts.Add(FramePart(channel, query, "audio/g711u", chunk, now, false));
                query.NextSound = now.AddMilliseconds(100);
            }
        }

        /// <summary>
        /// Recorded frames from the start time on, forwards or backwards, spaced as recorded and divided by the speed
        /// (one second at the most); one frame only where asked; the end of the archive is told by an info message.
        /// </summary>
        private static void AddArchiveParts(List<Part> parts, Channel channel, Query query, DateTime now)
        {
            if (now < query.NextFrame)
            {
                return;
            }
            var archive = channel.Archive;
            if (!query.ArchiveIndex.HasValue)
            {
                query.ArchiveIndex = query.Forward
                    ? archive.FindIndex(r => r.Time >= query.StartTime)
                    : archive.FindLastIndex(r => r.Time <= query.StartTime);
            }
            int index = query.ArchiveIndex.Value;
            if (index < 0 || index >= archive.Count)
            {
                parts.Add(InfoPart(channel, "EndOfArchive"));
                query.Done = true;
                return;
            }
            parts.Add(FramePart(channel, query, "image/jpeg", archive[index].Frame, archive[index].Time, true));
            int next = index + (query.Forward ? 1 : -1);
            query.ArchiveIndex = next;
            if (query.OneFrameOnly)
            {
                query.Done = true;
                return;
            }
            double interval = next >= 0 && next < archive.Count ? Math.Abs((archive[next].Time - archive[index].Time).TotalMilliseconds) : 0;
            query.NextFrame = now.AddMilliseconds(Math.Min(1000, interval / query.Speed));
        }

        private static Part VideoPart(Channel channel, Query query, DateTime timeStamp)
        {
            List<byte[]> h264;
            string stream = query.StreamType ?? (channel.H264.ContainsKey("main") ? "main" : "alternative");
            if (query.RawH264 && !query.OneFrameOnly && channel.H264.TryGetValue(stream, out h264))
            {
                byte[] unit = h264[query.Position++ % h264.Count];
                return FramePart(channel, query, IsIdr(unit) ? "video/h264; i-frame" : "video/h264; p-frame", unit, timeStamp, query.IsArchive);
            }
            if (channel.Jpegs.Count == 0)
            {
                return null;
            }
            return FramePart(channel, query, "image/jpeg", channel.Jpegs[query.Position++ % channel.Jpegs.Count], timeStamp, query.IsArchive);
        }

        // an access unit holding an IDR slice (NAL type 5) starts a group of pictures
        private static bool IsIdr(byte[] unit)
        {
            for (int i = 0; i + 3 < unit.Length; i++)
            {
                if (unit[i] == 0 && unit[i + 1] == 0 && unit[i + 2] == 1 && (unit[i + 3] & 0x1F) == 5)
                {
                    return true;
                }
            }
            return false;
        }

        private static Part FramePart(Channel channel, Query query, string contentType, byte[] body, DateTime timeStamp, bool archive)
        {
            return new Part { Body = body }
                .Add("Content-Type", contentType)
                .Add("Channel-Id", channel.Id)
                .Add("Query-Id", query.QueryId)
                .Add("Archive", archive ? "true" : "false")
                .Add("Timestamp-Binary", timeStamp.ToBinary())
                .Add("Timestamp-Zoned", timeStamp.ToString("o", CultureInfo.InvariantCulture))
                .Add("Timestamp", timeStamp.ToString(TimestampFormat, CultureInfo.InvariantCulture));
        }

        private static Part InfoPart(Channel channel, string state)
        {
            var info = new XElement("ChannelInfo", new XAttribute("ChannelId", channel.Id), new XAttribute("State", state));
            return new Part { Body = Encoding.UTF8.GetBytes(info.ToString()) }
                .Add("Content-Type", "text/xml")
                .Add("Channel-Id", channel.Id);
        }
    }
}
