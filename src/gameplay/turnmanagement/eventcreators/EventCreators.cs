using UnityEngine;

using com.ixvoto.gameplay.turnmanagement.turnevents;

namespace com.ixvoto.gameplay.turnmanagement.eventcreators
{
    /// <summary>
    /// Records on the server that the hero began rolling movement.
    /// </summary>
    public static class RollMovementStartedEventCreator
    {
        public static void RollMovementStarted(GameObject hero)
        {
            hero.GetComponent<HeroTurnEvents>().AddEvent(new RollMovementStartedEvent());
        }
    }
}
namespace com.ixvoto.gameplay.turnmanagement.eventcreators
{
    /// <summary>
    /// Records on the server the hero's rolled movement total.
    /// </summary>
    public static class RollMovementCompletedEventCreator
    {
        public static void RollMovementCompleted(GameObject hero, int rollAmount)
        {
            hero.GetComponent<HeroTurnEvents>().AddEvent(new RollMovementCompletedEvent(rollAmount));
        }
    }
}
namespace com.ixvoto.gameplay.turnmanagement.eventcreators
{
    /// <summary>
    /// Records on the server that the hero loses the rest of its turn.
    /// </summary>
    public static class LoseTurnEventCreator
    {
        public static void LoseTurn(GameObject hero)
        {
            hero.GetComponent<HeroTurnEvents>().AddEvent(new LoseTurnEvent());
        }
    }
}
