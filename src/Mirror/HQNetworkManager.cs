using Mirror;
using System;
using UnityEngine;

namespace com.ixvoto.mirror
{
    /*
       Documentation: https://mirror-networking.gitbook.io/docs/components/network-manager
       API Reference: https://mirror-networking.com/docs/api/Mirror.NetworkManager.html
    */

    public class HQNetworkManager : NetworkManager
    {
        [SerializeField]
        private GameObject hostSingletonPrefab = null;
        /// <summary>
        /// Keeps the spawned copy of hostSingletonPrefab so a restarted server can destroy it
        /// before spawning a new one.
        /// </summary>
        private GameObject serverSingletonInstance = null;
        // Counts the players who joined since the server started, so a name is not given twice
        private int playersJoined = 0;

        public event EventHandler ClientDisconnect;

        public override void OnValidate()
        {
            base.OnValidate();
        }

        /// <summary>
        /// Runs on both Server and Client
        /// Networking is NOT initialized when this fires
        /// </summary>
        public override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Runs on both Server and Client
        /// Networking is NOT initialized when this fires
        /// </summary>
        public override void Start()
        {
            base.Start();

            // Cleanup left-over data from previous runs
            HQNetworkPlayers.Instance.RemoveAll();
        }

        /// <summary>
        /// Runs on both Server and Client
        /// Networking is NOT initialized when this fires
        /// </summary>
        public override void LateUpdate()
        {
            base.LateUpdate();
        }

        /// <summary>
        /// Runs on both Server and Client
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        #region Server System Callbacks

        /// <summary>
        /// Called on the server when a new client connects.
        /// <para>Unity calls this on the Server when a Client connects to the Server. Use an override to tell the NetworkManager what to do when a client connects to the server.</para>
        /// </summary>
        /// <param name="conn">Connection from client.</param>
        public override void OnServerConnect(NetworkConnection conn)
        {
        }
        #endregion
        #region Server Configuring Callbacks

        public override void ConfigureServerFrameRate() {
            base.ConfigureServerFrameRate();
        }

        public override void OnApplicationQuit() {
            base.OnApplicationQuit();
        }

        #endregion
        public override void ServerChangeScene(string newSceneName) {
            base.ServerChangeScene(newSceneName);
        }

        /// <summary>
        /// Called on server when a scene change is initiated with ServerChangeScene().
        /// </summary>
        /// <param name="newSceneName">The name of the new scene.</param>
        public override void OnServerChangeScene(string newSceneName)
        {
        }

        /// <summary>
        /// Called on server when a scene is completed loaded, when the scene load was initiated by the server.
        /// <para>This is callled after a successful Server Scene Change or when a Host starts (since it starts a server).</para>
        /// </summary>
        /// <param name="sceneName">The name of the new scene.</param>
        public override void OnServerSceneChanged(string sceneName)
        {
        }

        #region Client System Callbacks

        /// <summary>
        /// Called on clients when a scene change is initiated by the server.
        /// </summary>
        /// <param name="newSceneName">The name of the new scene.</param>
        public override void OnClientChangeScene(string newSceneName, SceneOperation sceneOperation, bool customHandling) {
        }

        /// <summary>
        /// Called on client when a scene is completed loaded, when the scene load was initiated by the server.
        /// <para>Scene changes can cause player objects to be destroyed. The default implementation of OnClientSceneChanged in the NetworkManager is to add a player object for the connection if no player object exists.</para>
        /// </summary>
        /// <param name="conn">The network connection that the scene change message arrived on.</param>
        public override void OnClientSceneChanged(NetworkConnection conn)
        {
            base.OnClientSceneChanged(conn);
        }

        public override void OnServerReady(NetworkConnection conn)
        {
            base.OnServerReady(conn);
        }
        #endregion
        #region Start & Stop Callbacks

        // Since there are multiple versions of StartServer, StartClient and StartHost, to reliably customize
        // their functionality, users would need override all the versions. Instead these callbacks are invoked
        // from all versions, so users only need to implement this one case.

        /// <summary>
        /// This is invoked when a host is started.
        /// <para>StartHost has multiple signatures, but they all cause this hook to be called.</para>
        /// </summary>
        public override void OnStartHost()
        {
        }

        /// <summary>
        /// This is invoked when a server is started - including when a host is started.
        /// <para>StartServer has multiple signatures, but they all cause this hook to be called.</para>
        /// </summary>
        public override void OnStartServer()
        {
            // Names restart at "Player 1" for each server session.
            playersJoined = 0;
            // Destroys the previous instance first so that at most one spawned singleton exists.
            if (serverSingletonInstance != null) {
                NetworkServer.Destroy(serverSingletonInstance);
                serverSingletonInstance = null;
            }
            // hostSingletonPrefab must be assigned and carry a NetworkIdentity, because
            // NetworkServer.Spawn needs one.
            serverSingletonInstance = Instantiate(hostSingletonPrefab);
            NetworkServer.Spawn(serverSingletonInstance);
        }

        /// <summary>
        /// This is invoked when the client is started.
        /// </summary>
        public override void OnStartClient()
        {
        }

        public override void OnServerAddPlayer(NetworkConnection conn) {
            // The base call creates the player object and assigns conn.identity, so it must come
            // first.
            base.OnServerAddPlayer(conn);
            HQNetworkPlayer playerNetwork = conn.identity.GetComponent<HQNetworkPlayer>();
            HQNetworkPlayers.Instance.AddPlayer(playerNetwork);
            // The counter is never lowered on disconnect. If players 1 and 2 join and player 2
            // leaves, the next one is "Player 3", so names are not reused.
            playerNetwork.GetComponent<HQNetworkPlayerUserName>().SetPlayerName($"Player {++playersJoined}");
            // Host is true only when this player is the sole entry after being added, which is the
            // first player in an empty registry.
            playerNetwork.SetIsHost(HQNetworkPlayers.Instance.Players.Count == 1);
        }

        /// <summary>
        /// Called on the server when a client disconnects.
        /// <para>This is called on the Server when a Client disconnects from the Server. Use an override to decide what should happen when a disconnection is detected.</para>
        /// </summary>
        /// <param name="conn">Connection from client.</param>
        public override void OnServerDisconnect(NetworkConnection conn)
        {
            // A connection that never got a player object has nothing to take out of the registry.
            if (conn == null || conn.identity == null) {
                return;
            }
            if (conn.identity.TryGetComponent(out HQNetworkPlayer playerNetwork))
            {
                HQNetworkPlayers.Instance.RemovePlayer(playerNetwork);
            }

            base.OnServerDisconnect(conn);
        }

        public override void OnClientConnect(NetworkConnection conn)
        {
            base.OnClientConnect(conn);
        }

        public override void OnClientDisconnect(NetworkConnection conn) {
            // Listeners are told before the base handling runs.
            ClientDisconnect?.Invoke(this, EventArgs.Empty);
            base.OnClientDisconnect(conn);
        }

        /// <summary>
        /// Called on clients when a servers tells the client it is no longer ready.
        /// <para>This is commonly used when switching scenes.</para>
        /// </summary>
        /// <param name="conn">Connection to the Server.</param>
        public override void OnClientNotReady(NetworkConnection conn)
        {
        }
        #endregion
        #region Stop Callbacks

        /// <summary>
        /// This is called when a host is stopped.
        /// </summary>
        public override void OnStopHost()
        {
        }

        /// <summary>
        /// This is called when a server is stopped - including when a host is stopped.
        /// </summary>
        public override void OnStopServer()
        {
        }

        /// <summary>
        /// This is called when a client is stopped.
        /// </summary>
        public override void OnStopClient()
        {
        }
        #endregion
    }
}
