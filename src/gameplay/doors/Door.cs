using com.ixvoto.gameplay.discovery;
using Mirror;
using UnityEngine;

namespace com.ixvoto.gameplay.doors
{
    /// <summary>
    /// A door on one board cell (tag Door). Closed, its collider blocks the cell; open, the
    /// collider is off. A secret door stays hidden (renderer off) until it is found.
    /// </summary>
    public class Door : NetworkBehaviour
    {
        [Tooltip("Activators made visible when the door opens, e.g. the room behind it.")]
        [SerializeField]
        private VisibilityActivator[] visibilityActivators = new VisibilityActivator[0];

        [SyncVar(hook = nameof(ClientOpenUpdateHandler))]
        [SerializeField]
        private bool open = false;

        [Tooltip("A secret door: hidden until a search finds it.")]
        [SyncVar(hook = nameof(ClientHiddenUpdateHandler))]
        [SerializeField]
        private bool hidden = false;

        public bool IsOpen => open;
        public bool IsHidden => hidden;

        private Collider doorCollider;
        private MeshRenderer doorRenderer;

        private void Awake()
        {
            doorCollider = GetComponentInChildren<Collider>();
            doorRenderer = GetComponentInChildren<MeshRenderer>();
        }

        private void Start()
        {
            ApplyState();
        }

        [Server]
        public void ServerOpen()
        {
            open = true;
            // Applied at once so the server's board tests see the open cell without waiting for
            // the hook.
            ApplyState();

            foreach (VisibilityActivator visibilityActivator in visibilityActivators)
            {
                visibilityActivator.ServerActivateVisible();
            }
        }

        [Server]
        public void ServerReveal()
        {
            hidden = false;
            ApplyState();
        }

        private void ClientOpenUpdateHandler(bool oldVal, bool newVal)
        {
            ApplyState();
        }

        private void ClientHiddenUpdateHandler(bool oldVal, bool newVal)
        {
            ApplyState();
        }

        private void ApplyState()
        {
            doorCollider.enabled = !open;
            doorRenderer.enabled = !hidden;
        }
    }
}
