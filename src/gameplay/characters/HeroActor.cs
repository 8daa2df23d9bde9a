/*
 * Networked hero that, when it starts on the server, looks up its display name for its
 * inspector-set hero type and gives client authority to the player controlling that type, if there
 * is one.
 */
using com.ixvoto.common.state;
using com.ixvoto.common.types;
using Mirror;
using UnityEngine;

namespace com.ixvoto.gameplay.characters
{
    public class HeroActor : Actor
    {
        [SerializeField] private HeroType heroType = default;
        public HeroType HeroType => heroType;


        [SyncVar]
        private string heroName;
        public string HeroName => heroName;

        public override void OnStartServer()
        {
            base.OnStartServer();
            LoadHeroName();

            // The controlling player's connection gets authority over this hero.
            var player = HeroGameConfiguration.Instance.GetPlayerControllingHero(heroType);
            if (player != null)
            {
                netIdentity.AssignClientAuthority(player.connectionToClient);
            }
        }

        private void LoadHeroName()
        {
            var gameConfig = HeroGameConfiguration.Instance;
            // Written on the server, so as a SyncVar the name reaches every client.
            heroName = gameConfig.GetCharacterDisplayName(heroType);
        }

    }
}
