/*
 * A server id and name read from XML rooted at ServerInfo; ToString gives just the name.
 */
using System;
using System.Xml.Serialization;

namespace CydaTra.ConfigObjects
{
    [XmlRoot("ServerInfo")]
    public class XmlServerInfo
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
