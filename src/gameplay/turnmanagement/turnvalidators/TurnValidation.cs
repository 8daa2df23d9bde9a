/*
 * Answers, for one hero, whether each turn action is still allowed and how many movement steps are
 * left, by replaying the hero's HeroTurnEvents log front to back on every call. Nothing is cached;
 * each method walks the list returned by GetEvents and folds it into a flag or a count. A hero
 * without that component gets false, or zero steps, except for door opening, which ignores the
 * hero. Attack, spell and the three searches share one list of blocking events, so a single logged
 * action uses up all of them. The searches add a shared-room check, and treasure also asks the
 * current quest.
 */
using UnityEngine;

using System.Linq;

using com.ixvoto.gameplay.turnmanagement.turnevents;
using com.ixvoto.quest.common;

using GameTurn = com.ixvoto.gameplay.turnmanagement.TurnManager.GameTurn;
namespace com.ixvoto.gameplay.turnmanagement.turnvalidators
{
    /// <summary>
    /// Any of the eight listed events anywhere in the log refuses the attack, and the flag is never
    /// set back to true. Rolls and movement steps are not in the list, so moving before attacking
    /// is allowed.
    /// </summary>
    public static class CanAttackTurnValidator
    {
        public static bool CanAttack(GameObject hero)
        {
            HeroTurnEvents heroTurnEvents = hero.GetComponent<HeroTurnEvents>();

            if(heroTurnEvents == null)
            {
                return false;
            }

            // Starting at true means an empty log, as at the start of a turn, allows the attack.
            bool canAttack = true;

            foreach(HeroTurnEvent turnEvent in heroTurnEvents.GetEvents())
            {
                if(
                    turnEvent.EventType == HeroTurnEventType.AttackEnemy ||
                    turnEvent.EventType == HeroTurnEventType.SearchForSecretDoors ||
                    turnEvent.EventType == HeroTurnEventType.SearchForTraps ||
                    turnEvent.EventType == HeroTurnEventType.SearchForTreasure ||
                    turnEvent.EventType == HeroTurnEventType.TriggerFallingRockTrap ||
                    turnEvent.EventType == HeroTurnEventType.TriggerPitTrap ||
                    turnEvent.EventType == HeroTurnEventType.CastSpell ||
                    turnEvent.EventType == HeroTurnEventType.LoseTurn
                )
                {
                    canAttack = false;
                }

                // The tag is checked first and the cast second, so an event tagged
                // TriggerSpearTrap that is not a TriggerSpearTrapEvent is skipped. Example:
                // DamageTaken 0 leaves the attack allowed, while DamageTaken 2 refuses it.
                if(turnEvent.EventType == HeroTurnEventType.TriggerSpearTrap)
                {
                    if(turnEvent is TriggerSpearTrapEvent spearTrapEvent)
                    {
                        if(spearTrapEvent.DamageTaken > 0)
                        {
                            canAttack = false;
                        }
                    }
                }
            }

            return canAttack;
        }
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnvalidators
{
    /// <summary>
    /// The blocking list is the same as for attacking and includes both CastSpell and AttackEnemy,
    /// so a logged attack refuses a spell and a logged spell refuses an attack.
    /// </summary>
    public static class CanCastSpellTurnValidator
    {
        public static bool CanCastSpell(GameObject hero)
        {
            HeroTurnEvents heroTurnEvents = hero.GetComponent<HeroTurnEvents>();

            if(heroTurnEvents == null)
            {
                return false;
            }

            bool canCastSpell = true;

            foreach(HeroTurnEvent turnEvent in heroTurnEvents.GetEvents())
            {
                if(
                    turnEvent.EventType == HeroTurnEventType.AttackEnemy ||
                    turnEvent.EventType == HeroTurnEventType.SearchForSecretDoors ||
                    turnEvent.EventType == HeroTurnEventType.SearchForTraps ||
                    turnEvent.EventType == HeroTurnEventType.SearchForTreasure ||
                    turnEvent.EventType == HeroTurnEventType.TriggerFallingRockTrap ||
                    turnEvent.EventType == HeroTurnEventType.TriggerPitTrap ||
                    turnEvent.EventType == HeroTurnEventType.CastSpell ||
                    turnEvent.EventType == HeroTurnEventType.LoseTurn
                )
                {
                    canCastSpell = false;
                }

                if(turnEvent.EventType == HeroTurnEventType.TriggerSpearTrap)
                {
                    if(turnEvent is TriggerSpearTrapEvent spearTrapEvent)
                    {
                        if(spearTrapEvent.DamageTaken > 0)
                        {
                            canCastSpell = false;
                        }
                    }
                }
            }

            return canCastSpell;
        }
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnvalidators
{
    /// <summary>
    /// Only a falling rock trap can hold up the end of a turn: it must be followed later in the log
    /// by a movement step of either kind. Trace: no events gives true; [Rockfall] gives false;
    /// [Rockfall, Step] gives true; [Rockfall, Step, Rockfall] gives false again; [Step, Rockfall]
    /// gives false, since a step counts only after the trap.
    /// </summary>
    public static class CanEndTurnValidator
    {
        public static bool CanEndTurn(GameObject hero)
        {
            HeroTurnEvents heroTurnEvents = hero.GetComponent<HeroTurnEvents>();

            if(heroTurnEvents == null)
            {
                return false;
            }

            bool hasRockTrapEvent = false;
            // Starts at true so a log without any rockfall allows ending; hasRockTrapEvent
            // remembers an unanswered rockfall between iterations.
            bool hasRockTrapMovementEvent = true;

            foreach(HeroTurnEvent turnEvent in heroTurnEvents.GetEvents())
            {
                if(turnEvent.EventType == HeroTurnEventType.TriggerFallingRockTrap)
                {
                    hasRockTrapEvent = true;
                    hasRockTrapMovementEvent = false;
                }
                // A step clears the pending rockfall only if one is open, which is why a step
                // logged before the trap does not count.
                if(hasRockTrapEvent && turnEvent.EventType == HeroTurnEventType.MovementStepCompleted)
                {
                    hasRockTrapMovementEvent = true;
                    hasRockTrapEvent = false;
                }
            }

            return hasRockTrapMovementEvent;
        }
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnvalidators
{
    public static class CanOpenDoorsTurnValidator
    {
        /// <summary>
        /// The hero argument is not read, so any value, including null, yields true.
        /// </summary>
        public static bool CanOpenDoors(GameObject hero)
        {
            // Left here for rule completeness, but is actually always true
            return true;
        }
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnvalidators
{
    /// <summary>
    /// A turn gets one movement roll: a started or completed roll blocks another, as do a pit trap,
    /// a lost turn, a damaging spear trap and a rockfall. Attacks and searches are not in these
    /// checks, so a roll is still allowed after them.
    /// </summary>
    public static class CanRollMovementTurnValidator
    {
        public static bool CanRollMovement(GameObject hero)
        {
            HeroTurnEvents heroTurnEvents = hero.GetComponent<HeroTurnEvents>();

            if(heroTurnEvents == null)
            {
                return false;
            }

            bool canRollMovement = true;

            foreach(HeroTurnEvent turnEvent in heroTurnEvents.GetEvents())
            {
                if(turnEvent.EventType == HeroTurnEventType.RollMovementStarted || turnEvent.EventType == HeroTurnEventType.RollMovementCompleted)
                {
                    canRollMovement = false;
                }

                if(
                    turnEvent.EventType == HeroTurnEventType.TriggerPitTrap ||
                    turnEvent.EventType == HeroTurnEventType.LoseTurn
                )
                {
                    canRollMovement = false;
                }

                if(turnEvent.EventType == HeroTurnEventType.TriggerSpearTrap)
                {
                    if(turnEvent is TriggerSpearTrapEvent spearTrapEvent)
                    {
                        if(spearTrapEvent.DamageTaken > 0)
                        {
                            canRollMovement = false;
                        }
                    }
                }

                if(turnEvent.EventType == HeroTurnEventType.TriggerFallingRockTrap)
                {
                    // You've already lost 1 movement after a rockfall is triggered
                    // Prevent repeat movement rolls from being allowed
                    canRollMovement = false;
                }
            }

            return canRollMovement;
        }
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnvalidators
{
    /// <summary>
    /// After the shared blocking list, the room check runs only when the event log still allows the
    /// search, so RoomManager is not consulted for a hero already refused.
    /// </summary>
    public static class CanSearchForSecretDoorsTurnValidator
    {
        public static bool CanSearchForDoors(GameObject hero)
        {
            HeroTurnEvents heroTurnEvents = hero.GetComponent<HeroTurnEvents>();

            if(heroTurnEvents == null)
            {
                return false;
            }

            bool canSearchForSecretDoors = true;

            foreach(HeroTurnEvent turnEvent in heroTurnEvents.GetEvents())
            {
                if(
                    turnEvent.EventType == HeroTurnEventType.AttackEnemy ||
                    turnEvent.EventType == HeroTurnEventType.SearchForSecretDoors ||
                    turnEvent.EventType == HeroTurnEventType.SearchForTraps ||
                    turnEvent.EventType == HeroTurnEventType.SearchForTreasure ||
                    turnEvent.EventType == HeroTurnEventType.TriggerFallingRockTrap ||
                    turnEvent.EventType == HeroTurnEventType.TriggerPitTrap ||
                    turnEvent.EventType == HeroTurnEventType.CastSpell ||
                    turnEvent.EventType == HeroTurnEventType.LoseTurn
                )
                {
                    canSearchForSecretDoors = false;
                }

                if(turnEvent.EventType == HeroTurnEventType.TriggerSpearTrap)
                {
                    if(turnEvent is TriggerSpearTrapEvent spearTrapEvent)
                    {
                        if(spearTrapEvent.DamageTaken > 0)
                        {
                            canSearchForSecretDoors = false;
                        }
                    }
                }
            }

            if(canSearchForSecretDoors)
            {
                // A hero sharing a room or hallway with an enemy, as RoomManager reports it, may
                // not search.
                canSearchForSecretDoors = !RoomManager.SharesRoomOrHallwayWithEnemy(hero);
            }

            return canSearchForSecretDoors;
        }
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnvalidators
{
    /// <summary>
    /// Same rules as the secret door search: the shared blocking list, then the room check.
    /// </summary>
    public static class CanSearchForTrapsTurnValidator
    {
        public static bool CanSearchForTraps(GameObject hero)
        {
            HeroTurnEvents heroTurnEvents = hero.GetComponent<HeroTurnEvents>();

            if(heroTurnEvents == null)
            {
                return false;
            }

            bool canSearchForTraps = true;

            foreach(HeroTurnEvent turnEvent in heroTurnEvents.GetEvents())
            {
                if(
                    turnEvent.EventType == HeroTurnEventType.AttackEnemy ||
                    turnEvent.EventType == HeroTurnEventType.SearchForSecretDoors ||
                    turnEvent.EventType == HeroTurnEventType.SearchForTraps ||
                    turnEvent.EventType == HeroTurnEventType.SearchForTreasure ||
                    turnEvent.EventType == HeroTurnEventType.TriggerFallingRockTrap ||
                    turnEvent.EventType == HeroTurnEventType.TriggerPitTrap ||
                    turnEvent.EventType == HeroTurnEventType.CastSpell ||
                    turnEvent.EventType == HeroTurnEventType.LoseTurn
                )
                {
                    canSearchForTraps = false;
                }

                if(turnEvent.EventType == HeroTurnEventType.TriggerSpearTrap)
                {
                    if(turnEvent is TriggerSpearTrapEvent spearTrapEvent)
                    {
                        if(spearTrapEvent.DamageTaken > 0)
                        {
                            canSearchForTraps = false;
                        }
                    }
                }
            }

            if(canSearchForTraps)
            {
                canSearchForTraps = !RoomManager.SharesRoomOrHallwayWithEnemy(hero);
            }

            return canSearchForTraps;
        }
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnvalidators
{
    /// <summary>
    /// Three stages, each run only if the previous one passed: the blocking list, the room check,
    /// then the quest's own rule.
    /// </summary>
    public static class CanSearchForTreasureTurnValidator
    {
        public static bool CanSearchForTreasure(GameObject hero)
        {
            HeroTurnEvents heroTurnEvents = hero.GetComponent<HeroTurnEvents>();

            if(heroTurnEvents == null)
            {
                return false;
            }

            bool canSearchForTreasure = true;

            foreach(HeroTurnEvent turnEvent in heroTurnEvents.GetEvents())
            {
                if(
                    turnEvent.EventType == HeroTurnEventType.AttackEnemy ||
                    turnEvent.EventType == HeroTurnEventType.SearchForSecretDoors ||
                    turnEvent.EventType == HeroTurnEventType.SearchForTraps ||
                    turnEvent.EventType == HeroTurnEventType.SearchForTreasure ||
                    turnEvent.EventType == HeroTurnEventType.TriggerFallingRockTrap ||
                    turnEvent.EventType == HeroTurnEventType.TriggerPitTrap ||
                    turnEvent.EventType == HeroTurnEventType.CastSpell ||
                    turnEvent.EventType == HeroTurnEventType.LoseTurn
                )
                {
                    canSearchForTreasure = false;
                }

                if(turnEvent.EventType == HeroTurnEventType.TriggerSpearTrap)
                {
                    if(turnEvent is TriggerSpearTrapEvent spearTrapEvent)
                    {
                        if(spearTrapEvent.DamageTaken > 0)
                        {
                            canSearchForTreasure = false;
                        }
                    }
                }
            }

            if(canSearchForTreasure)
            {
                canSearchForTreasure = !RoomManager.SharesRoomOrHallwayWithEnemy(hero);
            }

            if(canSearchForTreasure)
            {
                // Check whether the quest's rules allow the player to search for treasure
                canSearchForTreasure = QuestRulesCanSearchForTreasure(hero);
            }

            return canSearchForTreasure;
        }

        private static bool QuestRulesCanSearchForTreasure(GameObject hero)
        {
            // With no QuestBase in the scene the search is refused rather than allowed.
            QuestBase currentQuest = GameObject.FindObjectOfType<QuestBase>();

            if(currentQuest == null)
            {
                return false;
            }

            return currentQuest.CanSearchForTreasure(hero);
        }
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnvalidators
{
    /// <summary>
    /// Replays the log in order, so later events override earlier ones. Example:
    /// RollMovementCompleted(6), step(true), step(true), step(false) gives 6 - 1 - 1 - 0 = 4. A
    /// later Attack then gives 0, and a later Rockfall gives exactly 1 whatever came before.
    /// </summary>
    public static class GetMovementRemainingTurnValidator
    {
        public static int GetMovementStepsRemaining(GameObject hero)
        {
            HeroTurnEvents heroTurnEvents = hero.GetComponent<HeroTurnEvents>();

            if(heroTurnEvents == null)
            {
                return 0;
            }

            // Starts at zero and is never clamped, so before a completed roll the count is 0, and
            // a decrementing step logged before any roll gives -1.
            int movementRemaining = 0;

            foreach(HeroTurnEvent turnEvent in heroTurnEvents.GetEvents())
            {
                // Each completed roll replaces the count, so with two rolls in the log only the
                // later amount is used.
                if(turnEvent.EventType == HeroTurnEventType.RollMovementCompleted)
                {
                    if(turnEvent is RollMovementCompletedEvent movementCompletedEvent)
                    {
                        movementRemaining = movementCompletedEvent.MovementAmount;
                    }
                }
                if(turnEvent.EventType == HeroTurnEventType.MovementStepCompleted)
                {
                    if(turnEvent is MovementStepCompletedEvent movementStepEvent)
                    {
                        movementRemaining -= movementStepEvent.DecrementMovement ? 1 : 0;
                    }
                }

                // A pit trap or a lost turn zeroes the count; with the spear check below, a
                // damaging spear trap does the same.
                if(
                    turnEvent.EventType == HeroTurnEventType.TriggerPitTrap ||
                    turnEvent.EventType == HeroTurnEventType.LoseTurn
                )
                {
                    movementRemaining = 0;
                }

                if(turnEvent.EventType == HeroTurnEventType.TriggerSpearTrap)
                {
                    if(turnEvent is TriggerSpearTrapEvent spearTrapEvent)
                    {
                        if(spearTrapEvent.DamageTaken > 0)
                        {
                            movementRemaining = 0;
                        }
                    }
                }

                if(turnEvent.EventType == HeroTurnEventType.TriggerFallingRockTrap)
                {
                    // The count is set, not subtracted: after a rockfall one step is left, and a
                    // following decrementing step brings it to 0, the same step that lets
                    // CanEndTurn pass.
                    movementRemaining = 1;
                }

                // An action zeroes movement, but a RollMovementCompleted logged after it sets the
                // count again: [Attack, RollMovementCompleted(5)] gives 5.
                if(
                    turnEvent.EventType == HeroTurnEventType.AttackEnemy ||
                    turnEvent.EventType == HeroTurnEventType.SearchForSecretDoors ||
                    turnEvent.EventType == HeroTurnEventType.SearchForTraps ||
                    turnEvent.EventType == HeroTurnEventType.SearchForTreasure
                )
                {
                    movementRemaining = 0;
                }
            }

            return movementRemaining;
        }
    }
}
