using UnityEngine;

namespace com.ixvoto.gameplay
{
    /// <summary>
    /// Marks the cells of one room, from minCell to maxCell inclusive. Cells outside every room
    /// are corridor.
    /// </summary>
    public class Room : MonoBehaviour
    {
        [SerializeField] private int roomId = default;
        [SerializeField] private Vector3Int minCell = default;
        [SerializeField] private Vector3Int maxCell = default;

        public int RoomId => roomId;
        public Vector3Int MinCell => minCell;
        public Vector3Int MaxCell => maxCell;
    }
}
