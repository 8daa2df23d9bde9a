// Stand-in for Mirror's NetworkServer: the spawned objects, the connections (at most the host's
// local one) and spawning/destroying in one process. Each frame (Engine.NetworkUpdate) it runs the
// SyncVar hook check of every spawned object.
using System.Collections.Generic;
using UnityEngine;

namespace Mirror
{
    public static class NetworkServer
    {
        private static uint nextNetId = 1;

        public static bool active { get; private set; }

        /// <summary>The host client's connection (null without a host client).</summary>
        public static NetworkConnectionToClient localConnection { get; private set; }

        public static readonly Dictionary<int, NetworkConnectionToClient> connections = new Dictionary<int, NetworkConnectionToClient>();

        public static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();

        public static void Listen()
        {
            // Only the flag and the per-frame hook are set; no transport is opened and no
            // connection limit is taken, unlike Mirror's Listen(maxConns).
            active = true;
            Engine.NetworkUpdate -= CheckSyncVars;
            Engine.NetworkUpdate += CheckSyncVars;
        }

        internal static void AddLocalConnection(NetworkConnectionToClient conn)
        {
            localConnection = conn;
            connections[conn.connectionId] = conn;
        }

        internal static void RemoveLocalConnection()
        {
            connections.Remove(localConnection.connectionId);
            localConnection = null;
        }

        /// <summary>Spawns the object (OnStartServer; the client side follows when the host client is ready).</summary>
        public static void Spawn(GameObject obj, NetworkConnection ownerConnection = null)
        {
            if (!active)
            {
                Debug.LogError($"SpawnObject for {obj}, NetworkServer is not active. Cannot spawn objects without an active server.");
                return;
            }
            // An object without a NetworkIdentity throws NullReferenceException on the next line
            // in this stub; Mirror logs an error and returns without spawning.
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            identity.netId = nextNetId++;
            spawned[identity.netId] = identity;
            if (ownerConnection != null)
            {
                identity.SetOwner(ownerConnection);
            }
            identity.StartServer();
            identity.SnapshotSyncVars();
            // No spawn message goes to remote connections; only the local host client starts its
            // side, whereas Mirror sends the object to every observing ready client.
            if (NetworkClient.ready)
            {
                identity.StartClient();
            }
        }

        /// <summary>Spawns the active NetworkIdentity objects of the loaded scene that are not spawned yet.</summary>
        public static void SpawnObjects()
        {
            if (!active)
            {
                return;
            }
            foreach (NetworkIdentity identity in Object.FindObjectsOfType<NetworkIdentity>())
            {
                if (identity.netId == 0)
                {
                    identity.sceneObject = true;
                    Spawn(identity.gameObject);
                }
            }
        }

        /// <summary>OnStopAuthority/OnStopClient/OnStopServer, then Object.Destroy.</summary>
        public static void Destroy(GameObject obj)
        {
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            if (identity != null && identity.netId != 0)
            {
                identity.Unspawn();
            }
            Object.Destroy(obj);
        }

        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player)
        {
            if (conn.identity != null)
            {
                Debug.Log("AddPlayer: player object already exists");
                return false;
            }
            NetworkIdentity identity = player.GetComponent<NetworkIdentity>();
            conn.identity = identity;
            if (conn == NetworkClient.connection)
            {
                NetworkClient.localPlayer = identity;
            }
            SetClientReady(conn);
            Spawn(player, conn);
            return true;
        }

        /// <summary>Destroys the objects the connection owns and its player object.</summary>
        public static void DestroyPlayerForConnection(NetworkConnection conn)
        {
            foreach (NetworkIdentity identity in conn.owned.ToArray())
            {
                Destroy(identity.gameObject);
            }
            if (conn.identity != null)
            {
                Destroy(conn.identity.gameObject);
            }
            conn.identity = null;
        }

        /// <summary>Marks the connection ready; for the host client the spawned objects start their client side.</summary>
        public static void SetClientReady(NetworkConnection conn)
        {
            conn.isReady = true;
            // A remote connection only gets its flag set here; Mirror also spawns the server's
            // objects for that client.
            if (conn != NetworkClient.connection)
            {
                return;
            }
            foreach (NetworkIdentity identity in new List<NetworkIdentity>(spawned.Values))
            {
                if (!identity.isClient && identity.netId != 0)
                {
                    identity.StartClient();
                }
            }
        }

        public static void SetAllClientsNotReady()
        {
            foreach (NetworkConnectionToClient conn in connections.Values)
            {
                conn.isReady = false;
            }
        }

        /// <summary>Stops the server: runtime objects are destroyed, scene objects unspawned.</summary>
        public static void Shutdown()
        {
            foreach (NetworkIdentity identity in new List<NetworkIdentity>(spawned.Values))
            {
                if (identity.sceneObject)
                {
                    identity.Unspawn();
                }
                else
                {
                    Destroy(identity.gameObject);
                }
            }
            connections.Clear();
            localConnection = null;
            active = false;
        }

        /// <summary>Forgets all state without callbacks (the NetworkManager is gone).</summary>
        internal static void Clear()
        {
            foreach (NetworkIdentity identity in spawned.Values)
            {
                identity.netId = 0;
            }
            spawned.Clear();
            connections.Clear();
            localConnection = null;
            active = false;
            nextNetId = 1;
        }

        private static void CheckSyncVars()
        {
            foreach (NetworkIdentity identity in new List<NetworkIdentity>(spawned.Values))
            {
                if (identity != null && identity.netId != 0)
                {
                    identity.CheckSyncVars();
                }
            }
        }
    }
}
