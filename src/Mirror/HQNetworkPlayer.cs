/*
 * Holds a server-owned host flag for each networked player and keeps the client-side player list
 * in step. SetIsHost writes the SyncVar on the server, and Mirror replicates it to clients. A
 * client changes the flag through RequestSetIsHost, which sends CmdSetIsHost to the server. On
 * pure clients, OnStartClient and OnStopClient add the player to HQNetworkPlayers and remove it
 * again.
 */
using Mirror;
using UnityEngine;

namespace com.ixvoto.mirror
{
    public class HQNetworkPlayer : NetworkBehaviour
    {
        [SyncVar]
        private bool isHost = false;

        public bool GetIsHost() {
            return isHost;
        }

        [Client]
        public void RequestSetIsHost(bool isHost) {
            if (!NetworkClient.active) {
                Debug.LogWarning("[Client] function 'System.Void com.ixvoto.mirror.HQNetworkPlayer::RequestSetIsHost(System.Boolean)' called when client was not active");
                return;
            }

            CmdSetIsHost(isHost);
        }

        [Command]
        public void CmdSetIsHost(bool isHost)
        {
            SetIsHost(isHost);
        }

        [Server]
        public void SetIsHost(bool isHost) {
            if (!NetworkServer.active) {
                Debug.LogWarning("[Server] function 'System.Void com.ixvoto.mirror.HQNetworkPlayer::SetIsHost(System.Boolean)' called when server was not active");
                return;
            }

            this.isHost = isHost;
        }

        public override void OnStartServer() {
        }

        public override void OnStopServer() { }

        public override void OnStartClient() {
            // The player object is kept across scene loads so it survives server scene changes.
            DontDestroyOnLoad(gameObject);

            // Host mode is left out because the server side already adds each player in
            // HQNetworkManager.OnServerAddPlayer, and adding here as well would list the player
            // twice.
            if (NetworkManager.singleton.mode == NetworkManagerMode.ClientOnly) {
                HQNetworkPlayers.Instance.AddPlayer(this);
            }
        }

        public override void OnStopClient() {
            if (NetworkManager.singleton.mode == NetworkManagerMode.ClientOnly)
            {
                HQNetworkPlayers.Instance.RemovePlayer(this);
            }
        }

        public override void OnStartLocalPlayer() {
        }

        public override void OnStartAuthority() { }

        public override void OnStopAuthority() { }
    }
}
