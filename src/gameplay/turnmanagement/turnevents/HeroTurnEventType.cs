/*
 * Serializable kinds of hero turn events: None is 0 and TurnStart is 1, so inserting a member
 * shifts every later value.
 */
namespace com.ixvoto.gameplay.turnmanagement.turnevents
{
	[System.Serializable]
	public enum HeroTurnEventType
	{
			None,
			TurnStart,
			AttackEnemy,
			RollMovementStarted,
			RollMovementCompleted,
			SearchForSecretDoors,
			TriggerSpearTrap,
			TriggerFallingRockTrap,
			TriggerPitTrap,
			SearchForTraps,
			MovementStepCompleted,
			SearchForTreasure,
			LoseTurn,
			CastSpell,
	}
}
