using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.spells;
using UnityEngine;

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

            if (hero == null || hero.Busy || !hero.CastSpellActive || hero.CastSpellCard == null)
            {
                return false;
            }

            return hero.CastSpellCard.GetSpellTargets() == SpellTargets.VisibleHeroes;
        }

        protected override void ProcessClicked()
        {
            GetLocalTurnHero().CastSpell(gameObject);
        }
    }
}
