/*
 * Callback contract that reports a detected server's host name, address and current player count.
 */
using System;

namespace com.ixvoto.mirror
{
    public interface INetworkDiscoveryAware
    {
        void ServerDetected(string hostName, Uri uri, int currentPlayers);
    }
}
