/*
 * Quest rules for an escape where a hero leaves by reaching a cell tagged Stairway. Before a move,
 * stepping from a non-stairway cell onto a stairway is reported as a dungeon exit. As heroes enter
 * cells, a per-hero flag records having stood off the stairway, and a later entry onto a stairway
 * exits that hero and ends the movement. Every other case falls through to QuestBase.
 */
using com.ixvoto.gameplay;
using com.ixvoto.gameplay.characters;
using com.ixvoto.quest.common;
using Mirror;
using System.Collections.Generic;
using UnityEngine;

namespace com.ixvoto.quest.test
{
    public class GronksLair : QuestBase
    {
        /// <summary>
        /// Set in the inspector and handed out by GetWanderingMonster.
        /// </summary>
        [SerializeField] private GameObject wanderingMonster;

        /// <summary>
        /// Keyed by hero object and only ever set to true, so a hero that starts on the stairway
        /// must step off before stepping on can count as an exit.
        /// </summary>
        private Dictionary<GameObject, bool> actorLeftStairwell = new Dictionary<GameObject, bool>();

        public override string GetQuestInstructions()
        {
            return "You and your fellow heroes have been locked away in Gronk's dungeon. While the guards are distracted you manage to unlock the cell door and prepare to rush the guards. In order to succeed you must find the exit stairway without losing your lives.";
        }

        public override string GetQuestName()
        {
            return "Gronk's Lair";
        }

        public override GameObject GetWanderingMonster()
        {
            return wanderingMonster;
        }

        public override PremovementHeroCheckResults PremovementHeroCheck(HeroActor heroActor, Vector3Int initialPosition, Vector3Int newPosition)
        {
            if (!CollisionTest.CellContains(initialPosition, "Stairway") && CollisionTest.CellContains(newPosition, "Stairway"))
            {
                return new PremovementHeroCheckResults()
                {
                    Type = PremovementHeroCheckResultsType.ExitDungeon,
                };
            }

            return base.PremovementHeroCheck(heroActor, initialPosition, newPosition);
        }

        public override ActorEnterCellFeedback ActorEnteredCell(GameObject actorObject, Vector3Int actorPos)
        {
            HeroActor heroActor = actorObject.GetComponent<HeroActor>();
            if (heroActor != null)
            {
                if (!CollisionTest.CellContains(actorPos, "Stairway"))
                    actorLeftStairwell[actorObject] = true;

                // Example: a hero starts on the stairway (no entry), moves off (flag set), moves
                // back on, and exits here.
                if (CollisionTest.CellContains(actorPos, "Stairway") && actorLeftStairwell.ContainsKey(actorObject) && actorLeftStairwell[actorObject])
                {
                    HeroExitDungeon(heroActor);
                    return new ActorEnterCellFeedback()
                    {
                        Type = ActorEnterCellFeedbackType.EndMovement,
                    };
                }
            }

            return base.ActorEnteredCell(actorObject, actorPos);
        }

        /// <summary>
        /// The Mirror Server attribute keeps this empty override from running on clients.
        /// </summary>
        [Server]
        protected override void ProcessMissionSuccess()
        {
        }
    }
}
