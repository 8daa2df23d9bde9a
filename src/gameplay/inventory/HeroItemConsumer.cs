/*
 * Runs potion use as a round trip from client to server. The client marks itself busy and sends a
 * command. The server then starts a coroutine that shows a one-die roll on every client, waits,
 * rolls, heals the hero up to its body points and finally tells clients to clear the busy flag.
 * Callers can yield on ConsumeSingleDieHealthPotion to wait for that whole sequence.
 */
using System;
using System.Collections;
using System.Diagnostics;
using com.ixvoto.common.types;
using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.ui;
using Mirror;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace com.ixvoto.gameplay.inventory {
    public class HeroItemConsumer : NetworkBehaviour {
        [SerializeField]
        private float rollMovementDisplayTime = 1.0f;

        private bool isBusy;

        [Client]
        public void InitiateConsumeItem(string itemId) {

            ConsumableItem item = InventoryItem.GetFromID(itemId) as ConsumableItem;

            if (item == null) { return; }

            HeroController hero = GetComponent<HeroController>();

            if (hero == null) { return; }

            switch (item.GetConsumableType()) {
                case ConsumableItemType.PotionOfHealing:
                    hero.ConsumeSingleDieHealthPotion();
                    break;
                case ConsumableItemType.HeroicBrew:
                    hero.ConsumeSingleDieHealthPotion();
                    break;
                case ConsumableItemType.PotionOfDefense:
                    hero.ConsumeSingleDieHealthPotion();
                    break;
                case ConsumableItemType.PotionOfStrength:
                    hero.ConsumeSingleDieHealthPotion();
                    break;
            }
        }

        [Client]
        public IEnumerator ConsumeSingleDieHealthPotion() {

            // Set before the command so the wait below can't pass early; only RpcEndConsumePoition
            // clears it.
            isBusy = true;

            CmdServerConsumeSingleDieHealthPotion();

            yield return new WaitUntil(() => !isBusy);
        }

        [Command]
        private void CmdServerConsumeSingleDieHealthPotion() {
            StartCoroutine(ServerConsumeSingleDieHealthPotion());
        }

        [Server]
        private IEnumerator ServerConsumeSingleDieHealthPotion() {

            RpcStartRollHealth1Die();
            yield return new WaitForSecondsRealtime(rollMovementDisplayTime);

            // Integer Random.Range excludes its upper bound, so this is a six-sided roll from 1 to
            // 6.
            int diceOutcome = Random.Range(1, 7);
            RpcRollResults(diceOutcome);

            HeroStats stats = GetComponent<HeroStats>();

            int health = stats.Health;
            int maxHealth = stats.BodyPoints;

            health += diceOutcome;
            // For example, health 7 with body points 8 and a roll of 4 gives 11, which is capped
            // to 8.
            health = Mathf.Min(health, maxHealth);

            stats.ServerSetHealth(health);

            RpcEndConsumePoition();
        }

        [ClientRpc]
        void RpcRollResults(int diceOutcome) {
            FindObjectOfType<MovementDiceRollUI>().StopDiceRoll(new int[] {diceOutcome});
        }

        [ClientRpc]
        void RpcStartRollHealth1Die() {
            FindObjectOfType<MovementDiceRollUI>().StartDiceRoll(1);
        }

        [ClientRpc]
        void RpcEndConsumePoition() {
            isBusy = false;
        }
    }
}
