/*
 * Quest intro panel for clients: a coroutine waits until a QuestBase appears in the scene, then
 * copies its name and instructions into the header and body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Mirror;

namespace com.ixvoto.quest
{
    public class QuestIntroUI : MonoBehaviour
    {
        [SerializeField] private TMP_Text header;
        [SerializeField] private TMP_Text body;

        // Start is called before the first frame update
        private IEnumerator Start()
        {
            // A server-only instance has nobody to show text to, so it skips the wait.
            if (NetworkManager.singleton.mode != NetworkManagerMode.ServerOnly)
            {
                common.QuestBase quest = null;
                yield return new WaitUntil(() => (quest = FindObjectOfType<common.QuestBase>()) != null);

                header.text = quest.GetQuestName();
                body.text = quest.GetQuestInstructions();
            }
        }


        public void OnCloseClicked()
        {
            // Only the children are hidden, so this object itself stays active.
            foreach(Transform child in this.transform)
                child.gameObject.SetActive(false);
        }
    }
}
