using System.Collections;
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

            int damage = CombatDie.RollDamage(GetComponent<EnemyStats>().AttackDice, heroStats.DefendDice,
                CombatDie.Faces.WhiteShield, out CombatDie.Faces[] attackRoll, out CombatDie.Faces[] defendRoll);
            RpcAttackRolled(hero, attackRoll, defendRoll);
            heroStats.TakeDamage(damage);

            yield break;
        }

        [ClientRpc]
        private void RpcAttackRolled(GameObject hero, CombatDie.Faces[] attackRoll, CombatDie.Faces[] defendRoll)
        {
            CombatDie.LogAttack(GetComponent<EnemyActor>().EnemyName, hero.GetComponent<HeroActor>().HeroName, attackRoll, defendRoll);
        }
    }
}
