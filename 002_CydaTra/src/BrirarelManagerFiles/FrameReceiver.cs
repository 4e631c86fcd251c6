/*
 * Streams one server's long-running HTTP response and splits it into parts. Each part is a line
 * starting with "--", then header lines, a blank line and a body of Content-Length bytes. Start
 * opens the request without read buffering, the response callback hands the stream to a background
 * thread, and that thread reads parts until the stream ends or Stop is called. A part with a
 * Session-Id header sets SessionId and raises Started. Other parts become info messages
 * (text/xml), SoundFrameInfo (audio/) or FrameInfo, raised through InfoReady and FrameReady on the
 * reading thread. UpdateRequest posts query XML for a session to the server's update address.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Browser;
using System.Text;
using System.Threading;
using CydaTra.Utils;

namespace CydaTra.BrirarelManagerFiles
{
    /// <summary>
    /// Читает длительный ответ /data одного сервера: первая часть несёт идентификатор сессии,
    /// следующие - кадры, звук и информационные сообщения каналов
    /// </summary>
    public class FrameReceiver
    {
        /// <summary>
        /// Size of one read from the stream; larger bodies are still read whole, because ReadBytes
        /// refills the buffer as often as needed.
        /// </summary>
        private const int BufferSize = 64 * 1024;

        private readonly byte[] _buffer = new byte[BufferSize];
        /// <summary>
        /// _bufferPos to _bufferLength is the unread slice of _buffer. ReadLine and ReadBytes share
        /// it, so bytes fetched past a header line stay available for the body.
        /// </summary>
        private int _bufferPos;
        private int _bufferLength;
        private HttpWebRequest _request;
        /// <summary>
        /// Volatile because Stop sets it from a caller's thread while the receive thread checks it
        /// between parts.
        /// </summary>
        private volatile bool _stopped;

        public Guid ServerId { get; set; }

        public Uri Source { get; set; }

        public Guid SessionId { get; private set; }

        public event EventHandler Started;

        public event FrameReadyEventHandler FrameReady;

        public event GetInfoEventHandler InfoReady;

        public void Start()
        {
            // The buffer indices are reset so leftover bytes from an earlier stream are not parsed
            // as part of this one.
            _stopped = false;
            _bufferPos = 0;
            _bufferLength = 0;
            _request = (HttpWebRequest)WebRequestCreator.ClientHttp.Create(Source);
            // With read buffering on, the response would be handed over only once it was fully
            // read; this stream stays open for the whole session.
            _request.AllowReadStreamBuffering = false;
            _request.BeginGetResponse(ResponseCallback, _request);
        }

        public void Stop()
        {
            _stopped = true;
            if (_request != null)
            {
                // Abort makes a pending EndGetResponse or stream Read throw; _stopped is already
                // true, so those exceptions are not logged.
                _request.Abort();
            }
        }

        private void ResponseCallback(IAsyncResult ar)
        {
            try
            {
                WebResponse response = ((HttpWebRequest)ar.AsyncState).EndGetResponse(ar);
                // the stream is read for as long as the session lasts: on a thread of its own
                new Thread(Receive) { IsBackground = true, Name = "FrameReceiver " + ServerId }.Start(response);
            }
            catch (Exception ex)
            {
                if (!_stopped)
                {
                    SLogger.LogException(ex);
                }
            }
        }

        private void Receive(object state)
        {
            try
            {
                using (var response = (WebResponse)state)
                using (Stream stream = response.GetResponseStream())
                {
                    // ReadPart returns false at the end of the stream, which ends the loop and
                    // disposes the stream and the response.
                    while (!_stopped && ReadPart(stream))
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                if (!_stopped)
                {
                    SLogger.LogException(ex);
                }
            }
        }

        private bool ReadPart(Stream stream)
        {
            string line;
            do
            {
                // Lines before the boundary line, such as the line break after the previous body,
                // are skipped.
                line = ReadLine(stream);
                if (line == null)
                {
                    return false;
                }
            } while (!line.StartsWith("--", StringComparison.Ordinal));

            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Headers end at the first empty line; a null line at the end of the stream also stops
            // this loop.
            while (!string.IsNullOrEmpty(line = ReadLine(stream)))
            {
                // Lines with no colon, or with the colon first, are ignored. A repeated header
                // keeps its last value, and the dictionary's comparer makes names match
                // case-insensitively.
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
            }
            string lengthText;
            // A missing Content-Length gives an empty body; non-numeric text makes int.Parse
            // throw, which ends Receive.
            int length = headers.TryGetValue("Content-Length", out lengthText) ? int.Parse(lengthText, CultureInfo.InvariantCulture) : 0;
            byte[] body = ReadBytes(stream, length);
            // null means the stream ended in the middle of the body, so the incomplete part is
            // dropped.
            if (body == null)
            {
                return false;
            }
            OnPart(headers, body);
            return true;
        }

        private void OnPart(Dictionary<string, string> headers, byte[] body)
        {
            string sessionId;
            if (headers.TryGetValue("Session-Id", out sessionId))
            {
                // A session part carries no frame; it only sets SessionId and raises Started.
                SessionId = new Guid(sessionId);
                EventHandler started = Started;
                if (started != null)
                {
                    started(this, EventArgs.Empty);
                }
                return;
            }

            string contentType = Header(headers, "Content-Type");
            // Header returns an empty string when a header is absent, so a part without
            // Channel-Id, or without Query-Id below, makes new Guid throw, and the receive loop
            // ends.
            var channelId = new Guid(Header(headers, "Channel-Id"));
            if (contentType.StartsWith("text/xml", StringComparison.OrdinalIgnoreCase))
            {
                GetInfoEventHandler infoReady = InfoReady;
                if (infoReady != null)
                {
                    // Info bodies are decoded as UTF-8 text.
                    infoReady(this, new RawChannelInfoEventArgs(channelId, Encoding.UTF8.GetString(body, 0, body.Length)));
                }
                return;
            }

            // Only the audio/ prefix selects SoundFrameInfo, which BrirarelManager sends to the
            // channel's sound path.
            FrameInfo frame = contentType.StartsWith("audio/", StringComparison.OrdinalIgnoreCase) ? new SoundFrameInfo() : new FrameInfo();
            frame.ChannelId = channelId;
            frame.QueryId = new Guid(Header(headers, "Query-Id"));
            frame.ContentType = contentType;
            frame.Frame = body;
            // The comparison is case-sensitive: only the exact text "true" marks an archive frame.
            frame.IsArchive = Header(headers, "Archive") == "true";
            // All three timestamp headers are passed, as empty strings when absent, and the
            // platform utils decide which one to parse.
            frame.TimeStamp = PlatformDependentCreator.Instance.GetUtils().ParseTimestamp(
                Header(headers, "Timestamp-Binary"), Header(headers, "Timestamp-Zoned"), Header(headers, "Timestamp"));
            frame.Received = DateTime.UtcNow;
            FrameReadyEventHandler frameReady = FrameReady;
            if (frameReady != null)
            {
                frameReady(this, new FrameReadyEventArgs(frame));
            }
        }

        private static string Header(Dictionary<string, string> headers, string name)
        {
            string value;
            return headers.TryGetValue(name, out value) ? value : string.Empty;
        }

        private string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            while (true)
            {
                if (_bufferPos == _bufferLength && !FillBuffer(stream))
                {
                    // null tells callers the stream has ended.
                    return null;
                }
                // Each byte becomes one char directly, so header lines are read as single-byte
                // text; the trailing \r is trimmed below, so both \r\n and \n endings work.
                char c = (char)_buffer[_bufferPos++];
                if (c == '\n')
                {
                    return line.ToString().TrimEnd('\r');
                }
                line.Append(c);
            }
        }

        private byte[] ReadBytes(Stream stream, int count)
        {
            var result = new byte[count];
            int done = 0;
            while (done < count)
            {
                if (_bufferPos == _bufferLength && !FillBuffer(stream))
                {
                    return null;
                }
                // Copies whatever is buffered, up to what is still needed: with 100 bytes needed
                // and 40 buffered, it copies 40, then refills for the remaining 60.
                int portion = Math.Min(count - done, _bufferLength - _bufferPos);
                Buffer.BlockCopy(_buffer, _bufferPos, result, done, portion);
                _bufferPos += portion;
                done += portion;
            }
            return result;
        }

        private bool FillBuffer(Stream stream)
        {
            _bufferPos = 0;
            // Read may return fewer bytes than the buffer holds; 0 means the stream has ended.
            _bufferLength = stream.Read(_buffer, 0, _buffer.Length);
            return _bufferLength > 0;
        }
    }

    /// <summary>
    /// Сообщает серверу, что теперь запрашивает сессия приёмника кадров
    /// </summary>
    public class UpdateRequest
    {
        /// <summary>
        /// Kept in a field because the request stream is obtained asynchronously and written in
        /// RequestStreamCallback.
        /// </summary>
        private byte[] _body;

        public void Start(string serverUrl, string login, string password, Guid sessionId, string queryXml)
        {
            var uri = new Uri(string.Format("{0}/update?login={1}&password={2}&sessionid={3}", serverUrl,
                Uri.EscapeDataString(login), Uri.EscapeDataString(password), sessionId));
            var request = (HttpWebRequest)WebRequestCreator.ClientHttp.Create(uri);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            _body = Encoding.UTF8.GetBytes(queryXml);
            // The body is written first and the response requested after it; a failure in either
            // step is only logged.
            request.BeginGetRequestStream(RequestStreamCallback, request);
        }

        private void RequestStreamCallback(IAsyncResult ar)
        {
            try
            {
                var request = (HttpWebRequest)ar.AsyncState;
                using (Stream stream = request.EndGetRequestStream(ar))
                {
                    stream.Write(_body, 0, _body.Length);
                }
                request.BeginGetResponse(ResponseCallback, request);
            }
            catch (Exception ex)
            {
                SLogger.LogException(ex);
            }
        }

        /// <summary>
        /// The reply body is never read; the response is closed at once.
        /// </summary>
        private static void ResponseCallback(IAsyncResult ar)
        {
            try
            {
                ((HttpWebRequest)ar.AsyncState).EndGetResponse(ar).Close();
            }
            catch (Exception ex)
            {
                SLogger.LogException(ex);
            }
        }
    }
}
