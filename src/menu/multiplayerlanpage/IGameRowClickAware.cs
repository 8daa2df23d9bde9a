/*
 * Callback that receives the LAN game row controller that was selected.
 */
namespace com.ixvoto.menu.multiplayerlanpage
{
    public interface IGameRowClickAware
    {
        void GameSelected(LanGameRowController gameRow);
    }
}
