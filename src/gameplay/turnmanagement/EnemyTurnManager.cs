using Mirror;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.spells;

namespace com.ixvoto.gameplay.turnmanagement
{
    /// <summary>
    /// Server-side driver for the enemy half of a turn: every active enemy acts at most once, then
    /// control goes back to the TurnManager.
    /// </summary>
    public class EnemyTurnManager : NetworkBehaviour
    {
        TurnManager turnManager;

        private void Awake()
        {
            turnManager = FindObjectOfType<TurnManager>();
        }

        private void OnEnable()
        {
            // Server events are raised on a server or a host ("host" in mirror is both); a
            // client-only instance never hears them, so it does not subscribe.
            if (NetworkManager.singleton.mode == NetworkManagerMode.ClientOnly)
                return;

            TurnManager.ServerTurnStarted += HandleTurnStarted;
            TurnManager.ServerTurnEnded += HandleTurnEnded;
        }

        private void OnDisable()
        {
            // Server events are raised on a server or a host ("host" in mirror is both); a
            // client-only instance never hears them, so it does not subscribe.
            if (NetworkManager.singleton.mode == NetworkManagerMode.ClientOnly)
                return;

            TurnManager.ServerTurnStarted -= HandleTurnStarted;
            TurnManager.ServerTurnEnded -= HandleTurnEnded;
        }

        [Server]
        private void HandleTurnEnded(TurnManager.GameTurn turn)
        {
        }

        [Server]
        private void HandleTurnStarted(TurnManager.GameTurn turn)
        {
            if (turn.IsPlayerTurn)
            {
                // It's not a mob's turn, we can't do anything here
                return;
            }
            // Runs as a coroutine so each enemy's action can span frames before the next one
            // starts.
            StartCoroutine(ExecuteEnemyTurn());
        }

        [Server]
        private IEnumerator ExecuteEnemyTurn()
        {
            // Get a list of all of the monsters that need to take their turn
            List<EnemyActor> enemies = GetAllActiveEnemies();
            // An empty enemy list still falls through to EndTurn, so the turn is always handed
            // back.
            if (enemies != null && enemies.Count > 0)
            {
                yield return StartCoroutine(ProcessEnemyTurns(enemies));
            }
            EndTurn();
        }

        [Server]
        private IEnumerator ProcessEnemyTurns(List<EnemyActor> enemies)
        {
            // first, check for work done by any created tempest spells
            HashSet<EnemyActor> enemiesThatTookTheirTurn = new HashSet<EnemyActor>();
            foreach (EnemyActor enemy in enemies)
            {
                SpellEffectTempest tempest = enemy.GetComponent<SpellEffectTempest>();
                // Tempest costs exactly one turn: the flag is cleared here, so the enemy acts
                // again next enemy turn.
                if (tempest.TempestActive)
                {
                    // Marking the enemy as done makes every later pass skip it.
                    enemiesThatTookTheirTurn.Add(enemy);
                    tempest.SetTempestActive(false);
                    Debug.Log("Due to tempest - " + enemy.EnemyName + " loses turn.");
                }
            }

            // Next, let the mobs that can attack a hero take their turn, that tends to be the highest priority
            foreach (EnemyActor enemy in enemies)
            {
                // Each enemy acts in at most one pass; this set carries that rule across the
                // passes below.
                if (enemiesThatTookTheirTurn.Contains(enemy))
                {
                    continue;
                }

                EnemyController enemyController = enemy.GetComponent<EnemyController>();
                if (enemyController.CanAttackAHero())
                {
                    // Waiting on each enemy keeps actions strictly sequential, so one enemy's
                    // result is visible before the next one decides.
                    yield return StartCoroutine(enemyController.ProcessEnemyTurn());
                    enemiesThatTookTheirTurn.Add(enemy);
                }
            }
            // Next, check for mobs that are already in their attacking range of the party
            foreach (EnemyActor enemy in enemies)
            {
                if (enemiesThatTookTheirTurn.Contains(enemy))
                {
                    continue;
                }

                EnemyController enemyController = enemy.GetComponent<EnemyController>();
                // Second priority: enemies that did not qualify in the first pass but have a hero
                // in range.
                if (enemyController.HeroInAttackRange())
                {
                    yield return StartCoroutine(enemyController.ProcessEnemyTurn());
                    enemiesThatTookTheirTurn.Add(enemy);
                }
            }
            // finally check for movement
            foreach (EnemyActor enemy in enemies)
            {
                if (enemiesThatTookTheirTurn.Contains(enemy))
                {
                    continue;
                }

                EnemyController enemyController = enemy.GetComponent<EnemyController>();
                // Every enemy left over acts here, so no active, non-tempested enemy is skipped.
                yield return StartCoroutine(enemyController.ProcessEnemyTurn());
            }
        }

        /// <summary>
        /// Scans the scene on every call, so enemies spawned or deactivated since the last turn are
        /// picked up.
        /// </summary>
        private List<EnemyActor> GetAllActiveEnemies()
        {
            // Note --- if we get more complex mob spawning, we'll need to maintain a list and update it as needed
            List<EnemyActor> enemies = new List<EnemyActor>();
            EnemyActor[] enemyCharacters = FindObjectsOfType<EnemyActor>();
            foreach (EnemyActor enemyActor in enemyCharacters)
            {
                if (enemyActor.IsEnemyActive)
                {
                    enemies.Add(enemyActor);
                }
            }
            return enemies;
        }

        private void EndTurn()
        {
            // Must run after every enemy coroutine has finished, or the next turn would start
            // while enemies are still acting.
            turnManager.EndEnemyTurn();
        }
    }
}
