using System.Collections.Generic;
using System.Collections.ObjectModel;
using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.turnmanagement;
using com.ixvoto.gameplay.turnmanagement.turnevents;
using Mirror;
using UnityEngine;

namespace com.ixvoto.gameplay.spells
{
    /// <summary>
    /// The spells a hero holds and whether each can still be cast, synced by spell id.
    /// </summary>
    public class SpellInventory : NetworkBehaviour
    {
        private const int WATER_OF_HEALING_AMOUNT = 4;
        private const int FIRE_OF_WRATH_DAMAGE = 1;

        public struct SpellState
        {
            public bool IsAvailableToCast;
        }

        private readonly SyncDictionary<string, SpellState> spells = new SyncDictionary<string, SpellState>();

        /// <summary>
        /// Built on each call from the synced ids.
        /// </summary>
        public ReadOnlyDictionary<SpellCard, SpellState> SpellStatuses
        {
            get
            {
                Dictionary<SpellCard, SpellState> statuses = new Dictionary<SpellCard, SpellState>();

                foreach (KeyValuePair<string, SpellState> spell in spells)
                {
                    statuses[SpellCard.GetFromID(spell.Key)] = spell.Value;
                }

                return new ReadOnlyDictionary<SpellCard, SpellState>(statuses);
            }
        }

        /// <summary>
        /// The spell can be cast once; adding it again makes it castable again.
        /// </summary>
        [Server]
        public void ServerAddSpell(SpellCard spell)
        {
            spells[spell.GetSpellId()] = new SpellState { IsAvailableToCast = true };
        }

        /// <summary>
        /// Casts a held, castable spell on a target of the kind the spell allows: applies its
        /// effect, marks it cast and records a CastSpellEvent for this hero.
        /// </summary>
        [Server]
        public void ServerCastSpell(SpellCard spell, GameObject target)
        {
            if (!spells.TryGetValue(spell.GetSpellId(), out SpellState state) || !state.IsAvailableToCast)
                return;

            if (!IsValidTarget(spell, target))
                return;

            ApplyEffect(spell, target);
            spells[spell.GetSpellId()] = new SpellState { IsAvailableToCast = false };
            GetComponent<HeroTurnEvents>().AddEvent(new CastSpellEvent(target, spell.GetSpellId()));
        }

        /// <summary>
        /// The target is of the kind the spell may be cast on.
        /// </summary>
        internal static bool IsValidTarget(SpellCard spell, GameObject target)
        {
            switch (spell.GetSpellTargets())
            {
                case SpellTargets.VisibleEnemies:
                    EnemyActor enemy = target.GetComponent<EnemyActor>();
                    return enemy != null && enemy.IsEnemyActive;
                case SpellTargets.VisibleEnemiesWithNonZeroMind:
                    EnemyActor mindEnemy = target.GetComponent<EnemyActor>();
                    return mindEnemy != null && mindEnemy.IsEnemyActive && target.GetComponent<EnemyStats>().MindPoints > 0;
                case SpellTargets.VisibleHeroes:
                    return target.GetComponent<HeroActor>() != null;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only the effects of the shipped spell cards are written.
        /// </summary>
        private static void ApplyEffect(SpellCard spell, GameObject target)
        {
            switch (spell.GetSpellEffect())
            {
                case SpellEffects.SwiftWind:
                    target.GetComponent<SpellEffectSwiftWind>().SetSwiftWindActive(true);
                    break;
                case SpellEffects.Tempest:
                    target.GetComponent<SpellEffectTempest>().SetTempestActive(true);
                    break;
                case SpellEffects.WaterOfHealing:
                    HeroStats heroStats = target.GetComponent<HeroStats>();
                    heroStats.ServerSetHealth(Mathf.Min(heroStats.Health + WATER_OF_HEALING_AMOUNT, heroStats.BodyPoints));
                    break;
                case SpellEffects.FireOfWrath:
                    target.GetComponent<EnemyStats>().TakeDamage(FIRE_OF_WRATH_DAMAGE);
                    break;
            }
        }
    }
}
