using Mirror;

namespace com.ixvoto.mirror
{
    /// <summary>
    /// The display name of a connected player, set by the server and synced to clients.
    /// </summary>
    public class HQNetworkPlayerUserName : NetworkBehaviour
    {
        [SyncVar]
        private string playerName;

        [Server]
        public void SetPlayerName(string playerName)
        {
            this.playerName = playerName;
        }

        public string GetPlayerName()
        {
            return playerName;
        }
    }
}
