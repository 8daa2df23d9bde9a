using Mirror;

namespace com.ixvoto.gameplay.spells
{
    /// <summary>
    /// Set on a hero by the Swift Wind spell; the next movement roll uses it up.
    /// </summary>
    public class SpellEffectSwiftWind : NetworkBehaviour
    {
        [SyncVar]
        private bool swiftWindActive;
        public bool SwiftWindActive => swiftWindActive;

        [Server]
        public void SetSwiftWindActive(bool active)
        {
            swiftWindActive = active;
        }
    }
}
