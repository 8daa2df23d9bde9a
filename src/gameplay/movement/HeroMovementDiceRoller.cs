using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.spells;
using com.ixvoto.gameplay.turnmanagement.eventcreators;
using com.ixvoto.gameplay.ui;
using Mirror;
using UnityEngine;

namespace com.ixvoto.gameplay.movement
{
    /// <summary>
    /// Client provides an interface to the server to roll the hero movement requests.
    /// </summary>
    public class HeroMovementDiceRoller : NetworkBehaviour
    {
        /// <summary>
        /// Amount of time in seconds to display the dice roll animation
        /// </summary>
        [Tooltip("Amount of time in seconds to display the dice roll animation")]
        [SerializeField]
        private float rollMovementDisplayTime = 1f;
        
        /// <summary>
        /// Connection to hero stats for number of dice to roll.
        /// </summary>
        private HeroStats heroStats;
        
        /// <summary>
        /// Local flag for dice roll state.
        /// </summary>
        private bool isClientRollingMovement;

        /// <summary>
        /// Grab a reference to the hero stats.
        /// </summary>
        private void Awake()
        {
            heroStats = GetComponent<HeroStats>();
        }

        /// <summary>
        /// Mark roll in progress and tell the server an action should be started.
        /// </summary>
        /// <returns></returns>
        [Client]
        public IEnumerator ClientRunRollMovement()
        {
            if (!NetworkClient.active)
            {
                Debug.LogWarning("[Client] function 'System.Collections.IEnumerator com.ixvoto.gameplay.movement.HeroMovementDiceRoller::ClientRunRollMovement()' called when client was not active");
                yield break;
            }
            isClientRollingMovement = true;
            CmdServerStartRollMovement();

            // Only the server's RpcEndRollMovement clears the flag. If that never arrives, this
            // coroutine never ends.
            yield return new WaitUntil(() => !isClientRollingMovement);
        }
        
        /// <summary>
        /// Kick off the process of rolling the dice.
        /// </summary>
        [Command]
        private void CmdServerStartRollMovement()
        {
            StartCoroutine(ProcessRollMovement());
        }

        /// <summary>
        /// Roll the dice and give the results to the client.
        /// </summary>
        /// <returns></returns>
        [Server]
        private IEnumerator ProcessRollMovement()
        {
            if (!NetworkServer.active)
            {
                Debug.LogWarning("[Server] function 'System.Collections.IEnumerator com.ixvoto.gameplay.movement.HeroMovementDiceRoller::ProcessRollMovement()' called when server was not active");
                yield break;
            }
            int diceCount = GetMovementDiceCount();
            // Every client starts the animation with the same dice count before any value is
            // rolled.
            RpcStartRollMovement(diceCount);
            
            RollMovementStartedEventCreator.RollMovementStarted(gameObject);
            
            // Real time is used so the animation length does not depend on the game time scale.
            yield return new WaitForSecondsRealtime(rollMovementDisplayTime);

            List<int> rolledOutcome = new List<int>();
            for (int count = 0; count < diceCount; count++)
            {
                // Random.Range with integers excludes the upper bound, so each die is 1 to 6.
                rolledOutcome.Add(GetMovementDieRoll());
            }
            // The results go to every client so they all stop the animation on the same faces.
            RpcMovementRollResults(rolledOutcome.ToArray());

            int totalRollValue = rolledOutcome.Sum();
            RollMovementCompletedEventCreator.RollMovementCompleted(gameObject, totalRollValue);
            
            // This is sent last so the waiting client coroutine resumes only after the results and
            // completion event.
            RpcEndRollMovement();
        }

        /// <summary>
        /// Tell the client to end rolling and reset local state.
        /// </summary>
        [TargetRpc]
        private void RpcEndRollMovement()
        {
            isClientRollingMovement = false;
        }

        /// <summary>
        /// Tell the client that a dice roll should start.
        /// </summary>
        /// <param name="diceCount"></param>
        [ClientRpc]
        private void RpcStartRollMovement(int diceCount)
        {
            FindObjectOfType<MovementDiceRollUI>().StartDiceRoll(diceCount);
        }

        /// <summary>
        /// Tell the client the roll outcome.
        /// </summary>
        /// <param name="diceOutcome"></param>
        [ClientRpc]
        private void RpcMovementRollResults(int[] diceOutcome)
        {
            FindObjectOfType<MovementDiceRollUI>().StopDiceRoll(diceOutcome);
        }
        
        /// <summary>
        /// Determine the number of dice to roll.  Get the value from the hero stats then any modifications based on
        /// attached spells.
        /// </summary>
        /// <returns></returns>
        [Server]
        private int GetMovementDiceCount()
        {
            if (!NetworkServer.active)
            {
                Debug.LogWarning("[Server] function 'System.Int32 com.ixvoto.gameplay.movement.HeroMovementDiceRoller::GetMovementDiceCount()' called when server was not active");
                // Returns zero dice when the server is not active.
                return default;
            }
            int diceCount = heroStats.MovementDice;
            
            // Get any active spell effect.
            SpellEffectSwiftWind swiftWindSpell = GetComponent<SpellEffectSwiftWind>();
            if (swiftWindSpell != null && swiftWindSpell.SwiftWindActive)
            {
                // The spell is spent on this roll. For example, 2 base dice become 4, and 3 become
                // 6 and are capped to 4.
                diceCount *= 2;
                swiftWindSpell.SetSwiftWindActive(false);
                Debug.Log("Double movement roll due to swift wind.");
            }
            // No more than four dice are ever rolled.
            return Mathf.Min(diceCount, 4);
        }

        /// <summary>
        /// Simulates a die roll with randomness on the server side.
        /// </summary>
        /// <returns></returns>
        private static int GetMovementDieRoll()
        {
            return Random.Range(1, 7);
        }
    }
}
