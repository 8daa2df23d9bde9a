using System;
using TMPro;
using UnityEngine;

namespace com.ixvoto.menu.multiplayerlanpage
{
    /// <summary>
    /// One game found on the LAN: shows its host, address and player count and reports a click to its
    /// owner.
    /// </summary>
    public class LanGameRowController : MonoBehaviour
    {
        [SerializeField]
        private TMP_Text hostNameText = null;

        [SerializeField]
        private TMP_Text addressText = null;

        [SerializeField]
        private TMP_Text playersText = null;

        private IGameRowClickAware owner;

        public Uri Uri { get; private set; }

        public void Setup(string hostName, Uri uri, int currentPlayers, IGameRowClickAware owner)
        {
            Uri = uri;
            this.owner = owner;

            hostNameText.text = hostName;
            addressText.text = uri.ToString();
            playersText.text = $"Players: {currentPlayers}";
        }

        /// <summary>
        /// Target of the row's Button.
        /// </summary>
        public void RowClicked()
        {
            owner.GameSelected(this);
        }
    }
}
