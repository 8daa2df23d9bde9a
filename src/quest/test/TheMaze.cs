/*
 * Maze quest where heroes win by finding a cell tagged Stairway, with no wandering monster. A move
 * from a non-stairway cell onto a stairway is flagged beforehand as a dungeon exit. On each cell
 * entry a hero standing off the stairway is marked, and a marked hero who then enters a stairway
 * cell exits the dungeon and stops moving. Non-hero actors and every other case go to the
 * QuestBase handling.
 */
using com.ixvoto.gameplay;
using com.ixvoto.gameplay.characters;
using com.ixvoto.quest.common;
using Mirror;
using System.Collections.Generic;
using UnityEngine;

namespace com.ixvoto.quest.test
{
    public class TheMaze : QuestBase
    {
        /// <summary>
        /// True once a hero has been seen off the stairway; entries are never cleared, so the flag
        /// holds for the rest of the quest.
        /// </summary>
        private Dictionary<GameObject, bool> actorLeftStairwell = new Dictionary<GameObject, bool>();

        public override string GetQuestInstructions()
        {
            return "This will be your final test before you set forth. Be sure to use all the skills that you have been taught. You must attempt to find your way out. Several Monsters have been placed in the Maze. They will try to stop you, so take care. Whoever finds his way out first will be rewarded with 100 gold coins. This may be used to buy Equipment for the adventures to come.";
        }

        public override string GetQuestName()
        {
            return "The Maze";
        }

        public override GameObject GetWanderingMonster()
        {
            // Null means the maze supplies no wandering monster.
            return null;
        }

        public override PremovementHeroCheckResults PremovementHeroCheck(HeroActor heroActor, Vector3Int initialPosition, Vector3Int newPosition)
        {
            // Only a step from off the stairway onto it counts; moving between two stairway cells
            // goes to the base check.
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
            if( heroActor != null)
            {
                if( !CollisionTest.CellContains(actorPos, "Stairway"))
                    actorLeftStairwell[actorObject] = true;

                // Example: a hero spawned on the stairway has no entry yet, so re-entering there
                // does not exit until it has first moved off.
                if( CollisionTest.CellContains(actorPos, "Stairway") && actorLeftStairwell.ContainsKey(actorObject) && actorLeftStairwell[actorObject] )
                {
                    // The feedback returned below ends this hero's remaining movement after the
                    // exit.
                    HeroExitDungeon(heroActor);
                    return new ActorEnterCellFeedback()
                    {
                        Type = ActorEnterCellFeedbackType.EndMovement,
                    };
                }
            }

            return base.ActorEnteredCell(actorObject, actorPos);
        }

        [Server]
        protected override void ProcessMissionSuccess()
        {
        }
    }
}
