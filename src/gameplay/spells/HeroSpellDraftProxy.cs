/*
 * Gives each hero found in the scene, on the server, every spell card whose family is in the list
 * set for that hero's type. StartSpellDraft asks GetSpellFamilies for the hero's list, then scans
 * the whole card cache from SpellCard.GetAllSpells and adds each match through the hero's
 * SpellInventory.ServerAddSpell. The four per-type arrays are filled in the inspector.
 */
using System.Collections.Generic;
using com.ixvoto.common.types;
using com.ixvoto.gameplay.characters;
using Mirror;
using UnityEngine;

namespace com.ixvoto.gameplay.spells
{
    /// <summary>
    /// Hands out the spell cards before play: each hero gets every card of the families set for
    /// its hero type.
    /// </summary>
    public class HeroSpellDraftProxy : NetworkBehaviour
    {
        /// <summary>
        /// Each array defaults to empty, so a hero type left unset in the inspector draws no
        /// spells. A family listed twice still adds each card only once, since only Contains is
        /// tested.
        /// </summary>
        [SerializeField] private SpellFamily[] barbarianSpellFamilies = new SpellFamily[0];
        [SerializeField] private SpellFamily[] dwarfSpellFamilies = new SpellFamily[0];
        [SerializeField] private SpellFamily[] elfSpellFamilies = new SpellFamily[0];
        [SerializeField] private SpellFamily[] wizardSpellFamilies = new SpellFamily[0];

        [Server]
        public void StartSpellDraft()
        {
            foreach (HeroActor hero in FindObjectsOfType<HeroActor>())
            {
                SpellInventory spellInventory = hero.GetComponent<SpellInventory>();
                List<SpellFamily> families = new List<SpellFamily>(GetSpellFamilies(hero.HeroType));

                foreach (SpellCard spell in SpellCard.GetAllSpells())
                {
                    // Running the draft again re-adds the same ids, and ServerAddSpell then marks
                    // spells already cast as castable again.
                    if (families.Contains(spell.GetSpellFamily()))
                        spellInventory.ServerAddSpell(spell);
                }
            }
        }

        /// <summary>
        /// Hero types without a list get no families.
        /// </summary>
        private SpellFamily[] GetSpellFamilies(HeroType heroType)
        {
            switch (heroType)
            {
                case HeroType.Barbarian:
                    return barbarianSpellFamilies;
                case HeroType.Dwarf:
                    return dwarfSpellFamilies;
                case HeroType.Elf:
                    return elfSpellFamilies;
                case HeroType.Wizard:
                    return wizardSpellFamilies;
                default:
                    return new SpellFamily[0];
            }
        }
    }
}
