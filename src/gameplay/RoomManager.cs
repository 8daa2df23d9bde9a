using System.Collections.Generic;
using com.ixvoto.gameplay.characters;
using UnityEngine;

namespace com.ixvoto.gameplay
{
    /// <summary>
    /// Looks up rooms from the Room markers of the loaded scene.
    /// </summary>
    public static class RoomManager
    {
        /// <summary>
        /// The roomId of the room holding the cell, -1 for a corridor.
        /// </summary>
        public static int LocationToRoom(Vector3Int cell)
        {
            foreach (Room room in Object.FindObjectsOfType<Room>())
            {
                if (cell.x >= room.MinCell.x && cell.x <= room.MaxCell.x &&
                    cell.z >= room.MinCell.z && cell.z <= room.MaxCell.z)
                {
                    return room.RoomId;
                }
            }

            return -1;
        }

        /// <summary>
        /// Every cell of the room, row by row.
        /// </summary>
        public static Vector3Int[] RoomToPositions(int roomId)
        {
            List<Vector3Int> cells = new List<Vector3Int>();

            foreach (Room room in Object.FindObjectsOfType<Room>())
            {
                if (room.RoomId != roomId)
                {
                    continue;
                }

                for (int z = room.MinCell.z; z <= room.MaxCell.z; z++)
                {
                    for (int x = room.MinCell.x; x <= room.MaxCell.x; x++)
                    {
                        cells.Add(new Vector3Int(x, 0, z));
                    }
                }
            }

            return cells.ToArray();
        }

        /// <summary>
        /// True when an active enemy stands in the hero's room; a hero in a corridor shares it with
        /// any active enemy in a corridor.
        /// </summary>
        public static bool SharesRoomOrHallwayWithEnemy(GameObject hero)
        {
            int heroRoom = LocationToRoom(Vector3Int.RoundToInt(hero.transform.position));

            foreach (EnemyActor enemy in Object.FindObjectsOfType<EnemyActor>())
            {
                if (enemy.IsEnemyActive &&
                    LocationToRoom(Vector3Int.RoundToInt(enemy.transform.position)) == heroRoom)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
