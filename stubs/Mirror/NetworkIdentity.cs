// Stand-in for Mirror's NetworkIdentity: the network id, owner and spawn state of an object,
// and the OnStart*/OnStop* calls on its NetworkBehaviours in Mirror's order.
using System;
using UnityEngine;

namespace Mirror
{
    public class NetworkIdentity : MonoBehaviour
    {
        private NetworkBehaviour[] behaviours;
        private bool authorityStarted;

        /// <summary>Assigned at spawn, 0 while not spawned.</summary>
        public uint netId { get; internal set; }

        /// <summary>The owner's connection, null when the server owns it.</summary>
        public NetworkConnectionToClient connectionToClient { get; internal set; }

        public bool isServer { get; private set; }

        public bool isClient { get; private set; }

        public bool isLocalPlayer => (object)NetworkClient.localPlayer == this;

        /// <summary>Owned by the local client's connection.</summary>
        public bool hasAuthority => isClient && connectionToClient != null && connectionToClient == NetworkClient.connection;

        /// <summary>The NetworkBehaviours of this object, in component order.</summary>
        public NetworkBehaviour[] NetworkBehaviours => behaviours ??= GetComponents<NetworkBehaviour>();

        /// <summary>Spawned from the loaded scene (kept, not destroyed, when the server stops).</summary>
        internal bool sceneObject;

        /// <summary>
        /// Unlike Mirror, which refuses with an error when called off the server or with a null
        /// connection, this stub checks only for a different existing owner.
        /// </summary>
        public bool AssignClientAuthority(NetworkConnection conn)
        {
            if (connectionToClient != null && connectionToClient != conn)
            {
                Debug.LogError($"AssignClientAuthority for {name} already has an owner. Use RemoveClientAuthority() first");
                return false;
            }
            SetOwner(conn);
            StartAuthority();
            return true;
        }

        internal void SetOwner(NetworkConnection conn)
        {
            connectionToClient = (NetworkConnectionToClient)conn;
            if (!conn.owned.Contains(this))
            {
                conn.owned.Add(this);
            }
        }

        internal void StartServer()
        {
            isServer = true;
            ForEachBehaviour(behaviour => behaviour.OnStartServer());
        }

        internal void StartClient()
        {
            SnapshotSyncVars();
            isClient = true;
            ForEachBehaviour(behaviour => behaviour.OnStartClient());
            StartAuthority();
            if (isLocalPlayer)
            {
                ForEachBehaviour(behaviour => behaviour.OnStartLocalPlayer());
            }
        }

        private void StartAuthority()
        {
            if (!hasAuthority || authorityStarted)
            {
                return;
            }
            authorityStarted = true;
            ForEachBehaviour(behaviour => behaviour.OnStartAuthority());
        }

        internal void StopClient()
        {
            if (authorityStarted)
            {
                authorityStarted = false;
                ForEachBehaviour(behaviour => behaviour.OnStopAuthority());
            }
            if (isClient)
            {
                isClient = false;
                ForEachBehaviour(behaviour => behaviour.OnStopClient());
            }
        }

        /// <summary>Stops the client and server sides and forgets the spawn (netId back to 0).</summary>
        internal void Unspawn()
        {
            StopClient();
            if (isServer)
            {
                isServer = false;
                ForEachBehaviour(behaviour => behaviour.OnStopServer());
            }
            NetworkServer.spawned.Remove(netId);
            if (connectionToClient != null)
            {
                connectionToClient.owned.Remove(this);
                if ((object)connectionToClient.identity == this)
                {
                    connectionToClient.identity = null;
                }
            }
            if (isLocalPlayer)
            {
                NetworkClient.localPlayer = null;
            }
            connectionToClient = null;
            netId = 0;
            sceneObject = false;
        }

        internal void SnapshotSyncVars()
        {
            ForEachBehaviour(behaviour => behaviour.SnapshotSyncVars());
        }

        internal void CheckSyncVars()
        {
            ForEachBehaviour(behaviour => behaviour.CheckSyncVars());
        }

        private void ForEachBehaviour(Action<NetworkBehaviour> call)
        {
            foreach (NetworkBehaviour behaviour in NetworkBehaviours)
            {
                call(behaviour);
            }
        }

        private void OnDestroy()
        {
            if (netId != 0)
            {
                Unspawn();
            }
        }
    }
}
