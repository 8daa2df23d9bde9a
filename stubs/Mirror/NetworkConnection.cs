// Stand-in for Mirror's connections. In one process there is at most the host's local connection
// (connectionId 0), shared by the server side and the host client.
using System.Collections.Generic;

namespace Mirror
{
    public class NetworkConnection
    {
        public readonly int connectionId;

        /// <summary>Whether the client has loaded the scene and receives spawned objects.</summary>
        public bool isReady;

        /// <summary>The player object of this connection.</summary>
        public NetworkIdentity identity { get; internal set; }

        /// <summary>Objects this connection has authority over (the player included).</summary>
        public readonly List<NetworkIdentity> owned = new List<NetworkIdentity>();

        public NetworkConnection(int connectionId)
        {
            this.connectionId = connectionId;
        }
    }

    /// <summary>A connection as the server sees it.</summary>
    public class NetworkConnectionToClient : NetworkConnection
    {
        public NetworkConnectionToClient(int connectionId) : base(connectionId) { }
    }
}
