/*
 * Abstract QuestBase subclass that adds no members of its own.
 */
using UnityEngine;
using com.ixvoto.quest.common;

namespace com.ixvoto.quest.test
{
    public abstract class TheTrial : QuestBase
    {
    }
}
