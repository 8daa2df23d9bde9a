/*
 * Abstract QuestBase subclass that adds no members of its own.
 */
using com.ixvoto.gameplay;
using com.ixvoto.gameplay.characters;
using com.ixvoto.quest.common;
using UnityEngine;

namespace com.ixvoto.quest.test
{
    public abstract class QuestTemplateQuest : QuestBase
    {
    }
}
