using System.Collections;
using System.Linq;
using com.ixvoto.gameplay.characters;
using Mirror;
using UnityEngine;

namespace com.ixvoto.gameplay.combat
{
    /// <summary>
    /// An enemy's attack on a hero: skulls of the enemy's attack dice against white shields of the
    /// hero's defend dice.
    /// </summary>
    public class EnemyAttacker : NetworkBehaviour
    {
        [Server]
        public IEnumerator AttackHero(GameObject hero)
        {
            HeroStats heroStats = hero.GetComponent<HeroStats>();

            CombatDie.Faces[] attackRoll = CombatDie.Roll(GetComponent<EnemyStats>().AttackDice);
            CombatDie.Faces[] defendRoll = CombatDie.Roll(heroStats.DefendDice);
            RpcAttackRolled(hero, attackRoll, defendRoll);

            int damage = attackRoll.Count(face => face == CombatDie.Faces.Skull) -
                         defendRoll.Count(face => face == CombatDie.Faces.WhiteShield);
            heroStats.TakeDamage(Mathf.Max(0, damage));

            yield break;
        }

        [ClientRpc]
        private void RpcAttackRolled(GameObject hero, CombatDie.Faces[] attackRoll, CombatDie.Faces[] defendRoll)
        {
            Debug.Log($"{GetComponent<EnemyActor>().EnemyName} attacks {hero.GetComponent<HeroActor>().HeroName}: " +
                      $"{string.Join(", ", attackRoll)} against {string.Join(", ", defendRoll)}");
        }
    }
}
