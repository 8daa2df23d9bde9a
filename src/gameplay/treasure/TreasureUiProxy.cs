using System.Collections;
using Mirror;
using UnityEngine;

namespace com.ixvoto.gameplay.treasure
{
    /// <summary>
    /// Shows a drawn treasure card to the hero's owner and lets the server wait until it is
    /// closed.
    /// </summary>
    public class TreasureUiProxy : NetworkBehaviour
    {
        private bool uiClosed;

        [Server]
        public IEnumerator RunUi(TreasureCard card)
        {
            uiClosed = false;
            RpcShowCard(card.GetDisplayName(), card.GetDescription());

            // Released by the owner's command once the message box is closed.
            yield return new WaitUntil(() => uiClosed);
        }

        [TargetRpc]
        private void RpcShowCard(string cardName, string cardDescription)
        {
            MessageBoxUI messageBox = FindObjectOfType<MessageBoxUI>();
            messageBox.ShowMessage(cardName, cardDescription, MessageBoxUI.MessageBoxType.Close,
                (answer) => CmdUiClosed());
        }

        [Command]
        private void CmdUiClosed()
        {
            uiClosed = true;
        }
    }
}
