using System.Collections;
using System.Collections.Generic;
using com.ixvoto.gameplay.turnmanagement;
using com.ixvoto.gameplay.turnmanagement.turnevents;
using com.ixvoto.quest.common;
using Mirror;
using UnityEngine;

namespace com.ixvoto.gameplay.movement
{
    /// <summary>
    /// Moves a hero or an enemy along a path on the server, one cell at a time, telling the quest
    /// about every cell entered.
    /// </summary>
    public class CharacterMover : NetworkBehaviour
    {
        [Tooltip("Time in seconds to glide from one cell to the next")]
        [SerializeField]
        private float stepTime = 0.2f;

        /// <summary>
        /// A hero's step is recorded before the quest hears of it, and the move stops early when
        /// the quest answers EndMovement (a trap, an exit).
        /// </summary>
        [Server]
        public IEnumerator ProcessMove(Queue<Vector3Int> path)
        {
            HeroTurnEvents heroTurnEvents = GetComponent<HeroTurnEvents>();

            while (path.Count > 0)
            {
                Vector3Int cell = path.Dequeue();
                yield return Glide(cell);

                if (heroTurnEvents != null)
                {
                    heroTurnEvents.AddEvent(new MovementStepCompletedEvent(true));
                }

                QuestBase.ActorEnterCellFeedback feedback =
                    FindObjectOfType<QuestBase>().ActorEnteredCell(gameObject, cell);

                if (feedback.Type == QuestBase.ActorEnterCellFeedbackType.EndMovement)
                {
                    yield break;
                }
            }
        }

        private IEnumerator Glide(Vector3Int cell)
        {
            Vector3 from = transform.position;

            for (float elapsed = Time.deltaTime; elapsed < stepTime; elapsed += Time.deltaTime)
            {
                transform.position = Vector3.Lerp(from, cell, elapsed / stepTime);
                yield return null;
            }

            transform.position = cell;
        }
    }
}
