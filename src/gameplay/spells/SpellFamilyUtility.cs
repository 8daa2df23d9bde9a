/*
 * Maps a spell family to its UI name; any value other than Air, Earth, Fire or Water gives an
 * empty string rather than an error.
 */
namespace com.ixvoto.gameplay.spells
{
    public static class SpellFamilyUtility
    {
        public static string GetSpellFamilyDisplayName(SpellFamily spellFamily)
        {
            switch (spellFamily)
            {
                case SpellFamily.Air:
                    return "Air";
                case SpellFamily.Earth:
                    return "Earth";
                case SpellFamily.Fire:
                    return "Fire";
                case SpellFamily.Water:
                    return "Water";
                default:
                    return string.Empty;
            }
        }
    }
}
