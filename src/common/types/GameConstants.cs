/*
 * Constant lower and upper limits, 1 and 6, for a movement dice amount.
 */
namespace com.ixvoto.common.types
{
    public static class GameConstants
    {
        public const int MIN_MOVEMENT_DICE_AMOUNT = 1;
        public const int MAX_MOVEMENT_DICE_AMOUNT = 6;
    }
}
