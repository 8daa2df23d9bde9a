/*
 * Minimal QuestBase subclass with a fixed name and instruction text, no wandering monster, an
 * empty mission-success step, and all other behaviour inherited.
 */
using com.ixvoto.gameplay;
using com.ixvoto.gameplay.characters;
using com.ixvoto.quest.common;
using UnityEngine;

namespace com.ixvoto.quest.test
{
    public class QuestTestQuest : QuestBase
    {
        public override string GetQuestInstructions()
        {
            return "Test Quest";
        }

        public override string GetQuestName()
        {
            return "Test Quest";
        }

        public override GameObject GetWanderingMonster()
        {
            // Null tells callers this quest supplies no wandering monster.
            return null;
        }

        protected override void ProcessMissionSuccess()
        {
        }
    }
}
