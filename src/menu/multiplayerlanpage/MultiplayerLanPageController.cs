using System;
using System.Collections.Generic;
using com.ixvoto.mirror;
using Mirror;
using UnityEngine;

namespace com.ixvoto.menu.multiplayerlanpage
{
    /// <summary>
    /// Lists the games found on the LAN, one row per server address, and joins the one clicked.
    /// </summary>
    public class MultiplayerLanPageController : MonoBehaviour, INetworkDiscoveryAware, IGameRowClickAware
    {
        [Tooltip("Row made for each game found; needs a LanGameRowController.")]
        [SerializeField]
        private GameObject gameRowPrefab = null;

        [Tooltip("Parent of the rows.")]
        [SerializeField]
        private Transform gameRowHost = null;

        private readonly Dictionary<Uri, LanGameRowController> gameRows = new Dictionary<Uri, LanGameRowController>();

        /// <summary>
        /// On the NetworkManager object, which lives across scenes.
        /// </summary>
        private HQNetworkDiscovery discovery;

        private void Start()
        {
            discovery = FindObjectOfType<HQNetworkDiscovery>();
            discovery.StartDiscovery(this);
        }

        /// <summary>
        /// A server answering again updates its row instead of adding another.
        /// </summary>
        public void ServerDetected(string hostName, Uri uri, int currentPlayers)
        {
            if (!gameRows.TryGetValue(uri, out LanGameRowController gameRow))
            {
                gameRow = Instantiate(gameRowPrefab, gameRowHost).GetComponent<LanGameRowController>();
                gameRows.Add(uri, gameRow);
            }

            gameRow.Setup(hostName, uri, currentPlayers, this);
        }

        public void GameSelected(LanGameRowController gameRow)
        {
            discovery.StopDiscovery();
            NetworkManager.singleton.StartClient(gameRow.Uri);
        }
    }
}
