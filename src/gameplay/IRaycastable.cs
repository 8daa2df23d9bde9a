/*
 * Contract for objects that handle a raycast and return a boolean result.
 */
namespace com.ixvoto.gameplay
{
    public interface IRaycastable
    {
        bool HandleRaycast();
    }
}
