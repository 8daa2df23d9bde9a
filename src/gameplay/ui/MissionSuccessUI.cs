/*
 * Networked panel shown after a successful mission. The server calls ServerDisplayUI, and its
 * ClientRpc switches on every child object on each client. The buttons either move on to the next
 * quest or leave the session.
 */
using com.ixvoto.common.state;
using TMPro;
using UnityEngine;
using Mirror;

namespace com.ixvoto.gameplay.ui
{
    public class MissionSuccessUI : NetworkBehaviour
    {
        public void OnClickStartNextMission()
        {
            QuestNavigator.NavigateToNextQuest();
        }

        public void OnClickQuitMission()
        {
            // Only a pure client stops just its client; a host or server stops the server.
            if(NetworkManager.singleton.mode==NetworkManagerMode.ClientOnly)
            {
                NetworkManager.singleton.StopClient();
            }
            else
            {
                NetworkManager.singleton.StopServer();
            }
        }

        [Server]
        public void ServerDisplayUI()
        {
            RpcDisplayUI();
        }

        [ClientRpc]
        private void RpcDisplayUI()
        {
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(true);
            }
        }
    }
}
