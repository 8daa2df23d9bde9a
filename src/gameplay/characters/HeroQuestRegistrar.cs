/*
 * On the server, registers the hero type of this object's HeroActor with the scene's quest, and
 * logs an error when there is no QuestBase.
 */
using com.ixvoto.quest.common;
using Mirror;
using UnityEngine;

namespace com.ixvoto.gameplay.characters
{
    [RequireComponent(typeof(HeroActor))]
    public class HeroQuestRegistrar : NetworkBehaviour
    {
        public override void OnStartServer()
        {
            QuestBase quest = GameObject.FindObjectOfType<QuestBase>();
            if (quest == null)
            {
                Debug.LogError("Failed to find quest in HeroQuestRegistrar's OnStartServer method.");
                return;
            }

            quest.RegisterHero(GetComponent<HeroActor>().HeroType);
        }
    }
}
