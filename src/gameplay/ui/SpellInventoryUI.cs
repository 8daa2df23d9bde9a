/*
 * Fills the spell panel from a SpellInventoryDisplayConfig with one header per group, followed by
 * one button per spell, and shows the panel. A spell's button can be clicked only when that spell
 * is castable. The panel starts hidden, and the close button only hides it again without calling
 * back.
 */
using System;
using com.ixvoto.gameplay.spells;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.ixvoto.gameplay.ui
{
    /// <summary>
    /// Panel listing each spell group and a button per spell; a castable spell's button closes
    /// the panel and answers with its card.
    /// </summary>
    public class SpellInventoryUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject spellInventoryPanel = null;

        [SerializeField]
        private Transform contentHost = null;
        [SerializeField]
        private TMP_Text groupHeaderPrefab = null;
        [SerializeField]
        private Button spellButtonPrefab = null;

        [SerializeField]
        private Button closeButton = null;

        private Action<SpellCard> spellSelected;

        private void Awake()
        {
            closeButton.onClick.AddListener(HideUI);
        }

        private void Start()
        {
            spellInventoryPanel.SetActive(false);
        }

        /// <summary>
        /// Replaces the listed spells; only the latest caller hears the chosen spell.
        /// </summary>
        public void DisplayUI(SpellInventoryDisplayConfig config, Action<SpellCard> onSpellSelected)
        {
            spellSelected = onSpellSelected;

            // Destroy takes effect at the end of the frame, so removing children while iterating
            // contentHost does not disturb the loop.
            foreach (Transform child in contentHost)
                Destroy(child.gameObject);

            foreach (SpellInventoryGroupDisplayConfig group in config.Groups)
            {
                TMP_Text header = Instantiate<TMP_Text>(groupHeaderPrefab, contentHost);
                // A group with FamilyName "Fire" and HeroName "Wizard" gets the header "Fire
                // (Wizard)".
                header.text = $"{group.FamilyName} ({group.HeroName})";

                foreach (SpellInventorySpellDisplayConfig spellDisplay in group.Spells)
                {
                    SpellCard card = spellDisplay.Spell;

                    Button spellButton = Instantiate<Button>(spellButtonPrefab, contentHost);
                    spellButton.gameObject.name = card.GetSpellName();
                    // Passing true also finds the label when it is inactive on the prefab.
                    spellButton.GetComponentInChildren<TMP_Text>(true).text = card.GetSpellName();
                    spellButton.interactable = spellDisplay.Castable;
                    // card is a new local on each pass, so each button's lambda keeps its own
                    // spell rather than the last one.
                    spellButton.onClick.AddListener(() => SpellClicked(card));
                }
            }

            spellInventoryPanel.SetActive(true);
        }

        public void HideUI()
        {
            spellInventoryPanel.SetActive(false);
        }

        private void SpellClicked(SpellCard spell)
        {
            // Hide first, so the answer may open another panel.
            HideUI();

            // If DisplayUI was given a null callback, a click only hides the panel.
            spellSelected?.Invoke(spell);
        }
    }
}
