/*
 * Kinds of consumable items, valued from 0 to 3 in declaration order.
 */
namespace com.ixvoto.gameplay.inventory
{
	public enum ConsumableItemType
	{
		PotionOfHealing,
		PotionOfDefense,
		PotionOfStrength,
		HeroicBrew	
	}
}
