using com.ixvoto.gameplay.spells;

namespace com.ixvoto.gameplay.ui
{
    /// <summary>
    /// What the spell inventory panel shows: its groups in order.
    /// </summary>
    public class SpellInventoryDisplayConfig
    {
        public SpellInventoryDisplayConfig(SpellInventoryGroupDisplayConfig[] groups)
        {
            this.groups = groups;
        }

        public SpellInventoryGroupDisplayConfig[] Groups => this.groups;

        private SpellInventoryGroupDisplayConfig[] groups;
    }

    /// <summary>
    /// One spell family, labelled with a hero's name, and its spells.
    /// </summary>
    public class SpellInventoryGroupDisplayConfig
    {
        public SpellInventoryGroupDisplayConfig(string familyName, string heroName, SpellInventorySpellDisplayConfig[] spells)
        {
            this.familyName = familyName;
            this.heroName = heroName;
            this.spells = spells;
        }

        public string FamilyName => this.familyName;
        public string HeroName => this.heroName;
        public SpellInventorySpellDisplayConfig[] Spells => this.spells;

        private string familyName;
        private string heroName;
        private SpellInventorySpellDisplayConfig[] spells;
    }

    /// <summary>
    /// One spell and whether this client may cast it now.
    /// </summary>
    public class SpellInventorySpellDisplayConfig
    {
        public SpellInventorySpellDisplayConfig(SpellCard spell, bool available, bool castable)
        {
            this.spell = spell;
            this.castable = castable;
        }

        public SpellCard Spell => this.spell;
        public bool Castable => this.castable;

        private SpellCard spell;
        private bool castable;
    }
}
