using Mirror;

namespace com.ixvoto.gameplay.inventory
{
    /// <summary>
    /// The hero's gold coins, changed on the server and synced to clients.
    /// </summary>
    public class Purse : NetworkBehaviour
    {
        [SyncVar]
        private int coins;

        public int GetCoins()
        {
            return coins;
        }

        [Server]
        public void ServerModifyCoins(int amount)
        {
            coins += amount;
        }
    }
}
