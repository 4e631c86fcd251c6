/*
 * Contract for loading the server configuration: subscribe to ConfigLoaded first, then call
 * GetConfigAsync, whose result arrives through that event.
 */
using System;
using System.Net;

namespace CydaTra
{
    public interface IConfigLoader
    {
        event EventHandler<ConfigLoadedEventArgs> ConfigLoaded;

        HttpWebRequest GetConfigAsync(string serveraddress, string port, string username, string company,
            string password);
    }
}
