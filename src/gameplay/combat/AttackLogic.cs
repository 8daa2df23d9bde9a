using com.ixvoto.common.types;
using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.inventory;
using UnityEngine;

namespace com.ixvoto.gameplay.combat
{
    /// <summary>
    /// Who may attack whom from where. Enemies attack orthogonal neighbours; heroes attack as
    /// their weapon's AttackTypes allows.
    /// </summary>
    public static class AttackLogic
    {
        private static readonly string[] heroTag = { "Hero" };

        /// <summary>
        /// Walls, closed doors and every figure block a ranged attack.
        /// </summary>
        private static readonly string[] lineOfSightBlocking = { "Wall", "Door", "Hero", "Enemy" };

        /// <summary>
        /// hero is the first living hero found orthogonally next to the enemy's cell, else null.
        /// </summary>
        public static bool IsValidEnemyAttack(Vector3Int enemyCell, out GameObject hero)
        {
            foreach (Vector3Int offset in CollisionTest.NEIGHBOUR_OFFSETS)
            {
                if (!CollisionTest.CellContains(enemyCell + offset, heroTag, out Collider hit))
                {
                    continue;
                }

                HeroStats heroStats = hit.GetComponentInParent<HeroStats>();
                if (heroStats != null && heroStats.Health > 0)
                {
                    hero = heroStats.gameObject;
                    return true;
                }
            }

            hero = null;
            return false;
        }

        public static bool CanEnemyAttackHeroFrom(Vector3Int cell, GameObject hero)
        {
            return IsAdjacent(cell, Vector3Int.RoundToInt(hero.transform.position));
        }

        /// <summary>
        /// A hero without a weapon attacks adjacent enemies only.
        /// </summary>
        public static bool IsValidHeroAttack(GameObject hero, GameObject enemy)
        {
            Vector3Int heroCell = Vector3Int.RoundToInt(hero.transform.position);
            Vector3Int enemyCell = Vector3Int.RoundToInt(enemy.transform.position);

            switch (GetAttackType(hero))
            {
                case AttackTypes.HorizontalOrAdjacent:
                    return IsAdjacent(heroCell, enemyCell) || IsDiagonal(heroCell, enemyCell);
                case AttackTypes.RangedOnly:
                    return IsRanged(heroCell, enemyCell);
                case AttackTypes.AdjacentOrThrown:
                    return IsAdjacent(heroCell, enemyCell) || IsRanged(heroCell, enemyCell);
                default:
                    return IsAdjacent(heroCell, enemyCell);
            }
        }

        private static AttackTypes GetAttackType(GameObject hero)
        {
            WeaponItem weapon = hero.GetComponent<Equipment>().GetItemInSlot(EquipLocation.Weapon) as WeaponItem;

            return weapon != null ? weapon.GetAttackType() : AttackTypes.Adjacent;
        }

        public static bool IsAdjacent(Vector3Int from, Vector3Int to)
        {
            return Mathf.Abs(to.x - from.x) + Mathf.Abs(to.z - from.z) == 1;
        }

        private static bool IsDiagonal(Vector3Int from, Vector3Int to)
        {
            return Mathf.Abs(to.x - from.x) == 1 && Mathf.Abs(to.z - from.z) == 1;
        }

        /// <summary>
        /// Same row or column, not adjacent, and nothing blocking on the cells between.
        /// </summary>
        private static bool IsRanged(Vector3Int from, Vector3Int to)
        {
            if ((from.x != to.x && from.z != to.z) || from == to || IsAdjacent(from, to))
            {
                return false;
            }

            Vector3Int step = new Vector3Int(System.Math.Sign(to.x - from.x), 0, System.Math.Sign(to.z - from.z));

            for (Vector3Int cell = from + step; cell != to; cell += step)
            {
                if (CollisionTest.CellContains(cell, lineOfSightBlocking))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
