/*
 * Filters the shared turn start and end events down to this hero's own turns and raises them again
 * as static per-hero events, with one pair for the server and one pair for the client. A client
 * ends its hero's turn with ClientRunEndTurn, which sends a command to the server. The server ends
 * the turn through TurnManager and then replies to the owning client, which releases the waiting
 * coroutine. The busy flag is the only state shared between that coroutine and the reply.
 */
using System;
using System.Collections;

using Mirror;

using UnityEngine;

namespace com.ixvoto.gameplay.turnmanagement
{
    public class HeroTurnManager : NetworkBehaviour
    {
        /// <summary>
        /// ClientRunEndTurn sets this flag, and only the server's targeted reply clears it.
        /// </summary>
        private bool isBusy = false;

        /// <summary>This is invoked on the server when it's that hero's turn</summary>
        public static event Action<HeroTurnManager> ServerTurnStarted;

        /// <summary>This is invoked on the server when that hero's turn ends</summary>
        public static event Action<HeroTurnManager> ServerTurnEnded;

        /// <summary>This is invoked on the client when it's that hero's turn</summary>
        public static event Action<HeroTurnManager> ClientTurnStarted;

        /// <summary>This is invoked on the client when that hero's turn ends</summary>
        public static event Action<HeroTurnManager> ClientTurnEnded;

        /// <summary>
        /// Hooks are added in Awake with no mode check, so every instance hears all four events,
        /// even while disabled, until OnDestroy.
        /// </summary>
        private void Awake()
        {
            TurnManager.ServerTurnStarted += HandleServerTurnStarted;
            TurnManager.ServerTurnEnded += HandleServerTurnEnded;
            TurnManager.ClientTurnStarted += HandleClientTurnStarted;
            TurnManager.ClientTurnEnded += HandleClientTurnEnded;
        }

        private void OnDestroy()
        {
            TurnManager.ServerTurnStarted -= HandleServerTurnStarted;
            TurnManager.ServerTurnEnded -= HandleServerTurnEnded;
            TurnManager.ClientTurnStarted -= HandleClientTurnStarted;
            TurnManager.ClientTurnEnded -= HandleClientTurnEnded;
        }

        /// <summary>
        /// Handy utility that plays a turn out in a synchronous (blocked) way.
        /// </summary>
        [Client]
        public IEnumerator ClientRunEndTurn()
        {
            isBusy = true;
            CmdEndTurn();
            // This polls each frame until RpcEndTurnCompleted clears isBusy, and it never finishes
            // if the reply does not arrive.
            yield return new WaitUntil(() => !isBusy);
        }

        [Command]
        void CmdEndTurn()
        {
            TurnManager turnManager = FindObjectOfType<TurnManager>();
            if (turnManager != null)
            {
                turnManager.EndHeroTurn(gameObject);
            }
            else
            {
                // The reply below is still sent after this error, so the client's wait ends either
                // way.
                Debug.LogError("CmdEndTurn encountered a null turn manager.");
            }
            // This is sent after EndHeroTurn returns, so the client resumes only once the server
            // has handled the turn end.
            RpcEndTurnCompleted();
        }

        [TargetRpc]
        void RpcEndTurnCompleted()
        {
            isBusy = false;
        }

        [Client]
        private void HandleClientTurnEnded(TurnManager.GameTurn turn)
        {
            if (!IsOurTurn(turn)) return;

            ClientTurnEnded?.Invoke(this);
        }

        [Client]
        private void HandleClientTurnStarted(TurnManager.GameTurn turn)
        {
            if (!IsOurTurn(turn)) return;

            ClientTurnStarted?.Invoke(this);
        }

        [Server]
        private void HandleServerTurnEnded(TurnManager.GameTurn turn)
        {
            if (!IsOurTurn(turn)) return;

            ServerTurnEnded?.Invoke(this);
        }

        [Server]
        private void HandleServerTurnStarted(TurnManager.GameTurn turn)
        {
            if (!IsOurTurn(turn)) return;

            ServerTurnStarted?.Invoke(this);
        }

        private bool IsOurTurn(TurnManager.GameTurn turn)
        {
            // Enemy turns fail the first check, and another hero's turn fails the second, so both
            // are ignored.
            return turn.IsPlayerTurn && turn.HeroGameObject == this.gameObject;
        }

    }
}
