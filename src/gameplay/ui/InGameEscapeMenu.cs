/*
 * Opens the in-game escape menu when Escape is pressed, using a keyboard handler that it registers
 * with the scene's InputProcessor while enabled. It toggles the options submenu and, after a
 * yes/no confirmation, leaves the session by stopping the Mirror client or server.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Mirror;

namespace com.ixvoto.gameplay.ui
{
    public class InGameEscapeMenu : MonoBehaviour
    {
        [SerializeField]
        GameObject rootEscapeMenu = null;

        [SerializeField]
        GameObject optionsMenu = null;


        private void OnEnable()
        {
            // Registers with the value 500 passed to AddKeyboardHandler; if no InputProcessor
            // exists, Escape does nothing.
            InputProcessor ip = GameObject.FindObjectOfType<InputProcessor>();

            if (ip != null)
                ip.AddKeyboardHandler(500, HandleKeyboard);
        }

        private void OnDisable()
        {
            InputProcessor ip = GameObject.FindObjectOfType<InputProcessor>();

            if (ip != null)
                ip.RemoveKeyboardHandler(HandleKeyboard);
        }

        /// <summary>
        /// Returns true only on the frame Escape goes down, after opening the root menu.
        /// </summary>
        bool HandleKeyboard()
        {
            bool result = false;

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                result = true;

                DisplayOptionsMenu();
            }

            return result;
        }

        void DisplayOptionsMenu()
        {
            rootEscapeMenu.SetActive(true);
        }

        public void DisplayOptionsClicked()
        {
            optionsMenu.SetActive(true);
        }

        public void QuitGameClicked()
        {
            StartCoroutine(DisplayAreYouSureToQuitDialog());
        }
        
        public void BackToGameClicked()
        {
            rootEscapeMenu.SetActive(false);
        }

        public void ExitSubmenuClicked()
        {
            optionsMenu.SetActive(false);
        }

        IEnumerator DisplayAreYouSureToQuitDialog()
        {
            MessageBoxUI messageBox = FindObjectOfType<MessageBoxUI>();

            bool messageBoxClosed = false;
            bool quitGame = false;

            // The callback records that the box closed and whether Yes was pressed; the coroutine
            // polls these captured flags.
            messageBox.ShowMessage("Quit Game?", "Are you sure you wish to quit?  You will lose all unsaved progress.", MessageBoxUI.MessageBoxType.YesNo, (MessageBoxUI.ButtonPressed answer) =>
            {
                messageBoxClosed = true;

                quitGame = (answer == MessageBoxUI.ButtonPressed.yesButton);
            });

            yield return new WaitUntil(() => messageBoxClosed == true);

            if (quitGame)
            {
                // A client-only session stops its client; every other mode stops the server.
                if (NetworkManager.singleton.mode == NetworkManagerMode.ClientOnly)
                    NetworkManager.singleton.StopClient();
                else
                    NetworkManager.singleton.StopServer();
            }
        }
    }
}
