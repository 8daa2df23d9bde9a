/*
 * Serializable spell families, with Air as 0 through Water as 3 in order.
 */
namespace com.ixvoto.gameplay.spells
{
    [System.Serializable]
    public enum SpellFamily
    {
        Air,
        Earth,
        Fire,
        Water
    }
}
