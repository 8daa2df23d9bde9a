using Mirror;

namespace com.ixvoto.gameplay.spells
{
    /// <summary>
    /// Set on an enemy by the Tempest spell; the enemy loses its next turn.
    /// </summary>
    public class SpellEffectTempest : NetworkBehaviour
    {
        [SyncVar]
        private bool tempestActive;
        public bool TempestActive => tempestActive;

        [Server]
        public void SetTempestActive(bool active)
        {
            tempestActive = active;
        }
    }
}
