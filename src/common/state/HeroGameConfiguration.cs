/*
 * Holds the lobby's per-hero settings in one singleton that survives scene loads: which networked
 * player controls each hero, each hero's display name, and the hero turn order. All three live in
 * Mirror sync collections, so changes made on the server reach clients. Awake keeps only the first
 * instance and seeds names and turn order from HeroTypeUtils' normal hero types. Player control is
 * filled lazily on the server the first time it is queried, and TogglePlayerControllingHero then
 * cycles it per hero.
 */
using com.ixvoto.common.types;
using com.ixvoto.menu.multiplayerlanchoosecharacterpage;
using Mirror;
using System.Collections.Generic;
using UnityEngine;
using static com.ixvoto.menu.multiplayerlanchoosecharacterpage.MultiplayerLanHeroTurnOrderController;
using com.ixvoto.mirror;
using System.Collections.ObjectModel;

namespace com.ixvoto.common.state
{
    public class HeroGameConfiguration : NetworkBehaviour
    {
        /// <summary>
        /// Maps each hero to its controlling player; it stays empty until
        /// InitializePlayerControlMap fills it on the server.
        /// </summary>
        private readonly SyncDictionary<HeroType, HQNetworkPlayer> playerControlMap = new();
        private readonly SyncDictionary<HeroType, string> heroNameMap = new();
        private readonly SyncList<HeroType> heroTurnOrder = new();

        public static HeroGameConfiguration Instance { get; private set; }

        /// <summary>
        /// Fills the map once: after a fill Count is above zero, so players who join later don't
        /// change the assignment, and only the toggle does.
        /// </summary>
        private void InitializePlayerControlMap()
        {
            // if we are only a client, don't bother
            if (NetworkManager.singleton.mode == NetworkManagerMode.ClientOnly)
            {
                return;
            }

            // If we already have more than 0 values, return (nothing to do)
            if (playerControlMap.Count > 0)
            {
                return;
            }

            // Get the list of players
            ReadOnlyCollection<HQNetworkPlayer> playerList = HQNetworkPlayers.Instance.Players;

            // If we don't have any players, return (nothing to do)
            if (playerList.Count == 0)
            {
                return;
            }

            // Fill the player control map with a cyclic fill of the players available
            // We wil fill the array with one value for each hero (i.e. 4)
            for (int i = 0; i < 4; i++)
            {
                // Assigns players round-robin over hero values 0 to 3; with three players, heroes
                // 0, 1, 2, 3 go to players 0, 1, 2, 0, and a single player controls all four.
                playerControlMap.Add((HeroType)i, playerList[i % playerList.Count]);
            }
        }

        public HQNetworkPlayer GetPlayerControllingHero(HeroType hero)
        {
            // Fills the map on the server before the lookup; a client-only peer relies on values
            // synced from the server, and a hero with no entry gives null.
            InitializePlayerControlMap();

            if (playerControlMap.TryGetValue(hero, out HQNetworkPlayer player))
            {
                return player;
            }

            return null;
        }

        public void TogglePlayerControllingHero(HeroType hero)
        {
            // Get the list of players
            ReadOnlyCollection<HQNetworkPlayer> playerList = HQNetworkPlayers.Instance.Players;

            // If we don't have any players, return (nothing to do)
            if (playerList.Count == 0)
            {
                return;
            }

            HQNetworkPlayer currentlySelectedPlayer = GetPlayerControllingHero(hero);

            // Find the index of the player who is currently selected
            int currentlySelectedPlayerIndex = -1;
            // With no break the last match wins; if the current player is not in the list the
            // index stays -1.
            for (int i = 0; i < playerList.Count; i++)
            {
                if (playerList[i].Equals(currentlySelectedPlayer))
                {
                    currentlySelectedPlayerIndex = i;
                }
            }

            // Get the index of the next player
            int nextPlayerIndex = (currentlySelectedPlayerIndex + 1) % playerList.Count;

            playerControlMap[hero] = playerList[nextPlayerIndex];
        }

        [Server]
        public void SetCharacterName(HeroType hero, string name)
        {
            if (!NetworkServer.active) { Debug.LogWarning("[Server] function 'System.Void com.ixvoto.common.state.HeroGameConfiguration::SetCharacterName(com.ixvoto.common.types.HeroType,System.String)' called when server was not active"); return; }
            heroNameMap[hero] = name;
        }

        public string GetCharacterDisplayName(HeroType hero)
        {
            if (heroNameMap.TryGetValue(hero, out string name))
            {
                return name;
            }

            return string.Empty;
        }

        /// <summary>
        /// Clearing first resets any renamed hero to its default display string.
        /// </summary>
        private void InitializeHeroNameMap()
        {
            heroNameMap.Clear();

            foreach (HeroType heroType in HeroTypeUtils.GetNormalCharacterTypes())
            {
                heroNameMap.Add(heroType, HeroTypeUtils.GetDisplayString(heroType));
            }
        }

        /// <summary>
        /// Wraps the synced list read-only, so callers see later reorders but can't change the
        /// list.
        /// </summary>
        public ReadOnlyCollection<HeroType> TurnOrder => new(heroTurnOrder);

        [Server]
        public void AlterTurnOrder(HeroType hero, TurnOrderMoveDirection direction)
        {
            if (!NetworkServer.active) { Debug.LogWarning("[Server] function 'System.Void com.ixvoto.common.state.HeroGameConfiguration::AlterTurnOrder(com.ixvoto.common.types.HeroType,com.ixvoto.menu.multiplayerlanchoosecharacterpage.MultiplayerLanHeroTurnOrderController/TurnOrderMoveDirection)' called when server was not active"); return; }
            // Snapshot the existing order
            List<HeroType> currentOrder = new();
            foreach (HeroType h in heroTurnOrder)
            {
                currentOrder.Add(h);
            }

            // Find index of the moving hero
            int currentIdx = -1;
            for (int i = 0; i < currentOrder.Count; i++)
            {
                if (currentOrder[i] == hero)
                {
                    currentIdx = i;
                }
            }
            // Up moves the hero toward index 0: with Barbarian, Dwarf, Elf, Wizard, moving Elf up
            // swaps indices 2 and 1 to give Barbarian, Elf, Dwarf, Wizard.
            int swapIdx = currentIdx + (direction == TurnOrderMoveDirection.Up ? -1 : 1);

            // Moving the first hero up or the last hero down leaves the order unchanged.
            if (swapIdx < 0 || swapIdx >= currentOrder.Count)
            {
                return; // can't move
            }

            // Swap
            HeroType tmp = currentOrder[currentIdx];
            currentOrder[currentIdx] = currentOrder[swapIdx];
            currentOrder[swapIdx] = tmp;

            // Write back
            heroTurnOrder.Clear();
            // The synced list is cleared and refilled from the swapped snapshot rather than
            // swapped in place.
            heroTurnOrder.InsertRange(0, currentOrder);
        }

        private void InitializeHeroTurnOrderMap()
        {
            heroTurnOrder.Clear();
            foreach (HeroType heroType in HeroTypeUtils.GetNormalCharacterTypes())
            {
                heroTurnOrder.Add(heroType);
            }
        }

        public string SaveGameFilePath { get; set; }

        private void Awake()
        {
            // Only the first instance is kept and persists across scene loads; any later copy is
            // deactivated and destroyed.
            if (FindObjectsOfType<HeroGameConfiguration>().Length > 1)
            {
                gameObject.SetActive(false);
                Destroy(gameObject);
            }
            else
            {
                DontDestroyOnLoad(gameObject);
                Instance = this;
            }

            InitializeHeroNameMap();
            InitializeHeroTurnOrderMap();
        }

        private void OnDestroy()
        {
            // The identity check keeps a destroyed duplicate from clearing the surviving
            // singleton.
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
