/*
 * Describes a security object as XML-serializable data. Id and Name are attributes, nested
 * security objects go under ChildSecurityObjects, and channel ids go as ChannelId elements under
 * ChildChannels, forming the tree that SecObjectExtensions walks.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CydaTra.ConfigObjects
{
    [XmlType("SecObjectInfo")]
    public class XmlSecObjectInfo
    {
        [XmlAttribute("Id")]
        public Guid Id { get; set; }

        [XmlAttribute("Name")]
        public string Name { get; set; }

        public override string ToString()
        {
            return Name + " : " + Id.ToString();
        }

        [XmlArray("ChildSecurityObjects")]
        public List<XmlSecObjectInfo> ChildSecObjects = new List<XmlSecObjectInfo>();

        [XmlArray("ChildChannels")]
        [XmlArrayItem(Type = typeof(Guid), ElementName = "ChannelId")]
        public List<Guid> ChildChannels = new List<Guid>();
    }
}
