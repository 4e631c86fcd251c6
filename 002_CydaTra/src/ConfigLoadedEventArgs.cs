/*
 * Carries the outcome of a configuration load: a status, plus the ServerConfig, which ConfigLoader
 * fills in only when Result is Ok.
 */
using System;
using CydaTra.ConfigObjects;

namespace CydaTra
{
    public class ConfigLoadedEventArgs : EventArgs
    {
        public enum StatusResult
        {
            Ok,

            Fail,

            IncorrectLogin,

            MobileDenied
        }

        public StatusResult Result;

        public ServerConfig ServerConfig;
    }
}
