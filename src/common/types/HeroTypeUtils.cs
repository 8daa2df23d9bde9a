/*
 * Supplies the fixed set of four playable hero types and their display strings. The list order,
 * Barbarian, Dwarf, Elf, Wizard, is the order HeroGameConfiguration uses for its default turn
 * order and name map.
 */
using System.Collections.Generic;

namespace com.ixvoto.common.types
{
    public static class HeroTypeUtils
    {
        private static List<HeroType> normalCharacterTypes;

        static HeroTypeUtils()
        {
            normalCharacterTypes = new();
            InitializeNormalCharacterTypes();
        }

        private static void InitializeNormalCharacterTypes()
        {
            normalCharacterTypes.Add(HeroType.Barbarian);
            normalCharacterTypes.Add(HeroType.Dwarf);
            normalCharacterTypes.Add(HeroType.Elf);
            normalCharacterTypes.Add(HeroType.Wizard);
        }

        public static IEnumerable<HeroType> GetNormalCharacterTypes()
        {
            // Returns the shared list itself, not a copy.
            return normalCharacterTypes;
        }

        public static string GetDisplayString(HeroType heroType)
        {
            switch (heroType)
            {
                case HeroType.Barbarian:
                    return "Barbarian";
                case HeroType.Dwarf:
                    return "Dwarf";
                case HeroType.Elf:
                    return "Elf";
                case HeroType.Wizard:
                    return "Wizard";
                // Other has a string although it is not among the normal types; any value outside
                // the switch gives an empty string.
                case HeroType.Other:
                    return "Other";
                default:
                    return string.Empty;
            }
        }
    }
}
