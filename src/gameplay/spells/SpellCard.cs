/*
 * Spell card assets loaded from Resources and looked up by their spellId. The static cache is
 * built on the first call to GetAllSpells or GetFromID and kept for the rest of the run, so both
 * lookups share one dictionary. The instance getters return the inspector-set fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.ixvoto.gameplay.spells
{
    /// <summary>
    /// One spell card: its family, its effect and what it may target.
    /// </summary>
    [CreateAssetMenu(menuName = "Spells/Spell Card")]
    public class SpellCard : ScriptableObject
    {
        /// <summary>
        /// spellId is the cache key: a card whose id is already cached is logged as a duplicate and
        /// left out, so the card already stored keeps that id.
        /// </summary>
        [Tooltip("Unique id of this spell, sent over the network.")]
        [SerializeField] private string spellId = default;
        [Tooltip("Spell name to be displayed in UI.")]
        [SerializeField] private string spellName = default;
        [Tooltip("Spell description to be displayed in UI.")]
        [SerializeField] [TextArea] private string description = default;

        [SerializeField] private SpellFamily spellFamily = default;
        [SerializeField] private SpellEffects spellEffect = default;
        [SerializeField] private SpellTargets spellTargets = default;

        public static IEnumerable<SpellCard> GetAllSpells()
        {
            if (spellLookupCache == null)
            {
                InitializeSpellCache();
            }

            // Returns the dictionary's live value collection rather than a copied list.
            return spellLookupCache.Values;
        }

        /// <summary>
        /// Null for an unknown or null id.
        /// </summary>
        public static SpellCard GetFromID(string spellIdent)
        {
            if (spellLookupCache == null)
            {
                InitializeSpellCache();
            }

            // The null test is needed because Dictionary.ContainsKey throws on a null key.
            if (spellIdent != null && spellLookupCache.ContainsKey(spellIdent))
            {
                return spellLookupCache[spellIdent];
            }

            return null;
        }

        private static void InitializeSpellCache()
        {
            // The cache is built only while it is null, so cards added to Resources after this
            // first build are not picked up.
            spellLookupCache = new Dictionary<string, SpellCard>();

            foreach (SpellCard spell in Resources.LoadAll<SpellCard>(""))
            {
                if (spellLookupCache.ContainsKey(spell.spellId))
                {
                    Debug.LogError(string.Format(
                        "Looks like there's a duplicate SpellCard ID for objects {0} and {1}",
                        spellLookupCache[spell.spellId], spell));
                }
                else
                {
                    spellLookupCache[spell.spellId] = spell;
                }
            }
        }

        public string GetSpellId() => spellId;

        public string GetSpellName() => spellName;

        public SpellFamily GetSpellFamily() => spellFamily;

        public SpellEffects GetSpellEffect() => spellEffect;

        public SpellTargets GetSpellTargets() => spellTargets;

        private static Dictionary<string, SpellCard> spellLookupCache;
    }
}
