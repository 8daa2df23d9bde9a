/*
 * Constant cell limits of the map grid: horizontal from 0 to 25 and vertical from 0 to 18.
 */
namespace com.ixvoto.gameplay
{
    public static class GameMap {
        public const int MinHorizontalCell = 0;
        public const int MaxHorizontalCell = 25;

        public const int MinVerticalCell = 0;
        public const int MaxVerticalCell = 18;

    }
}
