using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.spells;

namespace com.ixvoto.gameplay.ui
{
    /// <summary>
    /// On a hero: the local turn hero casts the chosen spell on it when the spell targets heroes.
    /// </summary>
    public class HeroRaycastSelectable : RaycastSelectable
    {
        protected override bool ValidateSelectionAllowed()
        {
            HeroController hero = GetLocalTurnHero();

            return hero != null && !hero.Busy && hero.CastSpellActive &&
                   SpellInventory.IsValidTarget(hero.CastSpellCard, gameObject);
        }

        protected override void ProcessClicked()
        {
            GetLocalTurnHero().CastSpell(gameObject);
        }
    }
}
