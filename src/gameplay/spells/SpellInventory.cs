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
        /// Built on each call from the synced ids; ids with no SpellCard asset are left out.
        /// </summary>
        public ReadOnlyDictionary<SpellCard, SpellState> SpellStatuses
        {
            get
            {
                Dictionary<SpellCard, SpellState> statuses = new Dictionary<SpellCard, SpellState>();

                foreach (KeyValuePair<string, SpellState> spell in spells)
                {
                    SpellCard card = SpellCard.GetFromID(spell.Key);

                    if (card != null)
                        statuses[card] = spell.Value;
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
        /// effect, marks it cast and records a CastSpellEvent for this hero. False when nothing
        /// was done.
        /// </summary>
        [Server]
        public bool ServerCastSpell(SpellCard spell, GameObject target)
        {
            if (!spells.TryGetValue(spell.GetSpellId(), out SpellState state) || !state.IsAvailableToCast)
                return false;

            if (!IsValidTarget(spell, target))
                return false;

            if (!ApplyEffect(spell, target))
                return false;

            spells[spell.GetSpellId()] = new SpellState { IsAvailableToCast = false };

            HeroTurnEvents heroTurnEvents = GetComponent<HeroTurnEvents>();
            if (heroTurnEvents != null)
                heroTurnEvents.AddEvent(new CastSpellEvent(target, spell.GetSpellId()));

            return true;
        }

        private static bool IsValidTarget(SpellCard spell, GameObject target)
        {
            switch (spell.GetSpellTargets())
            {
                case SpellTargets.VisibleEnemies:
                    EnemyActor enemy = target.GetComponent<EnemyActor>();
                    return enemy != null && enemy.IsEnemyActive;
                case SpellTargets.VisibleEnemiesWithNonZeroMind:
                    EnemyActor mindEnemy = target.GetComponent<EnemyActor>();
                    EnemyStats enemyStats = target.GetComponent<EnemyStats>();
                    return mindEnemy != null && mindEnemy.IsEnemyActive && enemyStats != null && enemyStats.MindPoints > 0;
                case SpellTargets.VisibleHeroes:
                    return target.GetComponent<HeroActor>() != null;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only the effects of the shipped spell cards are written; any other effect does nothing
        /// and returns false.
        /// </summary>
        private static bool ApplyEffect(SpellCard spell, GameObject target)
        {
            switch (spell.GetSpellEffect())
            {
                case SpellEffects.SwiftWind:
                    SpellEffectSwiftWind swiftWind = target.GetComponent<SpellEffectSwiftWind>();
                    if (swiftWind == null)
                        return false;
                    swiftWind.SetSwiftWindActive(true);
                    return true;
                case SpellEffects.Tempest:
                    SpellEffectTempest tempest = target.GetComponent<SpellEffectTempest>();
                    if (tempest == null)
                        return false;
                    tempest.SetTempestActive(true);
                    return true;
                case SpellEffects.WaterOfHealing:
                    HeroStats heroStats = target.GetComponent<HeroStats>();
                    if (heroStats == null)
                        return false;
                    heroStats.ServerSetHealth(Mathf.Min(heroStats.Health + WATER_OF_HEALING_AMOUNT, heroStats.BodyPoints));
                    return true;
                case SpellEffects.FireOfWrath:
                    EnemyStats enemyStats = target.GetComponent<EnemyStats>();
                    if (enemyStats == null)
                        return false;
                    enemyStats.TakeDamage(FIRE_OF_WRATH_DAMAGE);
                    return true;
                default:
                    return false;
            }
        }
    }
}
