/*
 * Groups active frame channels by the server they are attached to and serializes each server's
 * queried channels into an XML DataQueryParams string. It then reconciles the per-server frame
 * receivers against that result: it stops and drops receivers for servers that are no longer
 * listed, creates and starts receivers for new servers, and sends a fresh query to existing ones.
 * A new receiver sends its query only after its Started event fires, because that request needs
 * the receiver's session id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using System.IO;

namespace CydaTra.BrirarelManagerFiles
{
    public class BrirarelMultyServerManager : BrirarelManager
    {

        public override void UpdateCameras()
        {
            UpdateCamerasOnMultyServers();
        }

        private void UpdateCamerasOnMultyServers()
        {
            // Holding this lock across both steps keeps the channel set fixed between building the
            // queries and applying them. The nested lock taken while building the queries is
            // reentrant on the same thread.
            lock (FrameChannels)
            {
                Dictionary<Guid, string> serverToParamsDict = CreateQueryParamsForMultipleServers();
                UpdateFrameReceivers(serverToParamsDict);
            }
        }
        Dictionary<Guid, string> CreateQueryParamsForMultipleServers()
        {
            var serversToParamsList = new Dictionary<Guid, List<DataQueryChannelParams>>();
            lock (FrameChannels)
            {   
                foreach (var frameChannel in FrameChannels.Values)
                {
                    if (frameChannel.IsActive())
                    {
                        Guid server = frameChannel.Description.AttachedToServer;
                        // For example, two active channels on server A and one on server B give
                        // two keys, and A's list holds the queried params of both of its channels.
                        if (!serversToParamsList.ContainsKey(server))
                            serversToParamsList.Add(server, new List<DataQueryChannelParams>());
                        serversToParamsList[server].AddRange(frameChannel.GetQueriedChannels());
                    }
                }
            }
            var result = new Dictionary<Guid, string>();
            foreach (var server in serversToParamsList.Keys)
            {
                var dataQuery = new DataQueryParams() { QueryCameras = serversToParamsList[server] };
                var xmlSerializer = new XmlSerializer(typeof(DataQueryParams));
                using (var sw = new StringWriter())
                {
                    xmlSerializer.Serialize(sw, dataQuery);
                    result.Add(server, sw.ToString());
                }
            }
            return result;
        }
        void UpdateFrameReceivers(Dictionary<Guid, string> serverToParamsDict)
        {
            var newKeys = serverToParamsDict.Keys;
            // ToList copies the keys first, because removing entries from FrameReceivers while
            // enumerating its Keys would throw.
            var actualRemovedKeys = FrameReceivers.Keys.Where(guid => !newKeys.Contains(guid)).ToList();
            foreach (var key in actualRemovedKeys)
            {
                FrameReceivers[key].Stop();
                FrameReceivers.Remove(key);
            }
            foreach (var key in newKeys)
            {
                if (!FrameReceivers.ContainsKey(key))
                {
                    var frameReceiver = new FrameReceiver();
                    frameReceiver.FrameReady += new FrameReadyEventHandler(frameReceiver_FrameReady);
                    // The handler captures serverToParamsDict, so it sends the query built by the
                    // call that created this receiver.
                    frameReceiver.Started += (obj, args) =>
                    {
                        var updateRequest = new UpdateRequest();
                        var receiver = obj as FrameReceiver;
                        if (receiver == null)
                            return;
                        updateRequest.Start(GetServerUrlByServerId(receiver.ServerId), Username, Password, receiver.SessionId, serverToParamsDict[receiver.ServerId]);
                    };
                    frameReceiver.InfoReady += new GetInfoEventHandler(frameReceiver_InfoReady);
                    // ServerId is set before Start so the Started handler can look up the URL and
                    // query for this server.
                    frameReceiver.ServerId = key;
                    frameReceiver.Source = new Uri(string.Format(@"{0}/data?login={1}&password={2}", GetServerUrlByServerId(key), Uri.EscapeDataString(Username), Uri.EscapeDataString(Password)));
                    FrameReceivers.Add(key, frameReceiver);
                    frameReceiver.Start();
                }
                else
                {
                    // An existing receiver keeps its connection, and only its query is replaced
                    // through a separate request tied to its session id.
                    var updateRequest = new UpdateRequest();
                    var frameReceiver = FrameReceivers[key];
                    updateRequest.Start(GetServerUrlByServerId(key), Username, Password, frameReceiver.SessionId, serverToParamsDict[key]);
                }
            }
        }
    }
}
