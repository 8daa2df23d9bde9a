/*
 * Serializable list of twelve spell effects, valued by declaration order from 0, so reordering
 * changes each member's integer.
 */
namespace com.ixvoto.gameplay.spells
{
    [System.Serializable]
    public enum SpellEffects
    {
        Sleep,
        WaterOfHealing,
        VeilOfMist,
        BallOfFlame,
        FireOfWrath,
        Courage,
        HealBody,
        RockSkin,
        PassThroughRock,
        Genie,
        Tempest,
        SwiftWind
    }
}
