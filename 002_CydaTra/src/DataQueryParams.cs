/*
 * Defines XML-serializable request data for channel streams. DataQueryParams wraps a list of
 * per-channel entries, each naming a query and a channel by Guid and carrying its playback options
 * as XML attributes. Apart from the ids and IsArchive, every option is a plain string, so its
 * format is left to whoever reads it. QueryIdChannelConnector is a separate plain record pairing a
 * query id and channel id with a frame size and rate.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CydaTra
{
    public class QueryIdChannelConnector
    {
        public Guid QueryId;
        public Guid ChannelId;
        public int Width;
        public int height;
        public int FPS;
    }

    public class DataQueryChannelParams
    {
        [XmlAttribute]
        public Guid QueryId { get; set; }

        [XmlAttribute]
        public Guid ChannelId { get; set; }

        [XmlAttribute]
        public bool IsArchive{ get; set; }
        [XmlAttribute]
        public string isforward{ get; set; }
        [XmlAttribute]
        public string speed{ get; set; }
        [XmlAttribute]
        public string starttime{ get; set; }
        [XmlAttribute]
        public string fps{ get; set; }
        [XmlAttribute]
        public string resolutionx{ get; set; }
        [XmlAttribute]
        public string resolutiony{ get; set; }
        [XmlAttribute]
        public string fullscreen{ get; set; }
        [XmlAttribute]
        public string oneframeonly{ get; set; }
        [XmlAttribute]
        public string rawh264{ get; set; }
        [XmlAttribute]
        public string streamtype { get; set; }

        [XmlAttribute]
        public string sound { get; set; }

        [XmlAttribute]
        public string soundformat { get; set; }

        [XmlAttribute]
        public string isinfochannel { get; set; } 
    }

    public class DataQueryParams
    {
        /// <summary>
        /// The list starts empty, so a fresh instance serializes with no cameras; the setter
        /// replaces the whole list with whatever it is given.
        /// </summary>
        private List<DataQueryChannelParams> _queryCameras = new List<DataQueryChannelParams>();

        [XmlArray]
        public List<DataQueryChannelParams> QueryCameras
        {
            get { return _queryCameras; }
            set { _queryCameras = value; }
        }
    }
}
