/*
 * Drives PTZ for one channel through the server's ptz address, with login, password and channel id
 * fixed in a base URL at construction. The constructor requests capabilities and presets at once;
 * the answer fills Presets and PtzCapabilities and raises GotPtzCaps. Command methods only format
 * a command string and pass it to Send. Send queues it so that one request is in flight at a time,
 * and each answer sends the next command in call order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using CydaTra.BrirarelManagerFiles;
using CydaTra.ConfigObjects;
using CydaTra.Utils;
using Gardalor;

namespace CydaTra.PTZ
{
    /// <summary>
    /// PTZ канала: запрашивает у сервера канала возможности и предустановки, отправляет команды по одной, в порядке вызова
    /// </summary>
    public class PtzRequester
    {
        /// <summary>
        /// Ends with "command=", so each command name is appended and its arguments follow as extra
        /// query parameters, for example "move&amp;tilt=1&amp;pan=0".
        /// </summary>
        private readonly string _commandUrl;
        private readonly Queue<string> _commands = new Queue<string>();
        /// <summary>
        /// True while a command chain is running; read and written only under lock(_commands).
        /// </summary>
        private bool _sending;

        public PtzRequester(BrirarelManager manager, ChannelDescription channel)
        {
            _commandUrl = string.Format("{0}/ptz?login={1}&password={2}&channelid={3}&command=",
                manager.GetServerUrlByServerId(channel.AttachedToServer), Uri.EscapeDataString(manager.Username),
                Uri.EscapeDataString(manager.Password), channel.Id);
            // Empty until the caps answer arrives, so Presets is never null.
            Presets = new string[0];
            WebGet.Start(new Uri(_commandUrl + "caps"), OnCapsAnswer);
        }

        /// <summary>
        /// Возможности PTZ; null, пока не получены или если канал их не имеет
        /// </summary>
        public PtzCapabilities PtzCapabilities { get; private set; }

        public string[] Presets { get; private set; }

        public event EventHandler GotPtzCaps;

        private void OnCapsAnswer(string answer)
        {
            if (answer == null)
            {
                return;
            }
            try
            {
                var info = XElement.Parse(answer);
                // A missing Presets or PtzCapabilities element throws. The exception is logged and
                // GotPtzCaps is not raised, though Presets is already set if only PtzCapabilities
                // is missing.
                Presets = info.Element("Presets").Elements("Preset").Select(p => p.Value).ToArray();
                PtzCapabilities = (PtzCapabilities)new XmlSerializer(typeof(PtzCapabilities)).Deserialize(info.Element("PtzCapabilities").CreateReader());
            }
            catch (Exception ex)
            {
                SLogger.LogException(ex);
                return;
            }
            EventHandler handler = GotPtzCaps;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void Move(int tilt, int pan)
        {
            Send(string.Format(CultureInfo.InvariantCulture, "move&tilt={0}&pan={1}", tilt, pan));
        }

        public void Stop()
        {
            Send("stop");
        }

        public void Zoom(int direction)
        {
            Send(string.Format(CultureInfo.InvariantCulture, "zoom&direction={0}", direction));
        }

        public void StartChangeFocus(int direction)
        {
            Send(string.Format(CultureInfo.InvariantCulture, "focus&direction={0}", direction));
        }

        public void SetAutoFocus()
        {
            Send("autofocus");
        }

        public void GoHome()
        {
            Send("home");
        }

        public void GoToPreset(int index)
        {
            Send(string.Format(CultureInfo.InvariantCulture, "preset&index={0}", index));
        }

        /// <summary>
        /// Повернуть камеру к точке кадра (доли ширины и высоты кадра)
        /// </summary>
        public void MoveTo(double x, double y)
        {
            // The invariant culture keeps a dot as the decimal separator: x = 0.25 becomes "0.25"
            // in any locale.
            Send(string.Format(CultureInfo.InvariantCulture, "moveto&x={0}&y={1}", x, y));
        }

        private void Send(string command)
        {
            lock (_commands)
            {
                _commands.Enqueue(command);
                // A command is already in flight, so this one waits in the queue and SendNext
                // sends it later.
                if (_sending)
                {
                    return;
                }
                _sending = true;
            }
            // Called outside the lock, so the request starts without holding it.
            SendNext();
        }

        private void SendNext()
        {
            string command;
            lock (_commands)
            {
                if (_commands.Count == 0)
                {
                    // The flag is cleared under the same lock as Send's check, so a command queued
                    // after this starts a new chain.
                    _sending = false;
                    return;
                }
                command = _commands.Dequeue();
            }
            // Whatever the answer, including null, the next queued command is sent once this
            // callback runs.
            WebGet.Start(new Uri(_commandUrl + command), answer => SendNext());
        }
    }
}
