using UnityEngine;

namespace com.ixvoto.gameplay
{
    /// <summary>
    /// Tests what stands on a board cell. A cell is (x, 0, z), one unit square; only enabled
    /// colliders on active objects count, so an open door or a spent trap no longer shows.
    /// </summary>
    public static class CollisionTest
    {
        /// <summary>Cells an enemy may not end its move on.</summary>
        public static readonly string[] ENEMY_DISALLOW_MOVEMENT_END_ARRAY = { "Hero", "Enemy", "Wall", "Door" };

        /// <summary>Cells that set off a trap when entered.</summary>
        public static readonly string[] TRIGGERABLE_TRAP_ARRAY = { "Trap" };

        /// <summary>Cells no path may go through.</summary>
        public static readonly string[] MOVEMENT_BLOCKING_ARRAY = { "Wall", "Door" };

        /// <summary>The four cells sharing a side with a cell.</summary>
        internal static readonly Vector3Int[] NEIGHBOUR_OFFSETS =
        {
            new Vector3Int(1, 0, 0),
            new Vector3Int(-1, 0, 0),
            new Vector3Int(0, 0, 1),
            new Vector3Int(0, 0, -1),
        };

        /// <summary>
        /// A little under half a cell, so a neighbour's collider is never touched.
        /// </summary>
        private static readonly Vector3 cellHalfExtents = new Vector3(0.45f, 0.45f, 0.45f);

        public static bool CellContains(Vector3Int cell, string tag)
        {
            return CellContains(cell, new[] { tag }, out _);
        }

        public static bool CellContains(Vector3Int cell, string[] tags)
        {
            return CellContains(cell, tags, out _);
        }

        /// <summary>
        /// hit is the first overlapping collider with one of the tags, null when there is none.
        /// </summary>
        public static bool CellContains(Vector3Int cell, string[] tags, out Collider hit)
        {
            foreach (Collider collider in Physics.OverlapBox(cell, cellHalfExtents))
            {
                foreach (string tag in tags)
                {
                    if (collider.CompareTag(tag))
                    {
                        hit = collider;
                        return true;
                    }
                }
            }

            hit = null;
            return false;
        }
    }
}
