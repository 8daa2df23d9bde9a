// Stand-in for Mirror's Transport: only the server address is asked of it. HostTransport is the
// stand-in transport with host name and port settings.
using System;
using UnityEngine;

namespace Mirror
{
    public abstract class Transport : MonoBehaviour
    {
        public static Transport activeTransport;

        /// <summary>The address clients use to reach this server.</summary>
        public abstract Uri ServerUri();
    }

    public class HostTransport : Transport
    {
        [SerializeField] private string hostName = "localhost";
        [SerializeField] private ushort port = 7777;

        private void Awake()
        {
            activeTransport = this;
        }

        private void OnDestroy()
        {
            if ((object)activeTransport == this)
            {
                activeTransport = null;
            }
        }

        public override Uri ServerUri() => new UriBuilder("kcp", hostName, port).Uri;
    }
}
