/*
 * Equipment location values: Weapon is 0, Helmet 1, Shield 2 and BodyArmor 3.
 */
namespace com.ixvoto.gameplay.inventory
{
	public enum EquipLocation
	{
		Weapon,
		Helmet,
		Shield,
		BodyArmor
	}
}
