// Stand-in video server (see README.md): the site data it serves, read from the data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace BrirarelServer
{
    public class User
    {
        public string Login;
        public string Password;
        public string Group;
        public bool Mobile;

        /// <summary>The password hash the client sends: MD5 of the UTF-8 password in hex, empty for an empty password.</summary>
        public bool CheckPasswordHash(string hash)
        {
            if (Password.Length == 0)
            {
                return string.IsNullOrEmpty(hash);
            }
            using (var md5 = MD5.Create())
            {
                var hex = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(Password)).Select(b => b.ToString("x2")));
                return string.Equals(hex, hash, StringComparison.OrdinalIgnoreCase);
            }
        }
    }

    public class Channel
    {
        public Guid Id;
        public string Name;
        public Guid Server;
        public string Main;
        public string MainRotation;
        public string Alternative;
        public bool Sound;
        public bool Disabled;
        public bool Online;
        public int Fps;
        public List<byte[]> Jpegs = new List<byte[]>();
        public Dictionary<string, List<byte[]>> H264 = new Dictionary<string, List<byte[]>>();
        public byte[] SoundData;
        public List<Recording> Archive = new List<Recording>();
        public Ptz Ptz;
    }

    public class Recording
    {
        public DateTime Time;
        public byte[] Frame;
    }

    /// <summary>What a PTZ channel can do, its presets, and the state its commands change.</summary>
    public class Ptz
    {
        public XElement Capabilities;
        public List<XElement> Presets;
        public double Pan;
        public double Tilt;
        public double Zoom = 1;
        public double Focus;
        public bool AutoFocus = true;
        public int Preset = -1;
    }

    public class Site
    {
        private readonly XElement _root;

        public readonly List<User> Users;
        public readonly Dictionary<Guid, Channel> Channels;

        public Site(string dataFolder)
        {
            _root = XElement.Load(Path.Combine(dataFolder, "site.xml"));
            Users = _root.Elements("User").Select(u => new User
            {
                Login = (string)u.Attribute("Login"),
                Password = (string)u.Attribute("Password") ?? string.Empty,
                Group = (string)u.Attribute("Group"),
                Mobile = (bool?)u.Attribute("Mobile") ?? true
            }).ToList();
            Channels = _root.Elements("Channel").Select(c => LoadChannel(c, Path.Combine(dataFolder, "channels", (string)c.Attribute("Folder"))))
                .ToDictionary(c => c.Id);
        }

        private static Channel LoadChannel(XElement c, string folder)
        {
            var channel = new Channel
            {
                Id = (Guid)c.Attribute("Id"),
                Name = (string)c.Attribute("Name"),
                Server = (Guid)c.Attribute("Server"),
                Main = (string)c.Attribute("Main") ?? "MJPEG",
                MainRotation = (string)c.Attribute("MainRotation") ?? "None",
                Alternative = (string)c.Attribute("Alternative"),
                Sound = (bool?)c.Attribute("Sound") ?? false,
                Disabled = (bool?)c.Attribute("Disabled") ?? false,
                Online = (bool?)c.Attribute("Online") ?? true,
                Fps = (int?)c.Attribute("Fps") ?? 5
            };
            channel.Jpegs = ReadFrames(Path.Combine(folder, "jpeg"), "*.jpg");
            foreach (var stream in new[] { "main", "alternative" })
            {
                var frames = ReadFrames(Path.Combine(folder, stream), "*.h264");
                if (frames.Count > 0)
                {
                    channel.H264[stream] = frames;
                }
            }
            var soundFile = Path.Combine(folder, "sound.g711u");
            channel.SoundData = File.Exists(soundFile) ? File.ReadAllBytes(soundFile) : null;
            var archiveFile = Path.Combine(folder, "archive.txt");
            if (File.Exists(archiveFile))
            {
                channel.Archive = File.ReadAllLines(archiveFile).Where(l => l.Trim().Length > 0).Select(l => l.Split(' '))
                    .Select(p => new Recording { Time = DateTime.Parse(p[0], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal), Frame = File.ReadAllBytes(Path.Combine(folder, p[1])) })
                    .OrderBy(r => r.Time).ToList();
            }
            var ptz = c.Element("Ptz");
            if (ptz != null)
            {
                channel.Ptz = new Ptz { Capabilities = ptz.Element("PtzCapabilities"), Presets = ptz.Elements("Preset").ToList() };
            }
            return channel;
        }

        private static List<byte[]> ReadFrames(string folder, string pattern)
        {
            if (!Directory.Exists(folder))
            {
                return new List<byte[]>();
            }
            return Directory.GetFiles(folder, pattern).OrderBy(f => f, StringComparer.Ordinal).Select(File.ReadAllBytes).ToList();
        }

        public User FindUser(string login, string passwordHash)
        {
            return Users.FirstOrDefault(u => u.Login == login && u.CheckPasswordHash(passwordHash));
        }

        /// <summary>The configuration XML in the shape the client's ConfigLoader reads.</summary>
        public string BuildConfiguration(User user)
        {
            var config = new XElement("Configuration",
                new XElement("Servers", _root.Elements("Server").Select(s =>
                    new XElement("ServerInfo", new XElement("Id", (string)s.Attribute("Id")), new XElement("Name", (string)s.Attribute("Name"))))),
                new XElement("Channels", Channels.Values.Select(BuildChannelInfo)),
                BuildSecurityObject(_root.Element("SecurityObject"), "RootSecurityObject"),
                BuildUserGroup(user));
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            var text = new StringBuilder();
            using (var writer = XmlWriter.Create(text, settings))
            {
                config.WriteTo(writer);
            }
            return text.ToString();
        }

        private static XElement BuildChannelInfo(Channel c)
        {
            var info = new XElement("ChannelInfo",
                new XAttribute("Id", c.Id), new XAttribute("Name", c.Name), new XAttribute("DeviceInfo", c.Name + " camera"),
                new XAttribute("AttachedToServer", c.Server), new XAttribute("AllowedArchive", Bool(c.Archive.Count > 0)),
                new XAttribute("IsArchivingEnabled", Bool(c.Archive.Count > 0)), new XAttribute("IsSoundOn", Bool(c.Sound)),
                new XAttribute("IsSoundArchivingEnabled", "false"), new XAttribute("IsPtzOn", Bool(c.Ptz != null)),
                new XAttribute("IsDisabled", Bool(c.Disabled)));
            // one element around the streams: ConfigLoader reads the inner XML of ChannelInfo as a document
            var streams = new XElement("Streams", new XElement("StreamInfo", new XAttribute("StreamType", "Main"),
                new XAttribute("StreamFormat", c.Main), new XAttribute("RotationMode", c.MainRotation)));
            if (c.Alternative != null)
            {
                streams.Add(new XElement("StreamInfo", new XAttribute("StreamType", "Alternative"), new XAttribute("StreamFormat", c.Alternative),
                    new XAttribute("RotationMode", "None")));
            }
            info.Add(streams);
            return info;
        }

        private static XElement BuildSecurityObject(XElement source, string elementName)
        {
            return new XElement(elementName, new XAttribute("Id", (string)source.Attribute("Id")), new XAttribute("Name", (string)source.Attribute("Name")),
                new XElement("ChildSecurityObjects", source.Elements("SecurityObject").Select(s => BuildSecurityObject(s, "SecObjectInfo"))),
                new XElement("ChildChannels", source.Elements("ChannelId").Select(id => new XElement("ChannelId", id.Value))));
        }

        private static XElement BuildUserGroup(User user)
        {
            var group = new XElement("UserGroup", new XElement("Id", GroupId(user.Group)), new XElement("Name", user.Group));
            foreach (var right in new[] { "CanConfigure", "CanShutdown", "CanChangeChannelMode", "CanManageRec", "CanAccessExpertMode",
                "CanPTZ", "CanReceiveSound", "CanTransmitSound", "CanAccessNewCamera" })
            {
                group.Add(new XElement(right, "true"));
            }
            group.Add(new XElement("CanGetTranscodedVideoFromMobileServer", Bool(user.Mobile)));
            return group;
        }

        private static Guid GroupId(string group)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(group)));
            }
        }

        private static string Bool(bool value)
        {
            return value ? "true" : "false";
        }
    }
}
