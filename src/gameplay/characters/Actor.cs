/*
 * Empty networked base class that hero and enemy actors derive from.
 */
using Mirror;

namespace com.ixvoto.gameplay.characters
{
    public class Actor : NetworkBehaviour
    {
    }
}
