/*
 * Bundles a user group, the available channel descriptions, a root security object and per-server
 * info keyed by server Guid.
 */
using System;
using System.Collections.Generic;
using CydaTra.ConfigObjects;
using CydaTra.BrirarelManagerFiles;

namespace CydaTra
{
    public class ServerConfig
    {
        public UserGroup UserGroup;
        public List<ChannelDescription> AvailableChannels = new List<ChannelDescription>();
        public XmlSecObjectInfo RootSecObject = new XmlSecObjectInfo();
        public Dictionary<Guid, XmlServerInfo> Servers = new Dictionary<Guid, XmlServerInfo>();
    }

}
