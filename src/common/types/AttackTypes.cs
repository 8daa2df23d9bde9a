/*
 * Serializable attack reach options, valued from 0 upward in declaration order.
 */
namespace com.ixvoto.common.types
{

	[System.Serializable]
	public enum AttackTypes
	{
		Adjacent,
		HorizontalOrAdjacent,
		RangedOnly,
		AdjacentOrThrown,
	}

}
