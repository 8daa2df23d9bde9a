/*
 * Networked UI hook whose one action asks QuestNavigator to move on to the next quest.
 */
using Mirror;
using UnityEngine;
using UnityEngine.SceneManagement;
using com.ixvoto.gameplay;
using com.ixvoto.gameplay.characters;
using com.ixvoto.common.state;

public class ArmouryUITemp : NetworkBehaviour
{
    public void StartNextMission()
    {
        QuestNavigator.NavigateToNextQuest();
    }
}
