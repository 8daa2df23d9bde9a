/*
 * Animates a movement dice roll in two calls. StartDiceRoll cancels any pending hide, plays a
 * shaking sound, shows the display and starts diceCount distinct dice spinning, chosen at random.
 * StopDiceRoll lands each spinning die on its outcome, plays a roll sound and schedules the whole
 * display to hide after a delay. Outcomes are matched to activeDice by index, so StopDiceRoll
 * needs the same count that the last StartDiceRoll used.
 */
using com.ixvoto.menu.common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.ixvoto.gameplay.ui
{
    public class MovementDiceRollUI : MonoBehaviour
    {
        [SerializeField] private DieRoller6Sided[] dice;
        [SerializeField] private float delayToHide = 2f;

        [SerializeField] private GameObject[] displayActivators;

        [SerializeField] private AudioClip diceShaking;
        [SerializeField] private AudioClip diceRoll;

        private SoundEffectPlayer soundEffectPlayer;
        private List<DieRoller6Sided> activeDice = new List<DieRoller6Sided>();
        /// <summary>
        /// The pending hide of the last roll, stopped when a new roll starts before it runs.
        /// </summary>
        private Coroutine hideUI;

        private void Awake()
        {
            soundEffectPlayer = FindObjectOfType<SoundEffectPlayer>();
            SetAllActivatorsState(false);
        }

        public void StartDiceRoll(int diceCount)
        {
            // Without this, the hide left over from a previous roll could blank out the new roll
            // partway through.
            if (hideUI != null)
            {
                StopCoroutine(hideUI);
            }
            soundEffectPlayer.PlayAudio(diceShaking);
            SetAllActivatorsState(true);
            // Hides every die first, so dice left over from a previous roll are not shown
            // alongside the new ones.
            SetAllDiceState(false);

            // Picks dice without replacement. For example, with 4 dice and diceCount 2, the first
            // pick comes from indices 0-3; that index is then removed, so the second pick comes
            // from the 3 that remain and no die is used twice.
            List<int> availableDieIndices = new List<int>();
            for (int i = 0; i < dice.Length; i++)
            {
                availableDieIndices.Add(i);
            }

            activeDice.Clear();
            for (int i = 0; i < diceCount; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, availableDieIndices.Count);
                activeDice.Add(dice[availableDieIndices[randomIndex]]);
                availableDieIndices.RemoveAt(randomIndex);
            }

            foreach (DieRoller6Sided d in activeDice)
            {
                d.gameObject.SetActive(true);
                d.StartRolling();
            }
        }

        public void StopDiceRoll(int[] diceOutcome)
        {
            // An outcome array of the wrong length is ignored entirely, which leaves the dice
            // spinning and the display showing.
            if (diceOutcome.Length != activeDice.Count)
            {
                return;
            }

            soundEffectPlayer.PlayAudio(diceRoll);

            for (int i = 0; i < diceOutcome.Length; i++)
            {
                activeDice[i].StopDie(diceOutcome[i]);
            }

            hideUI = StartCoroutine(DelayToHideUI());
        }


        void SetAllActivatorsState(bool state)
        {
            foreach (GameObject go in displayActivators)
            {
                go.SetActive(state);
            }
        }

        void SetAllDiceState(bool state)
        {
            foreach (DieRoller6Sided d in dice)
            {
                d.gameObject.SetActive(state);
            }
        }

        IEnumerator DelayToHideUI()
        {
            // Uses a realtime wait, so the hide still happens when the time scale is zero.
            yield return new WaitForSecondsRealtime(delayToHide);
            SetAllDiceState(false);
            SetAllActivatorsState(false);
        }
    }
}
