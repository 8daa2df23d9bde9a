/*
 * Shows a panel naming a spell and asking for its target; Initialize keeps the cancel callback and
 * opens the panel, and the cancel button hides the panel and then calls that callback.
 */
using System;
using com.ixvoto.gameplay.spells;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.ixvoto.gameplay.ui
{
    /// <summary>
    /// Asks the player to choose a target for a spell, with a cancel button.
    /// </summary>
    public class SpellTargetingUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject targetingPanel = null;

        [SerializeField]
        private TMP_Text instructionsText = null;

        [SerializeField]
        private Button cancelButton = null;

        private Action cancelled;

        private void Awake()
        {
            // Hooked once here, so repeated Initialize calls only replace the stored callback and
            // never add listeners.
            cancelButton.onClick.AddListener(CancelClicked);
        }

        private void Start()
        {
            targetingPanel.SetActive(false);
        }

        public void Initialize(SpellCard spell, Action onCancel)
        {
            cancelled = onCancel;

            instructionsText.text = $"{spell.GetSpellName()}: choose a target";
            targetingPanel.SetActive(true);
        }

        public void HideUI()
        {
            targetingPanel.SetActive(false);
        }

        private void CancelClicked()
        {
            HideUI();

            // Null until the first Initialize, and then a click only hides the panel.
            cancelled?.Invoke();
        }
    }
}
