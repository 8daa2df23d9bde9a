using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace com.ixvoto.mirror
{
    /// <summary>
    /// The players known to this process, in the order they joined.
    /// </summary>
    public class HQNetworkPlayers
    {
        private static HQNetworkPlayers instance;

        /// <summary>
        /// Made on first use.
        /// </summary>
        public static HQNetworkPlayers Instance => instance ??= new HQNetworkPlayers();

        private readonly List<HQNetworkPlayer> players = new List<HQNetworkPlayer>();

        public ReadOnlyCollection<HQNetworkPlayer> Players => players.AsReadOnly();

        public void AddPlayer(HQNetworkPlayer player)
        {
            if (!players.Contains(player))
            {
                players.Add(player);
            }
        }

        public void RemovePlayer(HQNetworkPlayer player)
        {
            players.Remove(player);
        }

        public void RemoveAll()
        {
            players.Clear();
        }

        /// <summary>
        /// The player flagged as host, or null when there is none.
        /// </summary>
        public static HQNetworkPlayer Host()
        {
            foreach (HQNetworkPlayer player in Instance.players)
            {
                if (player.GetIsHost())
                {
                    return player;
                }
            }

            return null;
        }
    }
}
