using System.Collections.Generic;
using UnityEngine;

namespace com.ixvoto.gameplay.movement
{
    /// <summary>
    /// Where this hero may move: heroes may pass other heroes, but not enemies, walls or closed
    /// doors, and may not end on another hero.
    /// </summary>
    public class HeroMovement : MonoBehaviour
    {
        /// <summary>
        /// Distinct cells reachable in at most steps steps, never the hero's own cell.
        /// </summary>
        public List<Vector3Int> GetAllowedMovementDestinations(int steps)
        {
            List<Vector3Int> destinations = new List<Vector3Int>();

            foreach (Vector3Int cell in BFSearch.Search(Vector3Int.RoundToInt(transform.position), steps, out _))
            {
                if (!CollisionTest.CellContains(cell, "Hero"))
                {
                    destinations.Add(cell);
                }
            }

            return destinations;
        }

        /// <summary>
        /// The steps from the hero's cell (excluded) to the cell (included); empty when the cell
        /// cannot be reached.
        /// </summary>
        public Queue<Vector3Int> GetPathToCell(Vector3Int cell)
        {
            Vector3Int start = Vector3Int.RoundToInt(transform.position);
            BFSearch.Search(start, int.MaxValue, out Dictionary<Vector3Int, Vector3Int> cameFrom);

            if (!cameFrom.ContainsKey(cell))
            {
                return new Queue<Vector3Int>();
            }

            return new Queue<Vector3Int>(BFSearch.PathTo(cameFrom, start, cell));
        }
    }
}
