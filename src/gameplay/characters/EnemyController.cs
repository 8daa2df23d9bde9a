/*
 * Runs one enemy's server-side turn as a coroutine: attack a hero if one is attackable from the
 * current cell, otherwise move toward the closest hero and then try the attack again. Attack
 * checks go through AttackLogic and routes come from BFSearch. The move and the strike are handed
 * to the CharacterMover and EnemyAttacker components on the same object, and each is followed by a
 * two-second real-time pause.
 */
using com.ixvoto.gameplay.combat;
using com.ixvoto.gameplay.movement;
using Mirror;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace com.ixvoto.gameplay.characters
{
    public class EnemyController : NetworkBehaviour
    {
        public bool CanAttackAHero()
        {
            // Rounds the world position to a grid cell before checking, e.g. (2.4, 0, 3.6) becomes
            // (2, 0, 4).
            return CanAttackAHero(Vector3Int.RoundToInt(transform.position));
        }

        public bool CanAttackAHero(Vector3Int curPosition)
        {
            return AttackLogic.IsValidEnemyAttack(curPosition, out _);
        }

        public bool HeroInAttackRange()
        {
            // A null path means no hero is reachable, so the answer is false.
            var path = BFSearch.GetPathToClosestHero(this);

            if (path == null)
            {
                return false;
            }

            var enemyMovement = GetComponent<EnemyStats>().Movement;
            // True when the whole route fits within this turn's movement allowance.
            return path.Length <= enemyMovement;
        }

        [Server]
        public IEnumerator ProcessEnemyTurn()
        {
            if (CanAttackAHero())
            {
                yield return StartCoroutine(AttackHero());
            }
            else
            {
                yield return StartCoroutine(MoveTowardsHero());

                if (CanAttackAHero())
                {
                    yield return StartCoroutine(AttackHero());
                }
            }
        }

        private IEnumerator MoveTowardsHero()
        {
            var path = BFSearch.GetPathToClosestHero(this);

            if (path == null || path.Length == 0)
            {
                yield break;
            }

            var enemyMovement = GetComponent<EnemyStats>().Movement;

            if (path.Length > enemyMovement)
            {
                // Trims the route to its first Movement cells, e.g. a 7-cell path with Movement 4
                // keeps cells 0 to 3.
                path = path.Take(enemyMovement).ToArray();
            }

            var pathList = new System.Collections.Generic.List<Vector3Int>(path);

            // The loop walks backwards and drops only the cells at the end of the path where the
            // enemy may not stop; cells it only passes through stay.
            for (var i = path.Length - 1; i >= 0; i--)
            {
                var position = path[i];

                if (CollisionTest.CellContains(position,
                    CollisionTest.ENEMY_DISALLOW_MOVEMENT_END_ARRAY))
                {
                    pathList.RemoveAt(i);
                }
                else
                {
                    break;
                }
            }

            path = pathList.ToArray();

            // If every cell of the trimmed route is a disallowed end cell, the enemy stays where
            // it is.
            if (path.Length == 0)
            {
                yield break;
            }

            // Move enemy
            yield return GetComponent<CharacterMover>().ProcessMove(new System.Collections.Generic.Queue<Vector3Int>(path));

            yield return new WaitForSecondsRealtime(2f);
        }

        [Server]
        private IEnumerator AttackHero()
        {
            // Attack
            if (AttackLogic.IsValidEnemyAttack(
                Vector3Int.RoundToInt(transform.position), out var hero))
            {
                // The target is the hero returned by the validity check at the current rounded
                // position, which reflects any move made earlier this turn.
                yield return GetComponent<EnemyAttacker>().AttackHero(hero);
                yield return new WaitForSecondsRealtime(2f);
            }
        }
    }
}
