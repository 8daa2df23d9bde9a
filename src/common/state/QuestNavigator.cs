/*
 * Tracks progress through a fixed list of quest scene names and switches the networked scene with
 * Mirror's ServerChangeScene. CurrentQuestIndex selects the scene, and the first, next and restart
 * calls set or keep the index before loading. The armoury is loaded by name without touching the
 * index.
 */
using Mirror;
using System.Collections.Generic;

namespace com.ixvoto.common.state
{
    public static class QuestNavigator
    {
        private const string ARMOURY_SCENE = "Armoury Scene";
        public static int CurrentQuestIndex { get; private set; }
        /// <summary>
        /// Order matters: index 0 is the first quest scene and index 1 is the scene after it.
        /// </summary>
        private static List<string> questList;

        static QuestNavigator()
        {
            questList = new();
            InitializeQuestList();
        }

        public static void RestartCurrentQuest()
        {
            NavigateToCurrentQuest();
        }

        public static void NavigateToFirstQuest()
        {
            CurrentQuestIndex = 0;
            NavigateToCurrentQuest();
        }

        public static void NavigateToNextQuest()
        {
            CurrentQuestIndex++;
            NavigateToCurrentQuest();
        }

        public static void NavigateToArmoury()
        {
            NetworkManager.singleton.ServerChangeScene(ARMOURY_SCENE);
        }

        private static void NavigateToCurrentQuest()
        {
            NetworkManager.singleton.ServerChangeScene(questList[CurrentQuestIndex]);
        }

        private static void InitializeQuestList()
        {
            questList.Add("Gronks Lair");
            questList.Add("Demo Completed");
        }
    }
}
