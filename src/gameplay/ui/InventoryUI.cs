/*
 * Shows the party inventory panel. When the panel opens, one picker is created for each hero that
 * has an Inventory, and the first hero is selected. Selecting a hero points every equipment,
 * inventory and consumable slot in the scene at that hero and shows its coins. The grid of
 * inventory slots is built once at start and reused.
 */
using UnityEngine;
using TMPro;
using com.ixvoto.gameplay.inventory;
using com.ixvoto.gameplay.characters;

namespace com.ixvoto.gameplay.ui
{
    public class InventoryUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject inventoryPanel = null;

        [SerializeField]
        private Transform characterSelectionHost = null;
        [SerializeField]
        private CharaterInventoryPickerUI characterSelectionPrefab = null;

        [SerializeField]
        private Transform InventorySlotHost = null;
        [SerializeField]
        private InventorySlotUI inventorySlotPrefab = null;

        [SerializeField]
        private TMP_Text coinsText = null;

        /// <summary>
        /// The panel starts hidden; the slot grid is built now so it already exists when the panel
        /// first opens.
        /// </summary>
        private void Start()
        {
            inventoryPanel.SetActive(false);
            InitializeInventorySlots();
        }

        public void ToggleInventoryUI()
        {
            inventoryPanel.SetActive(!inventoryPanel.activeSelf);

            if (inventoryPanel.activeSelf)
                RefreshUi();
            else
                DestroyUI();
        }

        private void RefreshUi()
        {
            // Old pickers are destroyed first so that opening the panel again does not duplicate
            // them.
            DestroyUI();

            HeroActor firstHero = null;

            Inventory[] inventories = FindObjectsOfType<Inventory>();

            foreach (Inventory inventory in inventories)
            {
                HeroActor hero = inventory.GetComponent<HeroActor>();

                if (hero == null)
                    continue;

                CharaterInventoryPickerUI characterSelector = Instantiate<CharaterInventoryPickerUI>(characterSelectionPrefab, characterSelectionHost.transform);
                characterSelector.Setup(hero);
                // Clicking a picker routes back into CharacterSelected, the same path used for the
                // default selection.
                characterSelector.characterSelected += CharacterSelected;

                if (firstHero == null)
                    firstHero = hero;
            }

            // With no hero inventories, nothing is selected and the slots keep whatever hero they
            // had.
            if (firstHero != null)
                CharacterSelected(firstHero);
        }

        private void DestroyUI()
        {
            foreach (Transform child in characterSelectionHost)
                Destroy(child.gameObject);
        }

        private void CharacterSelected(HeroActor hero)
        {
            // Highlights only the picker whose hero matches; children without a picker component
            // are skipped.
            foreach (Transform child in characterSelectionHost)
            {
                CharaterInventoryPickerUI characterUI = child.GetComponent<CharaterInventoryPickerUI>();

                if (characterUI == null)
                    continue;

                characterUI.SetSelected(characterUI.GetHero() == hero);
            }

            //go through all the equipment slots,  configure them for this hero
            EquipmentSlotUI[] equipmentSlots = GameObject.FindObjectsOfType<EquipmentSlotUI>();
            
            foreach(EquipmentSlotUI equipmentSlot in equipmentSlots)
                equipmentSlot.SetHero(hero);

            InventorySlotUI[] inventorySlots = GameObject.FindObjectsOfType<InventorySlotUI>();

            foreach (InventorySlotUI inventorySlot in inventorySlots)
                inventorySlot.SetHero(hero);

            ConsumeSlotUI[] consumableSlots = GameObject.FindObjectsOfType<ConsumeSlotUI>();

            foreach (ConsumeSlotUI inventorySlot in consumableSlots)
                inventorySlot.SetHero(hero);

            Purse purse = hero.GetComponent<Purse>();

            // Without a Purse the coin text keeps its previous value.
            if (purse != null)
                coinsText.text = purse.GetCoins().ToString();
        }

        private void InitializeInventorySlots()
        {
            foreach (Transform child in InventorySlotHost)
                Destroy(child.gameObject);

            // Builds a fixed grid of 100 slots and gives each its index, 0 to 99.
            for (int i = 0; i < 100; i++)
            {
                InventorySlotUI slot = Instantiate<InventorySlotUI>(inventorySlotPrefab, InventorySlotHost);
                slot.Setup(i);
            }

        }
    }
}
