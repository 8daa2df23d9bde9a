/*
 * Serializable kinds of targets a spell may act on, valued in declaration order.
 */
namespace com.ixvoto.gameplay.spells
{
    [System.Serializable]
    public enum SpellTargets
    {
        VisibleEnemies,
        VisibleHeroes,
        AnyClosedDoor,
        VisibleEnemiesWithNonZeroMind
    }
}
