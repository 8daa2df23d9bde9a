/*
 * Answers and sends LAN discovery broadcasts through Mirror's discovery base class. On the server,
 * ProcessRequest builds a reply that carries the transport's server URI, the host player's name
 * and the current player count. On the client, StartDiscovery stores a listener before
 * broadcasting empty requests, and ProcessResponse passes each reply's fields on to that listener.
 * Replies that arrive while no listener is stored are dropped.
 */
using System;
using System.Net;
using Mirror;
using UnityEngine;
using Mirror.Discovery;

namespace com.ixvoto.mirror {
    public class HQNetworkDiscovery : NetworkDiscoveryBase<DiscoveryRequest, DiscoveryResponse>
    {
        /// <summary>
        /// Set by StartDiscovery(INetworkDiscoveryAware); while it is null, ProcessResponse ignores
        /// every reply.
        /// </summary>
        private INetworkDiscoveryAware discoverer;

        protected override void ProcessClientRequest(DiscoveryRequest request, IPEndPoint endpoint)
        {
            base.ProcessClientRequest(request, endpoint);
        }

        /// <summary>
        /// The reply reads the name from the player that HQNetworkPlayers reports as host, so a
        /// host player must already be registered when a request arrives.
        /// </summary>
        protected override DiscoveryResponse ProcessRequest(DiscoveryRequest request, IPEndPoint endpoint) {
                return new DiscoveryResponse()
                {
                    uri = Transport.activeTransport.ServerUri(),
                    hostName = HQNetworkPlayers.Host().GetComponent<HQNetworkPlayerUserName>().GetPlayerName(),
                    currentPlayers = HQNetworkPlayers.Instance.Players.Count
                };
        }

        public void StartDiscovery(INetworkDiscoveryAware discoverer) {
            // The listener is stored before broadcasting starts, so even the first replies find
            // it.
            this.discoverer = discoverer;
            StartDiscovery();
        }

        protected override DiscoveryRequest GetRequest()
        {
            return new DiscoveryRequest();
        }

        protected override void ProcessResponse(DiscoveryResponse response, IPEndPoint endpoint)
        {
            if (discoverer != null) {
                discoverer.ServerDetected(response.hostName, response.uri, response.currentPlayers);
            }
        }
    }

    public class DiscoveryRequest : NetworkMessage {}

    public class DiscoveryResponse : NetworkMessage {
        public Uri uri;
        public int currentPlayers;
        public string hostName;
    }
}
