using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.combat;
using com.ixvoto.gameplay.spells;

namespace com.ixvoto.gameplay.ui
{
    /// <summary>
    /// On a visible enemy: the local turn hero attacks it while attacking is active, or casts the
    /// chosen spell on it when the spell targets enemies.
    /// </summary>
    public class EnemyRaycastSelectable : RaycastSelectable
    {
        protected override bool ValidateSelectionAllowed()
        {
            HeroController hero = GetLocalTurnHero();

            if (hero == null || hero.Busy || !GetComponent<EnemyActor>().IsEnemyActive)
            {
                return false;
            }

            if (hero.AttackActive)
            {
                return AttackLogic.IsValidHeroAttack(hero.gameObject, gameObject);
            }

            return hero.CastSpellActive && SpellInventory.IsValidTarget(hero.CastSpellCard, gameObject);
        }

        protected override void ProcessClicked()
        {
            HeroController hero = GetLocalTurnHero();

            if (hero.AttackActive)
            {
                hero.Attack(gameObject);
            }
            else
            {
                hero.CastSpell(gameObject);
            }
        }
    }
}
