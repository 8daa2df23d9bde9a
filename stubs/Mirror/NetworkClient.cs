// Stand-in for Mirror's NetworkClient. The host client shares the server's objects; a client-only
// start just becomes active (replication to another machine is not rebuilt).
using System.Collections.Generic;

namespace Mirror
{
    public static class NetworkClient
    {
        public static bool active { get; private set; }

        public static NetworkConnection connection { get; private set; }

        public static NetworkIdentity localPlayer { get; internal set; }

        public static bool ready => connection != null && connection.isReady;

        internal static void Connect(NetworkConnection conn)
        {
            connection = conn;
            active = true;
        }

        /// <summary>Tells the server this client is ready (NetworkManager.OnServerReady).</summary>
        public static void Ready()
        {
            NetworkManager.singleton.OnServerReady(connection);
        }

        /// <summary>Asks the server for a player object (NetworkManager.OnServerAddPlayer).</summary>
        public static void AddPlayer()
        {
            NetworkManager.singleton.ServerAddPlayer(connection);
        }

        /// <summary>Stops the client side of the spawned objects and leaves.</summary>
        internal static void Disconnect()
        {
            foreach (NetworkIdentity identity in new List<NetworkIdentity>(NetworkServer.spawned.Values))
            {
                identity.StopClient();
            }
            Clear();
        }

        internal static void Clear()
        {
            active = false;
            connection = null;
            localPlayer = null;
        }
    }
}
