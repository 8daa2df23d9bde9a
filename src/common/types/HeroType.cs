/*
 * Serializable hero kinds, so Barbarian is 0 and Other is 4 by declaration order.
 */
namespace com.ixvoto.common.types
{
	[System.Serializable]
	public enum HeroType
	{
		Barbarian,
		Dwarf,
		Elf,
		Wizard,
		Other,
	}
}
