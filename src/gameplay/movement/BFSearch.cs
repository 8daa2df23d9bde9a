using System.Collections.Generic;
using com.ixvoto.gameplay.characters;
using UnityEngine;

namespace com.ixvoto.gameplay.movement
{
    /// <summary>
    /// Breadth-first search over the board cells inside GameMap's bounds, four neighbours a cell,
    /// never through walls, closed doors or enemies.
    /// </summary>
    public static class BFSearch
    {
        /// <summary>
        /// The cells from the first step to the nearest cell holding a hero, that cell included;
        /// null when no hero can be reached.
        /// </summary>
        public static Vector3Int[] GetPathToClosestHero(EnemyController enemy)
        {
            Vector3Int start = Vector3Int.RoundToInt(enemy.transform.position);

            List<Vector3Int> reached = Search(start, int.MaxValue, out Dictionary<Vector3Int, Vector3Int> cameFrom);

            foreach (Vector3Int cell in reached)
            {
                if (CollisionTest.CellContains(cell, "Hero"))
                {
                    return PathTo(cameFrom, start, cell);
                }
            }

            return null;
        }

        /// <summary>
        /// Searches from start for at most maxSteps steps. Returns the cells reached, nearest first
        /// and start excluded; cameFrom maps each of them to the cell it was reached from.
        /// </summary>
        internal static List<Vector3Int> Search(Vector3Int start, int maxSteps, out Dictionary<Vector3Int, Vector3Int> cameFrom)
        {
            List<Vector3Int> reached = new List<Vector3Int>();
            Dictionary<Vector3Int, int> steps = new Dictionary<Vector3Int, int> { { start, 0 } };
            Queue<Vector3Int> frontier = new Queue<Vector3Int>();
            cameFrom = new Dictionary<Vector3Int, Vector3Int>();

            frontier.Enqueue(start);

            while (frontier.Count > 0)
            {
                Vector3Int current = frontier.Dequeue();

                if (steps[current] >= maxSteps)
                {
                    continue;
                }

                foreach (Vector3Int offset in CollisionTest.NEIGHBOUR_OFFSETS)
                {
                    Vector3Int next = current + offset;

                    if (steps.ContainsKey(next) || !CanEnter(next))
                    {
                        continue;
                    }

                    steps[next] = steps[current] + 1;
                    cameFrom[next] = current;
                    reached.Add(next);
                    frontier.Enqueue(next);
                }
            }

            return reached;
        }

        /// <summary>
        /// The steps from start (excluded) to cell (included), read back through cameFrom.
        /// </summary>
        internal static Vector3Int[] PathTo(Dictionary<Vector3Int, Vector3Int> cameFrom, Vector3Int start, Vector3Int cell)
        {
            List<Vector3Int> path = new List<Vector3Int>();

            for (Vector3Int step = cell; step != start; step = cameFrom[step])
            {
                path.Add(step);
            }

            path.Reverse();
            return path.ToArray();
        }

        private static bool CanEnter(Vector3Int cell)
        {
            if (cell.x < GameMap.MinHorizontalCell || cell.x > GameMap.MaxHorizontalCell ||
                cell.z < GameMap.MinVerticalCell || cell.z > GameMap.MaxVerticalCell)
            {
                return false;
            }

            return !CollisionTest.CellContains(cell, CollisionTest.MOVEMENT_BLOCKING_ARRAY) &&
                   !CollisionTest.CellContains(cell, "Enemy");
        }
    }
}
