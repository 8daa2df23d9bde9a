/*
 * Runs the local player's action bar in a turn-based game. After every turn, hero-event or busy
 * notification it asks the turn validators which buttons may be used and how the movement button
 * is labelled and tinted. Each click passes the same checks (button interactable, a hero for this
 * turn, a controller, controller not busy) before it calls the hero's HeroController. The three
 * Set...Selected methods keep movement, attack and spell targeting mutually exclusive. Casting a
 * spell opens the spell inventory with a config built from every SpellInventory in the scene, and
 * then continues through the targeting UI callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using com.ixvoto.gameplay.turnmanagement;
using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.spells;
using System.Linq;
using com.ixvoto.gameplay.turnmanagement.turnvalidators;

namespace com.ixvoto.gameplay.ui
{
    public class ActionsButtons : MonoBehaviour
    {
        [Header("Buttons")]
        [SerializeField]
        private Button movementButton = null;

        [SerializeField]
        private Button attackButton = null;

        [SerializeField]
        private Button castSpellButton = null;

        [SerializeField]
        private Button searchForTreasureButton = null;

        [SerializeField]
        private Button searchForTrapsButton = null;

        [SerializeField]
        private Button searchForSecretDoorsButton = null;

        [SerializeField]
        private Button disarmTrapButton = null;

        [SerializeField]
        private Button endTurnButton = null;

        [Header("Colors")]
        [SerializeField]
        private Color selectedActionColor = Color.black;

        [Header("Text Fields")]
        [SerializeField]
        TMP_Text movementButtonTextNormal = null;
        /// <summary>
        /// Label that replaces the normal one once movement has been rolled, showing the steps
        /// left.
        /// </summary>
        [SerializeField]
        TMP_Text movementButtonTextRemaining = null;
            
        /// <summary>
        /// True only while the current turn belongs to a hero this client has authority over;
        /// RefreshUI disables every button while it is false.
        /// </summary>
        bool localPlayerTurn = false;
        GameObject currentTurnHero = null;

        /// <summary>
        /// Set when a local turn starts and not cleared when the turn ends, so the click handlers
        /// rely on currentTurnHero being null to reject input between turns.
        /// </summary>
        private HeroController heroController = null;

        private bool movementSelected = false;
        private bool attackSelected = false;
        private bool spellSelected = false;

        /// <summary>
        /// Captured in Awake before any tinting so it can be restored; the attack and cast buttons
        /// also use it as their unselected colour.
        /// </summary>
        private Color originalMovementButtonColor;

        private SpellTargetingUI spellTargetingUI = null;

        private void Awake()
        {
            // Looked up once; SetSpellSelected(false) and SpellSelectedForCast both call into it
            // without a null check.
            spellTargetingUI = FindObjectOfType<SpellTargetingUI>();
            originalMovementButtonColor = movementButton.GetComponent<Image>().color;
        }

        private void OnEnable()
        {
            //subscribe to events
            DisableAllControls();

            TurnManager.ClientTurnStarted += HandleTurnStarted;
            TurnManager.ClientTurnEnded += HandleTurnEnded;
            HeroTurnEvents.ClientEventsUpdated += HeroTurnEvents_ClientEventsUpdated;
            HeroController.ClientBusyChanged += HandleBusyUpdated;
        }

        private void OnDisable()
        {
            // Each handler subscribed in OnEnable is removed here, so a disabled bar stops
            // reacting to turn and busy changes.
            TurnManager.ClientTurnStarted -= HandleTurnStarted;
            TurnManager.ClientTurnEnded -= HandleTurnEnded;
            HeroTurnEvents.ClientEventsUpdated -= HeroTurnEvents_ClientEventsUpdated;
            HeroController.ClientBusyChanged -= HandleBusyUpdated;
        }

        public void MovementButtonClicked()
        {
            if (movementButton.interactable == false)
                return;

            if (currentTurnHero == null)
                return;

            if(heroController == null)
                return;

            if (heroController.Busy)
                return;

            // While a roll is still available, the first click rolls and enters movement mode
            // instead of toggling; after that, clicks toggle movement mode on and off.
            if (CanRollMovementTurnValidator.CanRollMovement(currentTurnHero))
            {
                heroController.RollMovement();
                SetMovementSelected(true);
                return;
            }

            SetMovementSelected(!movementSelected);
        }

        public void AttackButtonClicked()
        {
            if (attackButton.interactable == false)
                return;

            if (currentTurnHero == null)
                return;

            if (heroController == null)
                return;

            if (heroController.Busy)
                return;

            SetAttackSelected(!attackSelected);
        }

        public void CastSpellButtonClicked()
        {
            if (castSpellButton.interactable == false)
                return;

            // Rebuilt on every click, so the list reflects the inventories as they are at that
            // moment.
            SpellInventoryDisplayConfig inventoryDisplayConfig = BuildSpellInventoryDisplayConfig();

            SpellInventoryUI spellInventory = FindObjectOfType<SpellInventoryUI>();

            // SpellSelectedForCast is handed over as the callback that runs when the player picks
            // a spell.
            spellInventory.DisplayUI(inventoryDisplayConfig, SpellSelectedForCast);
        }

        public void SearchForSecretDoorsButtonClicked()
        {
            if (searchForSecretDoorsButton.interactable == false)
                return;

            if (currentTurnHero == null)
                return;

            if (heroController == null)
                return;

            if (heroController.Busy)
                return;

            // Any pending spell targeting is cleared first, which hides the targeting UI and turns
            // casting off on the controller before the search runs.
            SetSpellSelected(false);
            heroController.SearchForSecretDoors();
        }

        public void SearchForTrapsButtonClicked()
        {
            if (searchForTrapsButton.interactable == false)
                return;

            if (currentTurnHero == null)
                return;

            if (heroController == null)
                return;

            if (heroController.Busy)
                return;

            SetSpellSelected(false);
            heroController.SearchForTrap();
        }

        public void SearchForTreasureButtonClicked()
        {
            if (searchForTreasureButton.interactable == false)
                return;

            if (currentTurnHero == null)
                return;

            if (heroController == null)
                return;

            if (heroController.Busy)
                return;

            SetSpellSelected(false);
            heroController.SearchForTreasure();
        }

        public void EndTurnButtonClicked()
        {
            if (endTurnButton.interactable == false)
                return;

            if (currentTurnHero == null)
                return;

            if (heroController == null)
                return;

            if (heroController.Busy)
                return;

            // All three modes are cleared first, so no mode stays highlighted or active on the
            // controller when the turn is handed over.
            SetMovementSelected(false);
            SetAttackSelected(false);
            SetSpellSelected(false);
            heroController.EndTurn();
        }

        /// <summary>
        /// Setting true clears the other two modes. Setting false touches only this mode, so the
        /// mutual calls go one level deep: SetMovementSelected(true) calls SetAttackSelected(false)
        /// and SetSpellSelected(false), and neither of those calls back. Each call ends in
        /// RefreshUI, so a single selection can refresh the bar three times.
        /// </summary>
        void SetMovementSelected(bool isMovementSelected)
        {
            movementSelected = isMovementSelected;

            if(movementSelected)
            {
                SetAttackSelected(false);
                SetSpellSelected(false);
            }

            heroController.SetMovementActive(isMovementSelected);

            RefreshUI();
        }

        void SetAttackSelected(bool isAttackSelected)
        {
            attackSelected = isAttackSelected;

            if (attackSelected)
            {
                SetMovementSelected(false);
                SetSpellSelected(false);
            }

            heroController.SetAttackActive(isAttackSelected);

            RefreshUI();
        }

        /// <summary>
        /// Unlike the other two setters, passing true does not enable casting on the controller;
        /// SpellSelectedForCast does that after this call. Passing false hides the targeting UI and
        /// disables casting with null spell and callback.
        /// </summary>
        void SetSpellSelected(bool isSpellSelected)
        {
            spellSelected = isSpellSelected;

            if (spellSelected)
            {
                SetMovementSelected(false);
                SetAttackSelected(false);
            }
            else
            {
                spellTargetingUI.HideUI();
                heroController.SetCastSpellActive(false, null, null);
            }

            RefreshUI();
        }

        void HandleTurnStarted(TurnManager.GameTurn turn)
        {
            // A turn counts as local only if it is a player turn whose hero object has a HeroActor
            // that this client has authority over. Any other turn just clears the flag and the
            // hero.
            if(turn.IsPlayerTurn == false ||
                turn.HeroGameObject == null || 
                turn.HeroGameObject.GetComponent<HeroActor>() == null ||
                turn.HeroGameObject.GetComponent<HeroActor>().hasAuthority == false)
            {
                localPlayerTurn = false;
                currentTurnHero = null;
                return;
            }

            localPlayerTurn = true;
            currentTurnHero = turn.HeroGameObject;
            heroController = turn.HeroGameObject.GetComponent<HeroController>();
            // Only the movement flag is reset here; attack and spell selection are left as they
            // are.
            movementSelected = false;
            RefreshUI();
        }

        void HandleTurnEnded(TurnManager.GameTurn turn)
        {
            localPlayerTurn = false;
            currentTurnHero = null;
            movementSelected = false;
            RefreshUI();
        }

        void RefreshUI()
        {
            // Each button is recomputed in a fixed order; a recompute can itself deselect a mode,
            // which starts a nested refresh.
            if (localPlayerTurn == false)
            {
                DisableAllControls();
                return;
            }

            UpdateButtonStateMovement();
            UpdateButtonStateAttack();
            UpdateButtonStateCastSpell();
            UpdateButtonStateSearchForTreasure();
            UpdateButtonStateSearchForTraps();
            UpdateButtonStateSearchForSecretDoors();
            UpdateButtonStateDisarmATrap();
            UpdateButtonStateEndTurn();
        }

        void UpdateButtonStateMovement()
        {
            if (currentTurnHero == null)
                return;

            bool canRollMovement = CanRollMovementTurnValidator.CanRollMovement(currentTurnHero);
            int movementRemaining = GetMovementRemainingTurnValidator.GetMovementStepsRemaining(currentTurnHero);

            // While the controller is busy the button is locked, but the remaining-steps text
            // still updates once the roll has been made, so the count follows the hero as it
            // moves.
            if(heroController.Busy)
            {
                movementButton.interactable = false;

                if (canRollMovement == false)
                    movementButtonTextRemaining.text = $"Movement Remaining: {movementRemaining}";

                return;
            }

            // SetMovementSelected(false) calls RefreshUI and re-enters this method; because
            // movementSelected is now false, the inner pass does not deselect again.
            if (movementSelected && movementRemaining <= 0)
                SetMovementSelected(false);

            // Example: roll done, 3 steps left and movement selected gives an enabled button
            // tinted with selectedActionColor that reads "Movement Remaining: 3". When the steps
            // reach 0, the mode is dropped and the button disabled.
            movementButton.interactable = canRollMovement || movementRemaining > 0;

            if (canRollMovement)
            {
                movementButtonTextNormal.gameObject.SetActive(true);
                movementButtonTextRemaining.gameObject.SetActive(false);

                movementButton.GetComponent<Image>().color = originalMovementButtonColor;
            }
            else if (movementSelected)
            {
                movementButtonTextNormal.gameObject.SetActive(false);
                movementButtonTextRemaining.gameObject.SetActive(true);
                movementButtonTextRemaining.text = $"Movement Remaining: {movementRemaining}";

                movementButton.GetComponent<Image>().color = selectedActionColor;
            }
            else
            {
                movementButtonTextNormal.gameObject.SetActive(false);
                movementButtonTextRemaining.gameObject.SetActive(true);
                movementButtonTextRemaining.text = $"Movement Remaining: {movementRemaining}";

                movementButton.GetComponent<Image>().color = originalMovementButtonColor;
            }
        }

        void UpdateButtonStateAttack()
        {
            if (heroController.Busy)
            {
                attackButton.interactable = false;
                return;
            }

            if (currentTurnHero == null)
                return;

            bool canAttack = CanAttackTurnValidator.CanAttack(currentTurnHero);

            // Drops attack mode automatically once the validator stops allowing an attack.
            if (attackSelected && !canAttack)
                SetAttackSelected(false);

            attackButton.interactable = canAttack;

            if (attackSelected)
                attackButton.GetComponent<Image>().color = selectedActionColor;
            else
                attackButton.GetComponent<Image>().color = originalMovementButtonColor;
        }

        void UpdateButtonStateCastSpell()
        {
            if (heroController.Busy)
            {
                castSpellButton.interactable = false;
                return;
            }

            if (currentTurnHero == null)
                return;

            bool canCastSpell = CanCastSpellTurnValidator.CanCastSpell(currentTurnHero);

            castSpellButton.interactable = canCastSpell;

            // The selected tint needs both casting allowed and a spell selected.
            if (canCastSpell && spellSelected)
                castSpellButton.GetComponent<Image>().color = selectedActionColor;
            else
                castSpellButton.GetComponent<Image>().color = originalMovementButtonColor;


            // Runs after tinting, so when casting becomes unavailable, targeting is hidden and
            // casting on the controller is switched off.
            if (canCastSpell == false && spellSelected)
                SetSpellSelected(false);
        }

        void UpdateButtonStateSearchForTreasure()
        {
            if (heroController.Busy)
            {
                searchForTreasureButton.interactable = false;
                return;
            }

            if (currentTurnHero == null)
                return;

            bool canSearchForTreasure = CanSearchForTreasureTurnValidator.CanSearchForTreasure(currentTurnHero);

            searchForTreasureButton.interactable = canSearchForTreasure;
        }

        void UpdateButtonStateSearchForTraps()
        {
            if (heroController.Busy)
            {
                searchForTrapsButton.interactable = false;
                return;
            }

            if (currentTurnHero == null)
                return;

            bool canSearchForTraps = CanSearchForTrapsTurnValidator.CanSearchForTraps(currentTurnHero);

            searchForTrapsButton.interactable = canSearchForTraps;
        }

        void UpdateButtonStateSearchForSecretDoors()
        {
            if (heroController.Busy)
            {
                searchForSecretDoorsButton.interactable = false;
                return;
            }

            if (currentTurnHero == null)
                return;

            bool canSearchForSecretDoors = CanSearchForSecretDoorsTurnValidator.CanSearchForDoors(currentTurnHero);

            searchForSecretDoorsButton.interactable = canSearchForSecretDoors;
        }

        void UpdateButtonStateDisarmATrap()
        {
            disarmTrapButton.interactable = false;
        }

        void UpdateButtonStateEndTurn()
        {
            if (heroController.Busy)
            {
                endTurnButton.interactable = false;
                return;
            }

            if (currentTurnHero == null)
                return;

            bool canEndTurn = CanEndTurnValidator.CanEndTurn(currentTurnHero);

            endTurnButton.interactable = canEndTurn;
        }

        /// <summary>
        /// Also puts the movement button back to its normal label, so the remaining-steps text does
        /// not stay visible between turns.
        /// </summary>
        void DisableAllControls()
        {
            movementButton.interactable = false;
            attackButton.interactable = false;
            castSpellButton.interactable = false;
            searchForTreasureButton.interactable = false;
            searchForTrapsButton.interactable = false;
            searchForSecretDoorsButton.interactable = false;
            disarmTrapButton.interactable = false;
            endTurnButton.interactable = false;

            movementButtonTextNormal.gameObject.SetActive(true);
            movementButtonTextRemaining.gameObject.SetActive(false);
        }

        /// <summary>
        /// A hero event or a busy change triggers a full recompute, whoever the sender is.
        /// </summary>
        private void HeroTurnEvents_ClientEventsUpdated(HeroTurnEvents sender)
        {
            RefreshUI();
        }

        void HandleBusyUpdated(HeroController sender, bool newBusy)
        {
            RefreshUI();
        }

        #region spells

        /// <summary>
        /// Collects each inventory's spell statuses per hero object (inventories with no statuses
        /// are skipped), then regroups all spells by spell family into one display group per
        /// family.
        /// </summary>
        SpellInventoryDisplayConfig BuildSpellInventoryDisplayConfig()
        {
            Dictionary<GameObject, List<SpellInventorySpellDisplayConfig>> data = new Dictionary<GameObject, List<SpellInventorySpellDisplayConfig>>();

            SpellInventory[] inventories = FindObjectsOfType<SpellInventory>();

            foreach(SpellInventory inventory in inventories)
            {
                System.Collections.ObjectModel.ReadOnlyDictionary<SpellCard, SpellInventory.SpellState> statuses = inventory.SpellStatuses;

                if (statuses == null || statuses.Count == 0)
                    continue;

                if (!data.ContainsKey(inventory.gameObject))
                    data.Add(inventory.gameObject, new List<SpellInventorySpellDisplayConfig>());

                foreach (KeyValuePair<SpellCard, SpellInventory.SpellState> pair in statuses)
                {
                    // The last flag is true only for spells in the current turn hero's own
                    // inventory that this client has authority over and that are available to
                    // cast. Other heroes' spells are listed with their availability, but they
                    // cannot be cast from here.
                    data[inventory.gameObject].Add(new SpellInventorySpellDisplayConfig(pair.Key, pair.Value.IsAvailableToCast,
                        inventory.gameObject == currentTurnHero && inventory.hasAuthority == true && pair.Value.IsAvailableToCast));
                }
            }

            // Maps each family to the first hero the dictionary enumeration yields with a spell of
            // that family; this hero's name labels the group.
            Dictionary<SpellFamily, GameObject> familiesWithSpells = new Dictionary<SpellFamily, GameObject>();
            foreach(KeyValuePair<GameObject, List<SpellInventorySpellDisplayConfig>> heroAndSpells in data)
            {
                foreach(SpellInventorySpellDisplayConfig spell in heroAndSpells.Value)
                {
                    if (!familiesWithSpells.ContainsKey(spell.Spell.GetSpellFamily()))
                        familiesWithSpells.Add(spell.Spell.GetSpellFamily(), heroAndSpells.Key);
                }
            }

            Dictionary<SpellFamily, List<SpellInventorySpellDisplayConfig>> results = new Dictionary<SpellFamily, List<SpellInventorySpellDisplayConfig>>();

            foreach(KeyValuePair<GameObject, List<SpellInventorySpellDisplayConfig>> heroAndSpells in data)
            {
                foreach(SpellInventorySpellDisplayConfig spell in heroAndSpells.Value)
                {
                    if (!results.ContainsKey(spell.Spell.GetSpellFamily()))
                        results.Add(spell.Spell.GetSpellFamily(), new List<SpellInventorySpellDisplayConfig>());

                    results[spell.Spell.GetSpellFamily()].Add(spell);
                }
            }

            List<SpellInventoryGroupDisplayConfig> groups = new List<SpellInventoryGroupDisplayConfig>();

            // Example: hero A holds two spells of one family and hero B one spell of another,
            // giving two groups labelled A and B. If both held the same family, one group would
            // list all their spells under the first hero's name.
            foreach (KeyValuePair<SpellFamily, List<SpellInventorySpellDisplayConfig>> spell in results)
                groups.Add(new SpellInventoryGroupDisplayConfig(SpellFamilyUtility.GetSpellFamilyDisplayName(spell.Key), familiesWithSpells[spell.Key].GetComponent<HeroActor>().HeroName, spell.Value.ToArray()));

            return new SpellInventoryDisplayConfig(groups.ToArray());
        }

        /// <summary>
        /// The targeting UI is set up before the mode switches, and the controller receives HideUI
        /// so it can close targeting itself.
        /// </summary>
        void SpellSelectedForCast(SpellCard spell)
        {
            spellTargetingUI.Initialize(spell, SpellTargetCancel);
            SetSpellSelected(true);
            heroController.SetCastSpellActive(true, spell, spellTargetingUI.HideUI);
        }

        /// <summary>
        /// Called by the targeting UI on cancel; leaves spell mode, which hides targeting and
        /// disables casting.
        /// </summary>
        void SpellTargetCancel()
        {
            SetSpellSelected(false);
        }

        #endregion

    }

}
