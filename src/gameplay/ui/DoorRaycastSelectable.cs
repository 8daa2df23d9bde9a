using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.doors;
using UnityEngine;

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
            Door door = GetComponent<Door>();

            if (hero == null || hero.Busy || door.IsOpen || door.IsHidden)
            {
                return false;
            }

            Vector3Int heroCell = Vector3Int.RoundToInt(hero.transform.position);
            Vector3Int doorCell = Vector3Int.RoundToInt(transform.position);

            return Mathf.Abs(heroCell.x - doorCell.x) + Mathf.Abs(heroCell.z - doorCell.z) == 1;
        }

        protected override void ProcessClicked()
        {
            GetLocalTurnHero().GetComponent<HeroDoorOpener>().OpenDoor(GetComponent<Door>());
        }
    }
}
