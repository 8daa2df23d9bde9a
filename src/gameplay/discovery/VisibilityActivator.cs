using Mirror;
using UnityEngine;

namespace com.ixvoto.gameplay.discovery
{
    /// <summary>
    /// Holds objects that stay hidden until the server makes them visible on every client.
    /// </summary>
    public class VisibilityActivator : NetworkBehaviour
    {
        [Tooltip("Objects activated on every client when this becomes visible.")]
        [SerializeField]
        private GameObject[] activateObjects = new GameObject[0];

        public GameObject[] ActivateObjects => activateObjects;

        [Server]
        public void ServerActivateVisible()
        {
            RpcActivateVisible();
        }

        [ClientRpc]
        private void RpcActivateVisible()
        {
            foreach (GameObject activateObject in activateObjects)
            {
                activateObject.SetActive(true);
            }
        }
    }
}
