using System;
using com.ixvoto.gameplay.combat;
using com.ixvoto.gameplay.turnmanagement.turnvalidators;
using Mirror;
using UnityEngine;

namespace com.ixvoto.gameplay.doors
{
    /// <summary>
    /// Lets the owning client ask the server to open a door next to this hero.
    /// </summary>
    public class HeroDoorOpener : NetworkBehaviour
    {
        /// <summary>This is invoked on the server after the hero opened a door</summary>
        public static event Action<HeroDoorOpener, Door> ServerDoorOpened;

        [Client]
        public void OpenDoor(Door door)
        {
            CmdOpenDoor(door);
        }

        /// <summary>
        /// Only a visible, closed door on a cell orthogonally next to the hero opens.
        /// </summary>
        public bool CanOpenDoor(Door door)
        {
            Vector3Int heroCell = Vector3Int.RoundToInt(transform.position);
            Vector3Int doorCell = Vector3Int.RoundToInt(door.transform.position);

            return !door.IsOpen && !door.IsHidden && AttackLogic.IsAdjacent(heroCell, doorCell);
        }

        [Command]
        private void CmdOpenDoor(Door door)
        {
            if (!CanOpenDoor(door) || !CanOpenDoorsTurnValidator.CanOpenDoors(gameObject))
            {
                return;
            }

            door.ServerOpen();
            ServerDoorOpened?.Invoke(this, door);
        }
    }
}
