// Stand-in for Mirror's NetworkManager: host, server and client start/stop in one process, scene
// changes, and the virtual callbacks with the base behaviour HQNetworkManager's `base.` calls expect.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Mirror
{
    public enum NetworkManagerMode { Offline, ServerOnly, ClientOnly, Host }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;

        public GameObject playerPrefab;

        public NetworkManagerMode mode { get; private set; }

        public virtual void OnValidate() { }

        public virtual void Awake()
        {
            // With dontDestroyOnLoad set, Mirror keeps the first manager and destroys a second
            // one; this stub lets each new manager replace the singleton.
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        public virtual void Start() { }
        public virtual void LateUpdate() { }

        /// <summary>Forgets the network state (no callbacks) when the singleton goes.</summary>
        public virtual void OnDestroy()
        {
            if ((object)singleton != this)
            {
                return;
            }
            NetworkClient.Clear();
            NetworkServer.Clear();
            singleton = null;
        }

        public virtual void OnApplicationQuit()
        {
            if (NetworkServer.active)
            {
                StopServer();
            }
            else
            {
                StopClient();
            }
        }

        public virtual void ConfigureServerFrameRate() { }

        /// <summary>Server and a local client (connection 0) that becomes ready and gets its player.</summary>
        public void StartHost()
        {
            mode = NetworkManagerMode.Host;
            NetworkServer.Listen();
            ConfigureServerFrameRate();
            OnStartServer();
            OnStartHost();
            NetworkServer.SpawnObjects();
            NetworkConnectionToClient conn = new NetworkConnectionToClient(0);
            NetworkServer.AddLocalConnection(conn);
            NetworkClient.Connect(conn);
            OnServerConnect(conn);
            OnStartClient();
            OnClientConnect(conn);
        }

        /// <summary>
        /// Unlike Mirror, nothing connects over a transport: the client becomes active on a local
        /// connection 0 and only OnStartClient runs, so OnClientConnect and the ready and
        /// add-player steps never follow.
        /// </summary>
        public void StartClient(Uri uri)
        {
            ConnectClient(uri.ToString());
        }

        private void ConnectClient(string address)
        {
            mode = NetworkManagerMode.ClientOnly;
            NetworkClient.Connect(new NetworkConnection(0));
            Debug.Log($"Connecting to {address}");
            OnStartClient();
        }

        public void StopHost()
        {
            StopClient();
            StopServer();
            OnStopHost();
        }

        /// <summary>On a host this stops the host (its client first).</summary>
        public void StopServer()
        {
            if (!NetworkServer.active)
            {
                return;
            }
            if (mode == NetworkManagerMode.Host)
            {
                StopHost();
                return;
            }
            OnStopServer();
            NetworkServer.Shutdown();
            mode = NetworkManagerMode.Offline;
        }

        public void StopClient()
        {
            if (!NetworkClient.active)
            {
                return;
            }
            NetworkConnection conn = NetworkClient.connection;
            if (mode == NetworkManagerMode.Host)
            {
                OnServerDisconnect(conn);
            }
            NetworkClient.Disconnect();
            if (mode == NetworkManagerMode.Host)
            {
                NetworkServer.RemoveLocalConnection();
            }
            OnClientDisconnect(conn);
            OnStopClient();
            mode = mode == NetworkManagerMode.Host ? NetworkManagerMode.ServerOnly : NetworkManagerMode.Offline;
        }

        /// <summary>Loads the scene (clients not ready meanwhile), spawns its objects, readies the host client.</summary>
        public virtual void ServerChangeScene(string newSceneName)
        {
            NetworkServer.SetAllClientsNotReady();
            if (NetworkClient.active)
            {
                OnClientNotReady(NetworkClient.connection);
            }
            OnServerChangeScene(newSceneName);
            // Loaded with LoadScene and finished within this same call, where Mirror loads
            // asynchronously, tells clients with a SceneMessage and finishes in a later frame.
            SceneManager.LoadScene(newSceneName);
            NetworkServer.SpawnObjects();
            OnServerSceneChanged(newSceneName);
            if (NetworkClient.active)
            {
                OnClientChangeScene(newSceneName, SceneOperation.Normal, false);
                OnClientSceneChanged(NetworkClient.connection);
            }
        }

        internal void ServerAddPlayer(NetworkConnection conn)
        {
            if (playerPrefab == null)
            {
                Debug.LogError("The PlayerPrefab is empty on the NetworkManager. Please setup a PlayerPrefab object.");
                return;
            }
            if (conn.identity != null)
            {
                Debug.LogError("There is already a player for this connection.");
                return;
            }
            OnServerAddPlayer(conn);
        }

        public virtual void OnServerConnect(NetworkConnection conn) { }

        public virtual void OnServerReady(NetworkConnection conn)
        {
            NetworkServer.SetClientReady(conn);
        }

        public virtual void OnServerAddPlayer(NetworkConnection conn)
        {
            GameObject player = Instantiate(playerPrefab);
            player.name = $"{playerPrefab.name} [connId={conn.connectionId}]";
            NetworkServer.AddPlayerForConnection(conn, player);
        }

        public virtual void OnServerDisconnect(NetworkConnection conn)
        {
            NetworkServer.DestroyPlayerForConnection(conn);
        }

        public virtual void OnServerChangeScene(string newSceneName) { }
        public virtual void OnServerSceneChanged(string sceneName) { }

        public virtual void OnClientConnect(NetworkConnection conn)
        {
            ReadyAndAddPlayer();
        }

        public virtual void OnClientDisconnect(NetworkConnection conn) { }
        public virtual void OnClientNotReady(NetworkConnection conn) { }
        public virtual void OnClientChangeScene(string newSceneName, SceneOperation sceneOperation, bool customHandling) { }

        public virtual void OnClientSceneChanged(NetworkConnection conn)
        {
            ReadyAndAddPlayer();
        }

        /// <summary>The client becomes ready and asks for its player object when it has none.</summary>
        private void ReadyAndAddPlayer()
        {
            if (!NetworkClient.ready)
            {
                NetworkClient.Ready();
            }
            if (NetworkClient.localPlayer == null)
            {
                NetworkClient.AddPlayer();
            }
        }

        public virtual void OnStartHost() { }
        public virtual void OnStartServer() { }
        public virtual void OnStartClient() { }
        public virtual void OnStopHost() { }
        public virtual void OnStopServer() { }
        public virtual void OnStopClient() { }
    }
}
