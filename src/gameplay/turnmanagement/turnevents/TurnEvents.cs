/*
 * Defines the records a hero's turn is logged as, one small class per kind of action or trap.
 * Every subclass overrides EventType with a fixed tag. The turn validators branch on that tag
 * first, and only then cast to the subclass to read a payload such as spear trap damage, the
 * rolled movement amount or whether a step costs movement. Payload fields are private and set only
 * in constructors, so an event does not change once it is logged.
 */
using System;

using UnityEngine;

namespace com.ixvoto.gameplay.turnmanagement.turnevents
{
    /// <summary>
    /// A logged attack uses up the turn's single action: the attack, spell and search validators
    /// all refuse once one is present, and the movement count drops to zero at this event.
    /// </summary>
    [Serializable]
    public class AttackEnemyEvent : HeroTurnEvent
    {
        public AttackEnemyEvent(GameObject enemyObject)
        {
            this.enemy = enemyObject;
        }

        public override HeroTurnEventType EventType => HeroTurnEventType.AttackEnemy;
        public GameObject Enemy => this.enemy;

        private GameObject enemy;
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnevents
{
    [Serializable]
    public class CastSpellEvent : HeroTurnEvent
    {
        /// <summary>
        /// Neither argument is checked, so a null target or spell id is stored as given; the
        /// validators look only at the CastSpell tag, not at these values.
        /// </summary>
        public CastSpellEvent(GameObject target, string spellId)
        {
            this.target = target;
            this.spellId = spellId;
        }

        public override HeroTurnEventType EventType => HeroTurnEventType.CastSpell;

        public GameObject Target => this.target;
        public string SpellId => this.spellId;

        private GameObject target;
        private string spellId;
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnevents
{
    /// <summary>
    /// The base tag is None, which no validator tests for, so a bare HeroTurnEvent in the log
    /// changes no outcome.
    /// </summary>
    [Serializable]
    public class HeroTurnEvent
    {
        public virtual HeroTurnEventType EventType { get { return HeroTurnEventType.None; } }
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnevents
{
    /// <summary>
    /// Losing the turn blocks every action and any movement roll, and sets remaining movement to
    /// zero.
    /// </summary>
    [Serializable]
    public class LoseTurnEvent : HeroTurnEvent
    {
        public override HeroTurnEventType EventType => HeroTurnEventType.LoseTurn;
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnevents
{
    [Serializable]
    public class MovementStepCompletedEvent : HeroTurnEvent
    {
        /// <summary>
        /// With decrementMovement false the step is logged but costs nothing. The remaining count
        /// drops by one only when it is true, while the end-of-turn check after a rockfall accepts
        /// either value.
        /// </summary>
        public MovementStepCompletedEvent(bool decrementMovement)
        {
            this.decrementMovement = decrementMovement;
        }

        public override HeroTurnEventType EventType => HeroTurnEventType.MovementStepCompleted;
        public bool DecrementMovement => this.decrementMovement;

        private bool decrementMovement;
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnevents
{
    [Serializable]
    public class RollMovementCompletedEvent : HeroTurnEvent
    {
        /// <summary>
        /// The rolled amount replaces the remaining count rather than adding to it, so a second
        /// completed roll later in the log overwrites the first.
        /// </summary>
        public RollMovementCompletedEvent(int rollAmount)
        {
            this.movementAmount = rollAmount;
        }

        public override HeroTurnEventType EventType => HeroTurnEventType.RollMovementCompleted;
        public int MovementAmount => this.movementAmount;

        private int movementAmount;
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnevents
{
    [Serializable]
    public class RollMovementStartedEvent : HeroTurnEvent
    {
        public override HeroTurnEventType EventType => HeroTurnEventType.RollMovementStarted;
    }
}

namespace com.ixvoto.gameplay.turnmanagement.turnevents
{
    /// <summary>
    /// First event of every hero turn.
    /// </summary>
    [Serializable]
    public class TurnStartEvent : HeroTurnEvent
    {
        public override HeroTurnEventType EventType => HeroTurnEventType.TurnStart;
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnevents
{
    /// <summary>
    /// A spear trap that did no damage leaves the turn's actions allowed.
    /// </summary>
    [Serializable]
    public class TriggerSpearTrapEvent : HeroTurnEvent
    {
        /// <summary>
        /// Damage is compared with &gt; 0, so zero or a negative value both count as no damage.
        /// </summary>
        public TriggerSpearTrapEvent(int damageTaken)
        {
            this.damageTaken = damageTaken;
        }

        public override HeroTurnEventType EventType => HeroTurnEventType.TriggerSpearTrap;
        public int DamageTaken => this.damageTaken;

        private int damageTaken;
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnevents
{
    [Serializable]
    public class TriggerPitTrapEvent : HeroTurnEvent
    {
        public override HeroTurnEventType EventType => HeroTurnEventType.TriggerPitTrap;
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnevents
{
    /// <summary>
    /// A rockfall sets remaining movement to exactly one and keeps the turn from ending until a
    /// later movement step is logged.
    /// </summary>
    [Serializable]
    public class TriggerFallingRockTrapEvent : HeroTurnEvent
    {
        public override HeroTurnEventType EventType => HeroTurnEventType.TriggerFallingRockTrap;
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnevents
{
    /// <summary>
    /// Each of the three search events uses up the turn's action in the same way as an attack and
    /// zeroes remaining movement.
    /// </summary>
    [Serializable]
    public class SearchForTreasureEvent : HeroTurnEvent
    {
        public override HeroTurnEventType EventType => HeroTurnEventType.SearchForTreasure;
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnevents
{
    [Serializable]
    public class SearchForTrapsEvent : HeroTurnEvent
    {
        public override HeroTurnEventType EventType => HeroTurnEventType.SearchForTraps;
    }
}
namespace com.ixvoto.gameplay.turnmanagement.turnevents
{
    [Serializable]
    public class SearchForSecretDoorsEvent : HeroTurnEvent
    {
        public override HeroTurnEventType EventType => HeroTurnEventType.SearchForSecretDoors;
    }
}
