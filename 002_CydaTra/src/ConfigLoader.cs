/*
 * Fetches a server configuration over HTTP without blocking and turns the XML reply into a
 * ServerConfig, reporting the outcome through the ConfigLoaded event. GetConfigAsync builds the
 * URL, copies the loader's current subscribers into a per-request RequestState and starts
 * BeginGetResponse. ConfigRespCallback then chains BeginRead calls through ConfigReadCallBack,
 * which decodes each chunk as UTF-8 into a StringBuilder until a zero-byte read. ProcessConfigResp
 * reads the Servers, Channels, RootSecurityObject and UserGroup sections in that order from one
 * forward-only XmlReader, so that order must match the reply. Errors caught inside the callbacks
 * are logged and reported as Fail through the event rather than thrown, and subclasses only supply
 * the whoami client type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Browser;
using System.Text;
using System.Threading;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using CydaTra.ConfigObjects;
using CydaTra.Utils;

namespace CydaTra
{
    internal abstract class ConfigLoader : IConfigLoader
    {
        #region Private Classes

        /// <summary>
        /// Per-request state handed from callback to callback as AsyncState; it owns the read
        /// buffer, the decoder, the text gathered so far and its own copy of the subscribers, so
        /// concurrent requests never share any of it.
        /// </summary>
        private class RequestState
        {
            /// <summary>
            /// Passed as the sender to handlers; GetConfigAsync sets it to the loader that started
            /// the request.
            /// </summary>
            public object Object;

            /// <summary>
            /// Grows by one decoded chunk per read and is only parsed once the stream reports its
            /// end.
            /// </summary>
            public readonly StringBuilder RequestData;

            /// <summary>
            /// A single buffer reused by every BeginRead of this request; each read overwrites it,
            /// so a chunk must be decoded before the next read starts.
            /// </summary>
            public readonly byte[] BufferRead;

            public WebRequest Request;

            public Stream ResponseStream;

            /// <summary>
            /// A stateful Decoder is used because a multi-byte UTF-8 character can be split across
            /// two reads; it holds the leading bytes back and emits the character once the next
            /// chunk completes it, where decoding each chunk on its own would produce broken
            /// characters.
            /// </summary>
            public readonly Decoder StreamDecode = Encoding.UTF8.GetDecoder();

            /// <summary>
            /// Filled once in GetConfigAsync from the loader's handlers at that moment; since
            /// delegates are immutable, handlers added to or removed from the loader afterwards do
            /// not change who hears this request's result.
            /// </summary>
            public event EventHandler<ConfigLoadedEventArgs> ConfigLoadedEvent;

            public void FireConfigLoadedEvent(ConfigLoadedEventArgs args)
            {
                // Copying to a local first means an unsubscribe on another thread between the null
                // check and the call cannot turn the call into a NullReferenceException.
                EventHandler<ConfigLoadedEventArgs> localEvent = ConfigLoadedEvent;
                if (localEvent != null)
                    localEvent(Object, args);
            }


            public RequestState()
            {
                BufferRead = new byte[BufferSize];
                RequestData = new StringBuilder(string.Empty);
                Request = null;
                ResponseStream = null;
            }
        }

        #endregion Private Classes

        #region Private Constants

        /// <summary>
        /// 1024*50 = 51,200 bytes requested per read; the per-chunk char buffer uses the same size.
        /// </summary>
        private const int BufferSize = 1024*50;

        #endregion Private Constants

        #region Private Fields

        /// <summary>
        /// Backing delegate for ConfigLoaded, changed only through the compare-and-swap loops
        /// below.
        /// </summary>
        private EventHandler<ConfigLoadedEventArgs> _configLoaded;

        #endregion Private Fields

        #region Public Events

        public event EventHandler<ConfigLoadedEventArgs> ConfigLoaded
        {
            add
            {
                EventHandler<ConfigLoadedEventArgs> oldHandler;
                EventHandler<ConfigLoadedEventArgs> currentHandler = _configLoaded;
                // Lock-free update: combine the handler into the value just read and store the
                // result only if the field still holds that value; if another thread changed it in
                // between, CompareExchange returns the newer value and the loop retries with it,
                // so no concurrent subscription is lost.
                do
                {
                    oldHandler = currentHandler;
                    EventHandler<ConfigLoadedEventArgs> newHandler =
                        (EventHandler<ConfigLoadedEventArgs>) Delegate.Combine(oldHandler, value);
                    currentHandler = Interlocked.CompareExchange(
                        ref _configLoaded, newHandler, oldHandler);
                } while (currentHandler != oldHandler);
            }
            remove
            {
                EventHandler<ConfigLoadedEventArgs> oldHandler;
                EventHandler<ConfigLoadedEventArgs> currentHandler = _configLoaded;
                // Same compare-and-swap retry as add, with Delegate.Remove; removing a handler
                // that was never added leaves the list as it is.
                do
                {
                    oldHandler = currentHandler;
                    EventHandler<ConfigLoadedEventArgs> newHandler =
                        (EventHandler<ConfigLoadedEventArgs>) Delegate.Remove(oldHandler, value);
                    currentHandler = Interlocked.CompareExchange(
                        ref _configLoaded, newHandler, oldHandler);
                } while (currentHandler != oldHandler);
            }
        }
        #endregion Public Events

        #region Public Methods

        /// <summary>
        /// Returns the client type string that subclasses send as the whoami query parameter.
        /// </summary>
        protected abstract string GetWhoAmI();

        /// <summary>
        /// Returns the started request, or null if it could not be created; the configuration
        /// itself arrives later through ConfigLoaded, so callers must subscribe before calling.
        /// </summary>
        public HttpWebRequest GetConfigAsync(string serveraddress, string port, string username, string company,
            string password)
        {
            HttpWebRequest confRequest = null;

            try
            {
                // Registering the ClientHttp creator for http makes WebRequest.Create use the
                // client HTTP stack instead of the browser one for the request below.
                WebRequest.RegisterPrefix("http://", WebRequestCreator.ClientHttp);
                WebRequest.RegisterPrefix("http:", WebRequestCreator.ClientHttp);

                string requestUrl = GetConfigRequestUrl(serveraddress, port, username, company, password);

                Uri confUrl = new Uri(requestUrl);
                confRequest = (HttpWebRequest) WebRequest.Create(confUrl);
                RequestState confRequestState = new RequestState {
                    Object = this,
                    Request = confRequest
                };
                // Copies the handlers subscribed right now into this request; see
                // RequestState.ConfigLoadedEvent.
                confRequestState.ConfigLoadedEvent += _configLoaded;

                // From here on, work happens in the callbacks, and the event is raised from inside
                // them, so handlers run on whichever thread completes the response or read.
                if (confRequest != null) confRequest.BeginGetResponse(ConfigRespCallback, confRequestState);
            }
            catch (Exception ex)
            {
                // An exception at this stage is only logged; no ConfigLoaded event fires for it.
                SLogger.LogException(ex);
            }

            return confRequest;
        }

        #endregion Public Methods

        protected string GetConfigRequestUrl(string serveraddress, string port, string username, string company, string password, string whoami = "")
        {
            string serverUrl = string.Format("http://{0}:{1}", serveraddress, port);

            return string.Format(
                "{0}/configex?login={1}&password={2}&random={3}&whoami={4}",
                serverUrl, Uri.EscapeDataString(username), Uri.EscapeDataString(password), Guid.NewGuid(), GetWhoAmI());
        }

        #region Private Methods

        /// <summary>
        /// Completes the response request and starts the first read; the stream is stored in the
        /// state because the read callback has no other way to reach it.
        /// </summary>
        private static void ConfigRespCallback(IAsyncResult ar)
        {
            RequestState confRequestState = (RequestState) ar.AsyncState;
            try
            {
                WebRequest confRequest = confRequestState.Request;
                WebResponse confResponse = confRequest.EndGetResponse(ar);
                Stream resStream = confResponse.GetResponseStream();
                confRequestState.ResponseStream = resStream;
                if (resStream != null)
                    resStream.BeginRead(confRequestState.BufferRead, 0, BufferSize, ConfigReadCallBack,
                        confRequestState);
            }
            catch (Exception ex)
            {
                // Reached when EndGetResponse throws, for example on a network error or an error
                // HTTP status, so subscribers still receive a Fail result.
                ConfigLoadedEventArgs cleArgs = new ConfigLoadedEventArgs {
                    Result = ConfigLoadedEventArgs.StatusResult.Fail
                };
                confRequestState.FireConfigLoadedEvent(cleArgs);
                SLogger.LogException(ex);
            }
        }

        /// <summary>
        /// Each call finishes one read; a positive count decodes and appends that chunk and then
        /// starts the next read, and zero bytes means the stream has ended and the text is
        /// complete.
        /// </summary>
        private static void ConfigReadCallBack(IAsyncResult asyncResult)
        {
            RequestState confRequestState = (RequestState) asyncResult.AsyncState;
            try
            {
                Stream responseStream = confRequestState.ResponseStream;
                int read = responseStream.EndRead(asyncResult);
                if (read > 0)
                {
                    var charBuffer = new Char[BufferSize];
                    int charCount = 0;
                    if (confRequestState.StreamDecode != null)
                        charCount = confRequestState.StreamDecode.GetChars(confRequestState.BufferRead, 0, read, charBuffer, 0);
                    confRequestState.RequestData.Append(charBuffer, 0, charCount);

                    if (confRequestState.BufferRead != null)
                        responseStream.BeginRead(confRequestState.BufferRead, 0, BufferSize, ConfigReadCallBack,
                            confRequestState);
                }
                else
                {
                    // An empty body has no configuration or login message to look at, so it is
                    // reported straight away as Fail.
                    if (confRequestState.RequestData.Length > 0)
                    {
                        ProcessConfigResp(confRequestState);
                    }
                    else
                    {
                        confRequestState.FireConfigLoadedEvent(new ConfigLoadedEventArgs { Result = ConfigLoadedEventArgs.StatusResult.Fail });
                    }
                    responseStream.Close();
                }
            }
            catch (Exception ex)
            {
                SLogger.LogException(ex);
                Console.WriteLine(ex);
                confRequestState.ResponseStream.Close();
                confRequestState.FireConfigLoadedEvent(new ConfigLoadedEventArgs { Result = ConfigLoadedEventArgs.StatusResult.Fail });
            }
        }

        /// <summary>
        /// Turns the full response text into a ServerConfig, or into an IncorrectLogin,
        /// MobileDenied or Fail result; any exception during parsing ends as Fail.
        /// </summary>
        private static void ProcessConfigResp(RequestState rs)
        {
            try
            {
                ConfigLoadedEventArgs cleArgs = new ConfigLoadedEventArgs {
                    Result = ConfigLoadedEventArgs.StatusResult.Ok
                };

                // Anything before the first "<Configuration" (an XML declaration, for instance) is
                // cut off; the match ignores case.
                int startIndex = rs.RequestData.ToString().IndexOf("<Configuration", StringComparison.OrdinalIgnoreCase);

                // Without a configuration element, a body that contains "Incorrect login"
                // anywhere, in any case, gives IncorrectLogin; any other body gives Fail.
                if (startIndex < 0)
                {
                    rs.FireConfigLoadedEvent(
                            rs.RequestData.ToString().IndexOf("Incorrect login", StringComparison.OrdinalIgnoreCase) > -1
                                ? new ConfigLoadedEventArgs { Result = ConfigLoadedEventArgs.StatusResult.IncorrectLogin }
                                : new ConfigLoadedEventArgs { Result = ConfigLoadedEventArgs.StatusResult.Fail });
                    return;
                }

                string configStr = rs.RequestData.ToString().Substring(startIndex);

                // One forward-only reader is shared by the section readers below, each starting
                // where the previous one stopped, so swapping their order would make a later
                // section unreachable.
                using (var confReader = XmlReader.Create(new StringReader(configStr)))
                {
                    var serverConfig = new ServerConfig();
                    var xmlHelper = new XmlHelper(configStr);
                    ReadServers(confReader, serverConfig.Servers, xmlHelper.NameSpace);
                    ReadChannels(confReader, serverConfig.AvailableChannels);
                    ReadSecObjects(confReader, serverConfig.RootSecObject);
                    serverConfig.UserGroup = ReadUserGroup(confReader, xmlHelper.NameSpace);
                    // A UserGroup element that cannot be deserialized leaves UserGroup null, so
                    // this check throws and the catch reports Fail; a missing element yields an
                    // all-rights group, which passes.
                    if (serverConfig.UserGroup.CanGetTranscodedVideoFromMobileServer == false)
                    {
                        rs.FireConfigLoadedEvent(
                            new ConfigLoadedEventArgs
                                {
                                    Result = ConfigLoadedEventArgs.StatusResult.MobileDenied
                                });
                        return;
                    }
                    confReader.Close();
                    cleArgs.ServerConfig = serverConfig;
                    rs.FireConfigLoadedEvent(cleArgs);
                }
            }
            catch (Exception ex)
            {
                SLogger.LogException(ex);
                rs.FireConfigLoadedEvent(new ConfigLoadedEventArgs { Result = ConfigLoadedEventArgs.StatusResult.Fail });
            }
        }

        /// <summary>
        /// Advances the shared reader to the first Servers element and copies it whole into a
        /// separate reader, leaving the shared reader just past Servers for ReadChannels.
        /// </summary>
        private static void ReadServers(XmlReader confReader, Dictionary<Guid, XmlServerInfo> servers, string nameSpace)
        {
            if (!confReader.ReadToFollowing("Servers")) return;

            // Only spaces and line feeds are trimmed; tabs and carriage returns stay.
            string serversStr = confReader.ReadOuterXml().Trim(' ', '\n');
            var serversReader = XmlReader.Create(new StringReader(serversStr));
            // после ReadOuterXml читатель уже может стоять на следующем элементе
            while (serversReader.IsStartElement("ServerInfo") || serversReader.ReadToFollowing("ServerInfo"))
            {
                string serverInfoStr = serversReader.ReadOuterXml();
                // Each ServerInfo fragment is deserialized on its own with the document's
                // namespace as the default namespace.
                var ser = new XmlSerializer(typeof (XmlServerInfo), null, null, null, nameSpace);
                var serverInfoReader = XmlReader.Create(new StringReader(serverInfoStr));
                // A fragment the serializer does not accept is skipped silently, and the loop
                // carries on with the next one.
                if (ser.CanDeserialize(serverInfoReader))
                {
                    object obj = ser.Deserialize(serverInfoReader);
                    var serverInfo = obj as XmlServerInfo;
                    // When two servers share an Id, the first one read is kept and later ones are
                    // dropped.
                    if ((serverInfo != null) && (!servers.ContainsKey(serverInfo.Id)))
                        servers.Add(serverInfo.Id, serverInfo);
                }
            }
        }

        /// <summary>
        /// Fills the security object tree with two parallel stacks instead of recursion: each
        /// popped pair is an XML fragment and the object it describes, and handling it pushes one
        /// pair per child, so the tree is walked depth first until both stacks are empty.
        /// </summary>
        private static void ReadSecObjects(XmlReader confReader, XmlSecObjectInfo rootSecObject)
        {
            if (rootSecObject == null) rootSecObject = new XmlSecObjectInfo();
            // ReadToNextSibling only looks among the siblings of the current node, so
            // RootSecurityObject is found only at the same level as the Channels section before
            // it.
            if (confReader.IsStartElement("RootSecurityObject") || confReader.ReadToNextSibling("RootSecurityObject"))
            {
                string secObject = confReader.ReadOuterXml().Trim(' ', '\n');
                var secStrInfos = new Stack<string>();
                secStrInfos.Push(secObject);
                var objects = new Stack<XmlSecObjectInfo>();
                objects.Push(rootSecObject);
                while (secStrInfos.Count > 0)
                    ReadNextSecObject(secStrInfos, objects);
            }
        }

        /// <summary>
        /// Reads one object's fragment: it creates and attaches each direct child with its Name and
        /// Id and queues the child's own fragment, then collects the object's channel ids.
        /// </summary>
        private static void ReadNextSecObject(Stack<string> strInfos, Stack<XmlSecObjectInfo> objects)
        {
            XmlSecObjectInfo curObj = objects.Pop();
            string secObject = strInfos.Pop();
            var reader = XmlReader.Create(new StringReader(secObject));
            // The first ChildSecurityObjects in the fragment is the object's own, because the ones
            // of deeper objects sit inside it.
            if (reader.ReadToFollowing("ChildSecurityObjects"))
            {
                string chldSecObjectStr = reader.ReadOuterXml().Trim(' ', '\n');
                var chldReader = XmlReader.Create(new StringReader(chldSecObjectStr));
                while (chldReader.IsStartElement("SecObjectInfo") || chldReader.ReadToFollowing("SecObjectInfo"))
                {
                    var xmlSecObjectInfo = new XmlSecObjectInfo();
                    curObj.ChildSecObjects.Add(xmlSecObjectInfo);
                    // The attributes are read before ReadOuterXml, which moves the reader past the
                    // element.
                    xmlSecObjectInfo.Name = chldReader.GetAttribute("Name");
                    Guid id;
                    // A missing or malformed Id leaves the Guid.Empty that TryParse writes on
                    // failure.
                    Guid.TryParse(chldReader.GetAttribute("Id"), out id);
                    xmlSecObjectInfo.Id = id;
                    // Children are attached in document order here, but being pushed onto a stack,
                    // they are expanded last to first.
                    string strInfo = chldReader.ReadOuterXml();
                    objects.Push(xmlSecObjectInfo);
                    strInfos.Push(strInfo);
                }
            }
            // After ReadOuterXml the reader may already sit on ChildChannels, hence the
            // IsStartElement check before searching further.
            if (reader.IsStartElement("ChildChannels") || reader.ReadToFollowing("ChildChannels"))
            {
                string chldChannelsStr = reader.ReadOuterXml().Trim(' ', '\n');
                var chldReader = XmlReader.Create(new StringReader(chldChannelsStr));
                while (chldReader.IsStartElement("ChannelId") || chldReader.ReadToFollowing("ChannelId"))
                {
                    Guid channelId;
                    // ReadElementContentAsString also moves past the element; text that is not a
                    // GUID adds Guid.Empty to the list.
                    string channelIdStr = chldReader.ReadElementContentAsString();
                    Guid.TryParse(channelIdStr, out channelId);
                    curObj.ChildChannels.Add(channelId);
                }
            }
        }

        /// <summary>
        /// Returns the deserialized group, null when deserialization fails, or, when no UserGroup
        /// element follows, a new group with a random Id and every right granted.
        /// </summary>
        private static UserGroup ReadUserGroup(XmlReader confReader, string nameSpace)
        {
            UserGroup userGroup = null;
            // Like RootSecurityObject, UserGroup is only found as a sibling of the reader's
            // current node.
            if (confReader.IsStartElement("UserGroup") || confReader.ReadToNextSibling("UserGroup"))
            {
                string userGroupStr = confReader.ReadOuterXml().Trim(' ', '\n');
                var ser = new XmlSerializer(typeof (UserGroup), null, null, null, nameSpace);
                var userGroupReader = XmlReader.Create(new StringReader(userGroupStr));
                if (ser.CanDeserialize(userGroupReader))
                {
                    object obj = ser.Deserialize(userGroupReader);
                    userGroup = obj as UserGroup;
                }
            }
            else
            {
                userGroup = new UserGroup {
                    Id = Guid.NewGuid()
                };
                userGroup.SetAllRights();
            }
            return userGroup;
        }

        /// <summary>
        /// Adds a ChannelDescription for each enabled ChannelInfo, taken from its attributes and
        /// its StreamInfo children; nothing is added when there is no Channels element.
        /// </summary>
        private static void ReadChannels(XmlReader confReader, List<ChannelDescription> availableChannels)
        {
            if (!confReader.IsStartElement("Channels") && !confReader.ReadToFollowing("Channels"))
                return;

            // TryParseEnum comes from the platform helper and is used for the StreamFormat and
            // RotationMode attributes.
            IUtils utils = PlatformDependentCreator.Instance.GetUtils();
            string channels = confReader.ReadOuterXml();
            var xmlChannelsReader = XmlReader.Create(new StringReader(channels));
            while (xmlChannelsReader.IsStartElement("ChannelInfo") || xmlChannelsReader.ReadToFollowing("ChannelInfo"))
            {
                // Only the exact text "false" counts as enabled; a missing attribute or "False"
                // skips the channel.
                if (xmlChannelsReader.GetAttribute("IsDisabled") == "false") {
                    string guidId = xmlChannelsReader.GetAttribute("Id");
                    var channelDescription = new ChannelDescription();
                    // Guid.Parse throws on a missing or malformed Id or AttachedToServer, which
                    // aborts the whole load, and ProcessConfigResp reports it as Fail.
                    channelDescription.Id = Guid.Parse(guidId);
                    channelDescription.Name = xmlChannelsReader.GetAttribute("Name");
                    channelDescription.DeviceInfo = xmlChannelsReader.GetAttribute("DeviceInfo");
                    channelDescription.AttachedToServer = Guid.Parse(xmlChannelsReader.GetAttribute("AttachedToServer"));
                    // The flags are true only for the exact lowercase text "true"; "True" or a
                    // missing attribute gives false.
                    channelDescription.AllowedArchive = xmlChannelsReader.GetAttribute("AllowedArchive") == "true";
                    channelDescription.IsArchivingEnabled = xmlChannelsReader.GetAttribute("IsArchivingEnabled") == "true";
                    channelDescription.IsSoundOn = xmlChannelsReader.GetAttribute("IsSoundOn") == "true";
                    channelDescription.IsSoundArchivingEnabled = xmlChannelsReader.GetAttribute("IsSoundArchivingEnabled") == "true";
                    channelDescription.IsPtzOn = xmlChannelsReader.GetAttribute("IsPtzOn") == "true";
                    // ReadInnerXml also moves the reader past the end of this ChannelInfo, which
                    // is why the loop first checks whether it already sits on the next one.
                    string channelAdditionalInfo = xmlChannelsReader.ReadInnerXml().Trim(' ', '\n');
                    var xmlChannelAddit = XmlReader.Create(new StringReader(channelAdditionalInfo));
                    // A StreamType of "Main" sets the main-stream fields, and any other value,
                    // including none, sets the alternative ones, so with several non-main streams
                    // the last one wins; a value that does not parse leaves its field unchanged.
                    while (xmlChannelAddit.ReadToFollowing("StreamInfo"))
                    {
                        var streamType = xmlChannelAddit.GetAttribute("StreamType");
                        var streamFormat = xmlChannelAddit.GetAttribute("StreamFormat");
                        VideoStreamFormats format;
                        if (utils.TryParseEnum(streamFormat, out format))
                        {
                            if (streamType == "Main")
                                channelDescription.MainStreamFormat = format;
                            else
                                channelDescription.AlternativeStreamFormat = format;
                        }

                        var rotationStr = xmlChannelAddit.GetAttribute("RotationMode");
                        RotationModes rotationMode;
                        if (utils.TryParseEnum(rotationStr, out rotationMode))
                        {
                            if (streamType == "Main")
                                channelDescription.MainStreamRotationMode = rotationMode;
                            else
                                channelDescription.AltStreamRotationMode = rotationMode;
                        }
                    }
                    availableChannels.Add(channelDescription);
                }
                else
                {
                    // Skip moves past the disabled element and all of its children, onto the next
                    // sibling.
                    xmlChannelsReader.Skip();
                }
            }
        }

        #endregion Private Methods
    }

    /// <summary>
    /// Sends "webclient" as whoami.
    /// </summary>
    internal class WebClientConfigLoader : ConfigLoader
    {
        private const string ClientType = "webclient";

        protected override string GetWhoAmI()
        {
            return ClientType;
        }
    }

    /// <summary>
    /// Sends "winphone" as whoami.
    /// </summary>
    internal class WinPhoneConfigLoader : ConfigLoader
    {
        private const string ClientType = "winphone";

        protected override string GetWhoAmI()
        {
            return ClientType;
        }
    }
}
