using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.ixvoto.gameplay.combat;
using com.ixvoto.gameplay.doors;
using com.ixvoto.gameplay.inventory;
using com.ixvoto.gameplay.movement;
using com.ixvoto.gameplay.spells;
using com.ixvoto.gameplay.traps;
using com.ixvoto.gameplay.turnmanagement;
using com.ixvoto.gameplay.turnmanagement.turnevents;
using com.ixvoto.gameplay.turnmanagement.turnvalidators;
using com.ixvoto.quest.common;
using Mirror;
using UnityEngine;

namespace com.ixvoto.gameplay.characters
{
    /// <summary>
    /// The owning client's entry point for a hero's actions. Each action runs as a coroutine that
    /// keeps the controller Busy until the server says it is done; the server checks the matching
    /// turn validator before acting.
    /// </summary>
    public class HeroController : NetworkBehaviour
    {
        /// <summary>Raised on the client whenever a hero's Busy changes.</summary>
        public static event Action<HeroController, bool> ClientBusyChanged;

        private bool busy;

        /// <summary>
        /// Set before a command is sent; only the server's RpcActionCompleted clears it.
        /// </summary>
        private bool waitingForServer;

        private SpellCard castSpell;
        private Action onCast;

        public bool Busy
        {
            get { return busy; }
            private set
            {
                if (busy == value) return;
                busy = value;
                ClientBusyChanged?.Invoke(this, busy);
            }
        }

        public bool MovementActive { get; private set; }
        public bool AttackActive { get; private set; }
        public bool CastSpellActive { get; private set; }

        /// <summary>The spell chosen for casting while CastSpellActive, else null.</summary>
        public SpellCard CastSpellCard => castSpell;

        public void SetMovementActive(bool active)
        {
            MovementActive = active;
        }

        public void SetAttackActive(bool active)
        {
            AttackActive = active;
        }

        /// <summary>
        /// onCast is called once a cast has been done on the server.
        /// </summary>
        public void SetCastSpellActive(bool active, SpellCard spell, Action onCast)
        {
            CastSpellActive = active;
            castSpell = spell;
            this.onCast = onCast;
        }

        #region Client
        [Client]
        public void RollMovement()
        {
            StartCoroutine(RunBusy(GetComponent<HeroMovementDiceRoller>().ClientRunRollMovement()));
        }

        /// <summary>
        /// The path is copied at once, so the caller may go on filling its queue.
        /// </summary>
        [Client]
        public void Move(Queue<Vector3Int> path)
        {
            Vector3Int[] steps = path.ToArray();
            StartCoroutine(RunBusy(RunOnServer(() => CmdMove(steps))));
        }

        [Client]
        public void Attack(GameObject enemy)
        {
            StartCoroutine(RunBusy(RunOnServer(() => CmdAttack(enemy))));
        }

        [Client]
        public void CastSpell(GameObject target)
        {
            StartCoroutine(RunBusy(ClientRunCastSpell(castSpell, onCast, target)));
        }

        [Client]
        public void SearchForTreasure()
        {
            StartCoroutine(RunBusy(RunOnServer(CmdSearchForTreasure)));
        }

        [Client]
        public void SearchForTrap()
        {
            StartCoroutine(RunBusy(RunOnServer(CmdSearchForTrap)));
        }

        [Client]
        public void SearchForSecretDoors()
        {
            StartCoroutine(RunBusy(RunOnServer(CmdSearchForSecretDoors)));
        }

        [Client]
        public void EndTurn()
        {
            StartCoroutine(RunBusy(GetComponent<HeroTurnManager>().ClientRunEndTurn()));
        }

        [Client]
        public void ConsumeSingleDieHealthPotion()
        {
            StartCoroutine(RunBusy(GetComponent<HeroItemConsumer>().ConsumeSingleDieHealthPotion()));
        }

        /// <summary>
        /// The spell and callback are taken when the cast starts, since the UI may clear them
        /// while the server works.
        /// </summary>
        private IEnumerator ClientRunCastSpell(SpellCard spell, Action afterCast, GameObject target)
        {
            yield return RunOnServer(() => CmdCastSpell(spell.GetSpellId(), target));

            afterCast?.Invoke();
            SetCastSpellActive(false, null, null);
        }

        private IEnumerator RunBusy(IEnumerator action)
        {
            Busy = true;
            yield return action;
            Busy = false;
        }

        private IEnumerator RunOnServer(Action command)
        {
            waitingForServer = true;
            command();
            yield return new WaitUntil(() => !waitingForServer);
        }

        [TargetRpc]
        private void RpcActionCompleted()
        {
            waitingForServer = false;
        }

        [ClientRpc]
        private void RpcAttackRolled(GameObject enemy, CombatDie.Faces[] attackRoll, CombatDie.Faces[] defendRoll)
        {
            CombatDie.LogAttack(GetComponent<HeroActor>().HeroName, enemy.GetComponent<EnemyActor>().EnemyName, attackRoll, defendRoll);
        }
        #endregion

        #region Server
        [Command]
        private void CmdMove(Vector3Int[] path)
        {
            StartCoroutine(ServerMove(path));
        }

        /// <summary>
        /// The path is cut to the steps remaining this turn.
        /// </summary>
        [Server]
        private IEnumerator ServerMove(Vector3Int[] path)
        {
            int stepsRemaining = GetMovementRemainingTurnValidator.GetMovementStepsRemaining(gameObject);
            yield return GetComponent<CharacterMover>().ProcessMove(new Queue<Vector3Int>(path.Take(stepsRemaining)));

            RpcActionCompleted();
        }

        [Command]
        private void CmdAttack(GameObject enemy)
        {
            if (CanAttackTurnValidator.CanAttack(gameObject) && AttackLogic.IsValidHeroAttack(gameObject, enemy))
            {
                ServerAttack(enemy);
            }

            RpcActionCompleted();
        }

        /// <summary>
        /// Skulls of the hero's attack dice against black shields of the enemy's defend dice.
        /// </summary>
        [Server]
        private void ServerAttack(GameObject enemy)
        {
            EnemyStats enemyStats = enemy.GetComponent<EnemyStats>();

            int damage = CombatDie.RollDamage(GetComponent<HeroStats>().AttackDice, enemyStats.DefendDice,
                CombatDie.Faces.BlackShield, out CombatDie.Faces[] attackRoll, out CombatDie.Faces[] defendRoll);
            RpcAttackRolled(enemy, attackRoll, defendRoll);
            enemyStats.TakeDamage(damage);

            GetComponent<HeroTurnEvents>().AddEvent(new AttackEnemyEvent(enemy));
        }

        [Command]
        private void CmdCastSpell(string spellId, GameObject target)
        {
            if (CanCastSpellTurnValidator.CanCastSpell(gameObject))
            {
                GetComponent<SpellInventory>().ServerCastSpell(SpellCard.GetFromID(spellId), target);
            }

            RpcActionCompleted();
        }

        [Command]
        private void CmdSearchForTreasure()
        {
            StartCoroutine(ServerSearchForTreasure());
        }

        [Server]
        private IEnumerator ServerSearchForTreasure()
        {
            if (CanSearchForTreasureTurnValidator.CanSearchForTreasure(gameObject))
            {
                GetComponent<HeroTurnEvents>().AddEvent(new SearchForTreasureEvent());
                yield return FindObjectOfType<QuestBase>().SearchForTreasure(gameObject);
            }

            RpcActionCompleted();
        }

        /// <summary>
        /// Reveals the traps standing in the hero's room, or in a corridor for a hero in one.
        /// </summary>
        [Command]
        private void CmdSearchForTrap()
        {
            if (CanSearchForTrapsTurnValidator.CanSearchForTraps(gameObject))
            {
                GetComponent<HeroTurnEvents>().AddEvent(new SearchForTrapsEvent());

                int roomId = RoomManager.LocationToRoom(Vector3Int.RoundToInt(transform.position));
                foreach (SearchableTrap trap in FindObjectsOfType<SearchableTrap>())
                {
                    if (RoomManager.LocationToRoom(Vector3Int.RoundToInt(trap.transform.position)) == roomId)
                    {
                        trap.ServerReveal();
                    }
                }
            }

            RpcActionCompleted();
        }

        /// <summary>
        /// Doors stand in wall lines, in no room, so a hidden door is found when a neighbouring
        /// cell that is not a wall belongs to the hero's room (or is corridor, for a hero in one).
        /// </summary>
        [Command]
        private void CmdSearchForSecretDoors()
        {
            if (CanSearchForSecretDoorsTurnValidator.CanSearchForDoors(gameObject))
            {
                GetComponent<HeroTurnEvents>().AddEvent(new SearchForSecretDoorsEvent());

                int roomId = RoomManager.LocationToRoom(Vector3Int.RoundToInt(transform.position));
                foreach (Door door in FindObjectsOfType<Door>())
                {
                    if (door.IsHidden && IsNextToRoom(Vector3Int.RoundToInt(door.transform.position), roomId))
                    {
                        door.ServerReveal();
                    }
                }
            }

            RpcActionCompleted();
        }

        private static bool IsNextToRoom(Vector3Int cell, int roomId)
        {
            foreach (Vector3Int offset in CollisionTest.NEIGHBOUR_OFFSETS)
            {
                if (RoomManager.LocationToRoom(cell + offset) == roomId && !CollisionTest.CellContains(cell + offset, "Wall")) return true;
            }

            return false;
        }
        #endregion
    }
}
