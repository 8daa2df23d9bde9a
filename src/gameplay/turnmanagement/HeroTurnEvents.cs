using System;
using System.Collections.Generic;

using Mirror;

using com.ixvoto.gameplay.turnmanagement.turnevents;

namespace com.ixvoto.gameplay.turnmanagement
{
    /// <summary>
    /// Per-hero list of what happened in that hero's current turn, synced from the server to
    /// clients.
    /// </summary>
    public class HeroTurnEvents : NetworkBehaviour
    {

        public static event Action<HeroTurnEvents> ServerEventsUpdated;
        public static event Action<HeroTurnEvents> ClientEventsUpdated;

        /// <summary>
        /// Only the server writes this list; clients see changes through the SyncList callback.
        /// </summary>
        readonly SyncList<HeroTurnEvent> turnEvents = new SyncList<HeroTurnEvent>();

        private void OnEnable()
        {
            // Server events are raised on a server or a host ("host" in mirror is both); a
            // client-only instance never hears them, so it does not subscribe.
            if (NetworkManager.singleton.mode != NetworkManagerMode.ClientOnly)
            {
                // Turn hooks are skipped on a client-only instance, but the sync callback below is always hooked.
                TurnManager.ServerTurnStarted += TurnManager_ServerTurnStarted;
                TurnManager.ServerTurnEnded += TurnManager_ServerTurnEnded;
            }
            turnEvents.Callback += TurnEvents_Callback;
        }

        private void OnDisable()
        {
            // Server events are raised on a server or a host ("host" in mirror is both); a
            // client-only instance never hears them, so it does not subscribe.
            if (NetworkManager.singleton.mode != NetworkManagerMode.ClientOnly)
            {
                TurnManager.ServerTurnStarted -= TurnManager_ServerTurnStarted;
                TurnManager.ServerTurnEnded -= TurnManager_ServerTurnEnded;
            }
            turnEvents.Callback -= TurnEvents_Callback;
        }

        /// <summary>
        /// Clears only when this hero's own turn ends; enemy turns and other heroes' turns leave
        /// the list alone.
        /// </summary>
        private void TurnManager_ServerTurnEnded(TurnManager.GameTurn turn)
        {
            if (turn.IsPlayerTurn && turn.HeroGameObject == gameObject)
                ClearEvents();
        }

        private void TurnManager_ServerTurnStarted(TurnManager.GameTurn turn)
        {
            if (turn.IsPlayerTurn && turn.HeroGameObject == gameObject)
            {
                // Clearing before adding leaves TurnStartEvent as the first entry of every turn.
                ClearEvents();
                AddEvent(new TurnStartEvent());
            }
        }

        private void TurnEvents_Callback(SyncList<HeroTurnEvent>.Operation op, int itemIndex, HeroTurnEvent oldItem, HeroTurnEvent newItem)
        {
            // Fires once per list operation, so a Clear followed by an Add raises it twice.
            ClientEventsUpdated?.Invoke(this);
        }

        [Server]
        public void AddEvent(HeroTurnEvent newEvent)
        {
            turnEvents.Add(newEvent);
            // Server listeners are notified directly, since this callback path serves clients.
            ServerEventsUpdated?.Invoke(this);
        }

        [Server]
        public void ClearEvents()
        {
            turnEvents.Clear();
            ServerEventsUpdated?.Invoke(this);
        }

        /// <summary>
        /// Yields items one at a time, so callers cannot change the synced list through the result.
        /// </summary>
        public IEnumerable<HeroTurnEvent> GetEvents()
        {
            foreach (HeroTurnEvent turnEvent in turnEvents)
            {
                yield return turnEvent;
            }
        }

    }
}
