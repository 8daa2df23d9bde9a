using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.spells;
using com.ixvoto.common.state;
using com.ixvoto.common.types;
using com.ixvoto.mirror;
using com.ixvoto.quest.common;

using Mirror;

using UnityEngine;

namespace com.ixvoto.gameplay.turnmanagement
{
    /// <summary>
    /// Server-authoritative turn order: one turn per hero in the configured turn order, followed by
    /// a single Quest Lord turn at the end of the list.
    /// </summary>
    public class TurnManager : NetworkBehaviour
    {
        [SerializeField]
        private float firstTurnDelay = 1.0f;

        public GameTurn CurrentTurn
        {
            get { return this.currentTurn; }
        }

        /// <summary>
        /// Wraps the synced list on every read, so callers see the live turns but cannot add or
        /// remove them.
        /// </summary>
        public ReadOnlyCollection<GameTurn> Turns
        {
            get { return new ReadOnlyCollection<GameTurn>(this.turns); }
        }

        public static event Action<GameTurn> ServerTurnEnded;
        public static event Action<GameTurn> ServerTurnStarted;

        public static event Action<GameTurn> ClientTurnEnded;
        public static event Action<GameTurn> ClientTurnStarted;

        private GameTurn clientPreviousTurn;

        /// <summary>
        /// Rebuilds the turn list from scratch; with no HeroActor in the scene it returns before
        /// adding any turn, so no first turn is ever scheduled.
        /// </summary>
        [Server]
        public void BeginPlay()
        {
            // Set up the spell draft before gameplay begins
            FindObjectOfType<HeroSpellDraftProxy>().StartSpellDraft();

            this.turns.Clear();

            HeroGameConfiguration heroConfiguration = HeroGameConfiguration.Instance;

            HeroActor[] heroes = FindObjectsOfType<HeroActor>();

            if(heroes == null || heroes.Length == 0)
            {
                return;
            }

            // Set up all of the hero turns
            foreach (HeroType hero in heroConfiguration.TurnOrder)
            {
                // FirstOrDefault returns null when no HeroActor matches this hero type, and
                // reading gameObject on it then throws, so every hero in TurnOrder needs an actor
                // in the scene.
                GameTurn heroTurn = new GameTurn()
                {
                    IsPlayerTurn = true,
                    Player = heroConfiguration.GetPlayerControllingHero(hero),
                    Hero = hero,
                    HeroGameObject = heroes.Where(ha => ha.HeroType == hero).FirstOrDefault().gameObject
                };



                this.turns.Add(heroTurn);
            }

            // Set up the Quest Lord's turn
            GameTurn questLordTurn = new GameTurn()
            {
                IsPlayerTurn = false,
                Player = null,
                HeroGameObject = null
            };

            // The Quest Lord turn is always added last, after every hero turn, so it closes each
            // round.
            this.turns.Add(questLordTurn);

            // Start the first turn after a delay
            Invoke(nameof(StartServerFirstTurn), this.firstTurnDelay);
        }

        /// <summary>
        /// Ends the hero's turn first if it is the current one, then removes the first player turn
        /// bound to that hero object.
        /// </summary>
        [Server]
        public void RemoveHeroTurns(GameObject hero)
        {
            // End any mission early if the last hero is removed, this works also in Host/Server mode
            if(this.turns.Count == 2)
            {
                FindObjectOfType<QuestBase>().InitiateEndMission();

                return;
            }

            // End the turn NOW if it's the current hero's turn
            this.EndHeroTurn(hero);

            foreach (GameTurn turn in turns)
            {
                if(turn.IsPlayerTurn && turn.HeroGameObject == hero)
                {
                    // Remove the turn for the hero that disconnected
                    turns.Remove(turn);

                    // Only remove one turn per hero
                    break;
                }
            }
        }

        [Server]
        public void EndHeroTurn(GameObject hero)
        {
            // Only if the turn that's ending is the hero
            if(!currentTurn.IsPlayerTurn || currentTurn.HeroGameObject != hero)
            {
                return;
            }

            ServerIncrementCurrentTurn();
        }

        /// <summary>
        /// Ignored during a hero turn, so a late or repeated call cannot skip a hero.
        /// </summary>
        [Server]
        public void EndEnemyTurn()
        {
            // Only if the current turn is the enemies, otherwise do nothing
            if(currentTurn.IsPlayerTurn)
            {
                return;
            }

            ServerIncrementCurrentTurn();
        }

        [SyncVar(hook = nameof(CurrentTurnUpdated))]
        private GameTurn currentTurn;

        /// <summary>
        /// Moves to the next turn, wrapping after the Quest Lord back to the first hero, skipping
        /// heroes whose body points are zero or less.
        /// </summary>
        [Server]
        private void ServerIncrementCurrentTurn()
        {
            // Figure out the curent turn index
            int currentTurnIndex = 0;
            // Matches turns by hero object. The Quest Lord turn has a null hero object, so when it
            // is current the search stops at the first null entry. If nothing matches, the index
            // stays 0.
            for(int index = 0; index < turns.Count; index++)
            {
                if(turns[index].HeroGameObject == this.currentTurn.HeroGameObject)
                {
                    currentTurnIndex = index;
                    break;
                }
            }

            // Increment the turn until we find the next turn that's okay
                // Make sure that we skip any players who have no body points
            do
            {
                // Example: with three heroes and the Quest Lord (4 turns), index 3 wraps to 0. The
                // Quest Lord turn never satisfies the skip condition, so the loop always ends.
                currentTurnIndex = (currentTurnIndex + 1) % turns.Count;
            } while(
                turns[currentTurnIndex].IsPlayerTurn &&
                turns[currentTurnIndex].HeroGameObject != null &&
                turns[currentTurnIndex].HeroGameObject.GetComponent<HeroStats>() != null &&
                turns[currentTurnIndex].HeroGameObject.GetComponent<HeroStats>().Health <= 0
            );

            // If no hero is left alive, all of the heroes are dead
                // Call EndMission which will display the fail state right away
            if(!turns.Any(turn => turn.IsPlayerTurn && turn.HeroGameObject != null && turn.HeroGameObject.GetComponent<HeroStats>().Health > 0))
            {
                FindObjectOfType<QuestBase>().InitiateEndMission();

                return;
            }

            // The index should now point to the correct next player and turn; it is read before
            // dead heroes' turns are removed, which shifts the list
            GameTurn nextTurn = turns[currentTurnIndex];

            // Kill off any of the hero's that are out of commission
            this.KillOffDeadPlayers();

            this.ServerStartTurn(nextTurn);
        }

        /// <summary>
        /// Heroes with Health at or below zero are removed from the turn order and destroyed on the
        /// network. This check uses Health, as the skip above does.
        /// </summary>
        [Server]
        private void KillOffDeadPlayers()
        {
            HeroStats[] heroStats = FindObjectsOfType<HeroStats>();

            if(heroStats == null)
            {
                return;
            }

            foreach(HeroStats heroStat in heroStats)
            {
                // The hero whose turn is ending goes at the next change of turn, so that removing it
                // does not end its turn again; a hero already removed (its object stays until the
                // end of the frame) is not removed twice
                if(heroStat.Health <= 0 && heroStat.gameObject != currentTurn.HeroGameObject &&
                    turns.Any(turn => turn.HeroGameObject == heroStat.gameObject))
                {
                    // The turn entry is removed before the object is destroyed, because the
                    // removal matches on that same object.
                    this.RemoveHeroTurns(heroStat.gameObject);
                    NetworkServer.Destroy(heroStat.gameObject);
                }
            }
        }

        /// <summary>
        /// Called through Invoke by name from BeginPlay, so renaming it needs the nameof there to
        /// stay in step.
        /// </summary>
        [Server]
        private void StartServerFirstTurn()
        {
            this.ServerStartTurn(turns[0], true);
        }

        /// <summary>
        /// Ending listeners fire with the outgoing turn before currentTurn is replaced. The first
        /// turn has no previous turn, so it fires no ending event.
        /// </summary>
        [Server]
        private void ServerStartTurn(GameTurn gameTurn, bool isFirstTurn = false)
        {
            // Turn off the turn for the current player, but not for the first turn
            if(!isFirstTurn)
            {
                this.NotifyServerTurnEnding();
            }

            // The SyncVar assignment is what drives CurrentTurnUpdated on clients.
            this.currentTurn = gameTurn;

            this.NotifyServerTurnStarting();
        }

        [Server]
        private void NotifyServerTurnStarting()
        {
            ServerTurnStarted?.Invoke(this.currentTurn);
        }

        [Server]
        private void NotifyServerTurnEnding()
        {
            ServerTurnEnded?.Invoke(this.CurrentTurn);
        }

        /// <summary>
        /// SyncVar hook: clients get the ending event for the old turn, then the starting event for
        /// the new one, in that order.
        /// </summary>
        [Client]
        private void CurrentTurnUpdated(GameTurn oldTurn, GameTurn newTurn)
        {

            ClientTurnEnded?.Invoke(oldTurn);

            ClientTurnStarted?.Invoke(newTurn);
        }

        private readonly SyncList<GameTurn> turns = new SyncList<GameTurn>();

        public override void OnStartServer()
        {
        }

        public override void OnStopServer()
        {
        }

        public override void OnStartClient()
        {
        }

        public override void OnStopClient()
        {
        }

        public override void OnStartLocalPlayer()
        {
        }

        public override void OnStartAuthority()
        {
        }

        public override void OnStopAuthority()
        {
        }

        /// <summary>
        /// Sent over the network as part of the synced list and SyncVar, so its fields must stay
        /// serializable by Mirror.
        /// </summary>
        [Serializable]
        public struct GameTurn
        {
            public bool IsPlayerTurn;
            public HQNetworkPlayer Player;
            public HeroType Hero;
            public GameObject HeroGameObject;
        }
    }
}
