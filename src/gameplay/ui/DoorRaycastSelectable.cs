using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.doors;

namespace com.ixvoto.gameplay.ui
{
    /// <summary>
    /// On a door: the local turn hero opens it when it is closed, visible and next to the hero.
    /// </summary>
    public class DoorRaycastSelectable : RaycastSelectable
    {
        protected override bool ValidateSelectionAllowed()
        {
            HeroController hero = GetLocalTurnHero();

            return hero != null && !hero.Busy && hero.GetComponent<HeroDoorOpener>().CanOpenDoor(GetComponent<Door>());
        }

        protected override void ProcessClicked()
        {
            GetLocalTurnHero().GetComponent<HeroDoorOpener>().OpenDoor(GetComponent<Door>());
        }
    }
}
