using System;

namespace Gardalor.Discovery
{
    /// <summary>
    /// Plain data record: every field is public, and unset fields stay null or zero, including
    /// DefaultLogin and DefaultPassword.
    /// </summary>
    public class DeviceInformation
    {
        /// <summary>
        /// Brand identifier
        /// </summary>
        public Guid BrandId;

        /// <summary>
        /// Ip address
        /// </summary>
        public string IpAddress;

        /// <summary>
        /// Brand name
        /// </summary>
        public string BrandName;

        /// <summary>
        /// Model name
        /// </summary>
        public string ModelName;

        /// <summary>
        /// Cgi port
        /// </summary>
        public int CgiPort;

        /// <summary>
        /// MediaPath
        /// </summary>
        public string MediaPath;

        public string DefaultLogin;

        public string DefaultPassword;
    }
}
