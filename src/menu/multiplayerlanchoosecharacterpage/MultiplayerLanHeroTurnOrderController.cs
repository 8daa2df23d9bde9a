using UnityEngine;

namespace com.ixvoto.menu.multiplayerlanchoosecharacterpage
{
    /// <summary>
    /// Turn order controls of the character page; holds the direction a hero moves in the order.
    /// </summary>
    public class MultiplayerLanHeroTurnOrderController : MonoBehaviour
    {
        public enum TurnOrderMoveDirection
        {
            Up,
            Down
        }
    }
}
