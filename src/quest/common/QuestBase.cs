/*
 * Provides the shared server-side flow of a quest: starting play once every hero is registered,
 * reacting when a hero enters a cell, treasure searches, wandering monsters, heroes leaving the
 * dungeon, and the end-of-mission result. Start-up needs two conditions that can arrive in either
 * order. OnStartServer sets questStartedOnServer, and RegisterHero records each hero type;
 * whichever comes last lets CheckInitializationCompleted schedule StartQuest, which begins turns.
 * Treasure searches draw from a deck built at server start and record hero-and-room pairs in a
 * synced list, so CanSearchForTreasure can refuse a repeat search. Subclasses supply the quest
 * texts, the wandering monster prefab and what mission success does.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using com.ixvoto.gameplay.turnmanagement;
using com.ixvoto.gameplay.turnmanagement.eventcreators;
using UnityEngine;
using com.ixvoto.gameplay.inventory;
using Mirror;
using com.ixvoto.gameplay.ui;
using com.ixvoto.gameplay.treasure;
using com.ixvoto.gameplay.saving;
using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.traps;
using UnityEngine.Events;
using com.ixvoto.gameplay.discovery;
using com.ixvoto.gameplay.combat;
using com.ixvoto.gameplay;
using com.ixvoto.common.state;
using com.ixvoto.common.types;

namespace com.ixvoto.quest.common
{
    /// <summary>
    /// Handles flow-defining events for missions
    /// </summary>
    public abstract class QuestBase : NetworkBehaviour
    {
        /// <summary>
        /// Records that a given hero object has searched a given room; it is stored in a SyncList
        /// so clients see the record as well.
        /// </summary>
        [System.Serializable]
        public struct TreasureSearchTrack
        {
            public GameObject player;
            public int roomId;
        }

        // Both server and client flags are necessary as initialization can be completed out-of-order
        private List<HeroType> herosExited = new List<HeroType>();
        /// <summary>
        /// Synced so that CanSearchForTreasure gives the same answer on a client; this class only
        /// ever adds entries.
        /// </summary>
        protected readonly SyncList<TreasureSearchTrack> treasureSearchTracking = new SyncList<TreasureSearchTrack>();
        /// <summary>
        /// The treasure deck. Each card appears as many times as its quantity, and cards that
        /// return to the deck are not removed when drawn.
        /// </summary>
        private List<TreasureCard> remainingTreasureCards = new List<TreasureCard>();
        /// <summary>
        /// Set when StartQuest runs; after that, CheckInitializationCompleted returns at once.
        /// </summary>
        private bool questStarted = false;
        /// <summary>
        /// Hero types reported through RegisterHero and checked against the configured turn order;
        /// only membership matters, so duplicates have no effect.
        /// </summary>
        private List<HeroType> registeredHeroes = new List<HeroType>();

        /// <summary>
        /// Set only in OnStartServer, so on a pure client CheckInitializationCompleted never gets
        /// past its second check.
        /// </summary>
        private bool questStartedOnServer = false;

        #region Client Methods

        public abstract string GetQuestInstructions();
        public abstract string GetQuestName();
        /// <summary>
        /// Given a hero actor and a position offset from its current position you can either
        /// return the passed in hero actor or a new Hero actor if you want to swap characters.
        /// </summary>
        [Client]
        public virtual PremovementHeroCheckResults PremovementHeroCheck(HeroActor heroActor, Vector3Int initialPosition, Vector3Int newPosition) {
            // With no active client the method returns default, whose Type is Default, the enum's
            // first value; that is the same result as the normal path.
            if (!NetworkClient.active) {
                Debug.LogWarning("[Client] function 'com.ixvoto.quest.common.QuestBase/PremovementHeroCheckResults com.ixvoto.quest.common.QuestBase::PremovementHeroCheck(com.ixvoto.gameplay.characters.HeroActor,UnityEngine.Vector3Int,UnityEngine.Vector3Int)' called when client was not active");
                return default(PremovementHeroCheckResults);
            }

            // The base behaviour never asks to exit; a subclass can override this to return
            // ExitDungeon for a particular move.
            return new PremovementHeroCheckResults()
            {
                Type = PremovementHeroCheckResultsType.Default
            };
        }

        #endregion

        #region Server Methods

        public enum PremovementHeroCheckResultsType
        {
            Default,
            ExitDungeon
        }

        public struct PremovementHeroCheckResults {
            public PremovementHeroCheckResultsType Type;
        }

        public enum ActorEnterCellFeedbackType
        {
            Default,
            EndMovement
        }

        public struct ActorEnterCellFeedback {
            public ActorEnterCellFeedbackType Type;
        }

        protected abstract void ProcessMissionSuccess();

        /// <summary>
        /// This is executed AFTER the character has moved to a new position
        /// </summary>
        [Server]
        public virtual ActorEnterCellFeedback ActorEnteredCell(GameObject characterObject, Vector3Int currentPosition) {
            if (!NetworkServer.active) {
                Debug.LogWarning("[Server] function 'com.ixvoto.quest.common.QuestBase/ActorEnterCellFeedback com.ixvoto.quest.common.QuestBase::ActorEnteredCell(UnityEngine.GameObject,UnityEngine.Vector3Int)' called when server was not active");
                return default(ActorEnterCellFeedback);
            }

            // A triggered trap returns EndMovement, which stops the rest of the move; otherwise
            // the actor keeps moving.
            if (TriggerTrapCells(characterObject, currentPosition)) {
                return new ActorEnterCellFeedback() {
                    Type = ActorEnterCellFeedbackType.EndMovement
                };
            }

            return new ActorEnterCellFeedback() {
                Type = ActorEnterCellFeedbackType.Default
            };
        }

        // For now, use the triggerable pit trap.
        // For now, if it occurs, will return true, which is used to end hero's movement
        [Server]
        private bool TriggerTrapCells(GameObject characterObject, Vector3Int currentPosition) {
            if (!NetworkServer.active) {
                Debug.LogWarning("[Server] function 'System.Boolean com.ixvoto.quest.common.QuestBase::TriggerTrapCells(UnityEngine.GameObject,UnityEngine.Vector3Int)' called when server was not active");
                return default(bool);
            }

            bool didTrigger = false;

            // Looks only for triggerable trap colliders in the cell; the trap component may sit on
            // a parent of the hit collider, hence GetComponentInParent.
            if (CollisionTest.CellContains(currentPosition, CollisionTest.TRIGGERABLE_TRAP_ARRAY, out Collider hit)) {
                var trapHandler = hit.GetComponentInParent<SearchableTrap>();
                if (trapHandler != null) {
                    trapHandler.ServerTriggerTrap(characterObject);
                    // The result is true only when a SearchableTrap was found and told to fire; a
                    // matching collider without one leaves the result false.
                    didTrigger = true;
                }
            }

            return didTrigger;
        }

        [Server]
        public void HeroExitDungeon(HeroActor heroActor)
        {
            if (!NetworkServer.active) {
                Debug.LogWarning("[Server] function 'System.Void com.ixvoto.quest.common.QuestBase::HeroExitDungeon(com.ixvoto.gameplay.characters.HeroActor)' called when server was not active");
                return;
            }

            // Recording the hero type here is what later makes DidSucceedMission return true.
            herosExited.Add(heroActor.HeroType);
            // The hero's turns are removed first, while its GameObject still exists to be passed
            // in.
            FindObjectOfType<TurnManager>().RemoveHeroTurns(heroActor.gameObject);
            NetworkServer.Destroy(heroActor.gameObject);
        }

        [Server]
        public virtual void InitiateEndMission()
        {
            if (!NetworkServer.active) {
                Debug.LogWarning("[Server] function 'System.Void com.ixvoto.quest.common.QuestBase::InitiateEndMission()' called when server was not active");
                return;
            }

            // On success, progress is saved before the success UI is shown; on failure, only the
            // failure UI is shown and nothing is saved.
            if (DidSucceedMission())
            {
                ProcessMissionSuccess();
                SaveGameState();
                FindObjectOfType<MissionSuccessUI>().ServerDisplayUI();
            } else
            {
                FindObjectOfType<MissionFailedUI>().ServerDisplayUI();
            }
        }

        [Server]
        protected virtual bool DidSucceedMission()
        {
            if (!NetworkServer.active) {
                Debug.LogWarning("[Server] function 'System.Boolean com.ixvoto.quest.common.QuestBase::DidSucceedMission()' called when server was not active");
                return default(bool);
            }

            // Base rule: the mission succeeds if at least one hero has left the dungeon. For
            // example, one of four heroes exiting gives true, and none exiting gives false.
            return herosExited.Count > 0;
        }

        public virtual bool CanSearchForTreasure(GameObject hero) {
            // Rounds the hero's world position to a grid cell and maps that cell to a room; a
            // negative id means the cell is outside every room.
            int roomId = RoomManager.LocationToRoom(Vector3Int.RoundToInt(hero.transform.position));

            // Don't allow treasure search in empty space
            if (roomId < 0) {
                return false;
            }

            // Matches on both the hero object and the room, so the same hero may still search
            // other rooms and other heroes may still search this one.
            foreach (TreasureSearchTrack track in treasureSearchTracking)
            {
                if (track.player == hero && track.roomId == roomId)
                {
                    // Already searched, but don't say for "No Treasure" message.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Logic for a search is handled server side, but the client controls showing the search animation which informs
        /// the server when completed.
        ///
        /// This method will serve as an entry point on the server to: 1) track that "hero has searched this room"; 2) Determine treasure
        /// obtained; 3) Execute the client-side hero UI logic for treasure interaction.
        /// </summary>
        [Server]
        public virtual IEnumerator SearchForTreasure(GameObject hero) {
            if (!NetworkServer.active) {
                Debug.LogWarning("[Server] function 'System.Collections.IEnumerator com.ixvoto.quest.common.QuestBase::SearchForTreasure(UnityEngine.GameObject)' called when server was not active");
                return default(IEnumerator);
            }

            // Returns the routine without starting it; the search only happens when the caller
            // runs it as a coroutine.
            return SearchForTreasureRoutine(hero);
        }

        private IEnumerator SearchForTreasureRoutine(GameObject hero) {
            // The room is worked out again on the server; outside a room the routine ends without
            // recording a search or drawing a card.
            int roomId = RoomManager.LocationToRoom(Vector3Int.RoundToInt(hero.transform.position));

            // Don't allow treasure search in empty space
            if (roomId < 0) {
                yield break;
            }

            // Track that the player searched this room
            treasureSearchTracking.Add(new TreasureSearchTrack()
            {
                player = hero,
                roomId = roomId,
            });

            // Shuffle the deck first
            System.Random rnd = new System.Random();
            // Reorders the whole deck by random keys on each search and then takes the top card; a
            // new System.Random is created for every search.
            this.remainingTreasureCards = remainingTreasureCards.OrderBy(item => rnd.Next()).ToList();

            TreasureCard extractedCard = remainingTreasureCards[0];

            // A card marked to return to the deck stays in it and can be drawn again; any other
            // card is removed, so the deck shrinks by one.
            if (!extractedCard.GetReturnToDeck())
            {
                remainingTreasureCards.RemoveAt(0);
            }

            TreasureUiProxy treasureProxy = hero.GetComponent<TreasureUiProxy>();
            // Waits until the hero's treasure UI finishes before applying any effect. The effects
            // then run in this order: gold, monster, damage, item, lost turn, and one card may
            // carry several of them.
            yield return StartCoroutine(treasureProxy.RunUi(extractedCard));

            // Apply card effects on server-side 

            // Provide Gold
            if (extractedCard.GetGoldGranted() > 0)
            {
                hero.GetComponent<Purse>().ServerModifyCoins(extractedCard.GetGoldGranted());
            }

            // If wandering monster, create an attacker and send it to the hero
            if (extractedCard.GetIsWanderingMonster())
            {
                // The search waits for the whole wandering-monster sequence, including its attack,
                // before damage and items are applied.
                yield return StartCoroutine(ProcessWanderingMonster(hero));
            }

            // Damage Client
            if (extractedCard.GetDamageReceive() > 0)
            {
                hero.GetComponent<HeroStats>().TakeDamage(extractedCard.GetDamageReceive());
            }

            // An item id that is null, empty or whitespace means the card grants no item.
            if (!string.IsNullOrWhiteSpace(extractedCard.GetInventoryItemId()))
            {
                hero.GetComponent<Inventory>().AddItem(InventoryItem.GetFromID(extractedCard.GetInventoryItemId()));
            }

            if (extractedCard.GetLoseTurn())
            {
                LoseTurnEventCreator.LoseTurn(hero);
            }
        }

        /// <summary>
        /// NOTE: Intended to be overwritten in subclasses to specify where monster should show up.>
        /// </summary>
        protected virtual IEnumerator ProcessWanderingMonster(GameObject hero) {
            // If the subclass returns no prefab, no monster appears and the search goes on with
            // the card's other effects.
            GameObject monsterPrefab = GetWanderingMonster();

            if (monsterPrefab == null) {
                yield break;
            }

            int roomId = RoomManager.LocationToRoom(Vector3Int.RoundToInt(hero.transform.position));

            // Don't allow treasure search in empty space
            if (roomId < 0) {
                yield break;
            }

            // First pass: the monster goes to the first free cell in the room from which it can
            // attack the hero.
            Vector3Int[] cells = RoomManager.RoomToPositions(roomId);

            foreach (Vector3Int cell in cells)
            {
                // Cells where an enemy may not end its movement are skipped in both passes.
                if (CollisionTest.CellContains(cell, CollisionTest.ENEMY_DISALLOW_MOVEMENT_END_ARRAY))
                {
                    continue;
                }
                if (AttackLogic.CanEnemyAttackHeroFrom(cell, hero))
                {
                    var newEnemy = Instantiate(monsterPrefab);
                    newEnemy.transform.position = cell;
                    NetworkServer.Spawn(newEnemy);

                    // The monster becomes visible 1 second after it spawns and attacks 5 seconds
                    // after that, so the attack starts about 6 seconds after the spawn.
                    yield return new WaitForSeconds(1.0f);
                    var visibilityActivator = newEnemy.GetComponent<VisibilityActivator>();
                    if (visibilityActivator != null) {
                        visibilityActivator.ServerActivateVisible();
                    }

                    yield return new WaitForSeconds(5.0f);
                    var attacker = newEnemy.GetComponent<EnemyAttacker>();

                    yield return attacker.AttackHero(hero);

                    // Stops after the first monster, so a card spawns at most one.
                    yield break;
                }
            }

                // fallback if enemy can't attack, place it somewhere it can't be seen
            foreach (Vector3Int cell in cells)
            {
                if (CollisionTest.CellContains(cell, CollisionTest.ENEMY_DISALLOW_MOVEMENT_END_ARRAY))
                {
                    continue;
                }

                // Fallback: the monster spawns at the first free cell without attacking or being
                // made visible; if every cell is blocked, no monster spawns.
                var newEnemy = Instantiate(monsterPrefab);
                newEnemy.transform.position = cell;
                NetworkServer.Spawn(newEnemy);

                yield break;
            }
        }

        public abstract GameObject GetWanderingMonster();

        private void InitializeTreasureCards() {
            // Clearing first makes a rebuild replace the deck rather than add to it.
            remainingTreasureCards.Clear();

            foreach (TreasureCard card in TreasureCard.GetAllItems())
            {
                // For example, a card with quantity 3 adds three entries, and a card with quantity
                // 0 adds none.
                for (int i = 0; i < card.GetCardQuantity(); i++)
                {
                    remainingTreasureCards.Add(card);
                }
            }
        }

        private void CheckInitializationCompleted() {
            // Four checks stop the start: the quest has already started, the server has not
            // started, there is no configuration, or some hero in the turn order is not yet
            // registered.
            if (questStarted) {
                return;
            }

            if (!questStartedOnServer) {
                return;
            }

            HeroGameConfiguration config = HeroGameConfiguration.Instance;

            if (config == null) {
                return;
            }

            // Every type in TurnOrder must be registered, while extra registered types are
            // ignored; once all are present, StartQuest runs after a 2-second delay.
            foreach (HeroType heroType in config.TurnOrder) {
                if (!registeredHeroes.Contains(heroType)) {
                    return;
                }
            }

            // All checks complete
            Invoke("StartQuest", 2f);
        }

        public void RegisterHero(HeroType heroType) {
            // Each registration runs the check again, so the last required hero can be the one
            // that starts the quest.
            registeredHeroes.Add(heroType);

            CheckInitializationCompleted();
        }

        private void StartQuest() {
            // Marked as started before play begins, so any later check returns early.
            questStarted = true;

            FindObjectOfType<TurnManager>().BeginPlay();
        }

        private void SaveGameState() {
            // Builds a save with the four heroes' display names and the current quest index, then
            // stores the returned file path on the configuration.
            GameSaveState state = new GameSaveState();

            HeroGameConfiguration config = HeroGameConfiguration.Instance;

            if (config != null)
            {
                state.HeroNames.Add(HeroType.Barbarian, config.GetCharacterDisplayName(HeroType.Barbarian));
                state.HeroNames.Add(HeroType.Dwarf, config.GetCharacterDisplayName(HeroType.Dwarf));
                state.HeroNames.Add(HeroType.Elf, config.GetCharacterDisplayName(HeroType.Elf));
                state.HeroNames.Add(HeroType.Wizard, config.GetCharacterDisplayName(HeroType.Wizard));
            }

            // Records the quest just completed, taken from the navigator's current index.
            state.LastQuestCompletedIndex = QuestNavigator.CurrentQuestIndex;

            string filePath = StorageManager.SaveGameState(state, true);
            config.SaveGameFilePath = filePath;
        }
        #endregion

        #region Start & Stop Callbacks

        public override void OnStartServer() {
            // Set before the check, so a server that starts after every hero has registered can
            // schedule the quest at once.
            questStartedOnServer = true;
            
            CheckInitializationCompleted();

            // The deck is built after the check but still before play, because StartQuest only
            // runs 2 seconds later through Invoke.
            InitializeTreasureCards();
        }

        public override void OnStopServer() { }

        public override void OnStartClient() { }

        public override void OnStopClient() { }

        public override void OnStartLocalPlayer() { }

        public override void OnStartAuthority() { }

        public override void OnStopAuthority() { }

        #endregion
    }
}
