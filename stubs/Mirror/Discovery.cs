// Stand-in for Mirror's NetworkDiscoveryBase: real UDP on one machine or a LAN. The server listens
// on serverBroadcastListenPort and answers requests; the client sends its request to broadcastAddress
// now and every second. Datagrams are received in the background and handled on the main loop (Update).
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;

namespace Mirror.Discovery
{
    public abstract class NetworkDiscoveryBase<TRequest, TResponse> : MonoBehaviour
        where TRequest : NetworkMessage
        where TResponse : NetworkMessage
    {
        /// <summary>Protocol tag in front of every datagram; others are ignored.</summary>
        private const ulong SecretHandshake = 0x4851_4449_5343_0001;

        public int serverBroadcastListenPort = 47777;

        public string broadcastAddress = "127.0.0.1";

        private UdpClient serverUdpClient;
        private UdpClient clientUdpClient;
        private float nextRequestTime;
        private readonly ConcurrentQueue<(UdpClient socket, UdpReceiveResult result)> received = new ConcurrentQueue<(UdpClient, UdpReceiveResult)>();

        /// <summary>Listens for discovery requests and answers them.</summary>
        public void AdvertiseServer()
        {
            StopDiscovery();
            serverUdpClient = new UdpClient();
            serverUdpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            serverUdpClient.Client.Bind(new IPEndPoint(IPAddress.Any, serverBroadcastListenPort));
            _ = ReceiveLoop(serverUdpClient);
        }

        /// <summary>Sends the request now and every second until StopDiscovery.</summary>
        public void StartDiscovery()
        {
            StopDiscovery();
            clientUdpClient = new UdpClient(0) { EnableBroadcast = true };
            _ = ReceiveLoop(clientUdpClient);
            SendRequest();
        }

        public void StopDiscovery()
        {
            serverUdpClient?.Close();
            serverUdpClient = null;
            clientUdpClient?.Close();
            clientUdpClient = null;
            received.Clear();
        }

        /// <summary>Answers a request with ProcessRequest's response.</summary>
        protected virtual void ProcessClientRequest(TRequest request, IPEndPoint endpoint)
        {
            TResponse response = ProcessRequest(request, endpoint);
            if (response == null)
            {
                return;
            }
            byte[] bytes = Pack(response);
            serverUdpClient.Send(bytes, bytes.Length, endpoint);
        }

        protected abstract TResponse ProcessRequest(TRequest request, IPEndPoint endpoint);

        protected abstract TRequest GetRequest();

        protected abstract void ProcessResponse(TResponse response, IPEndPoint endpoint);

        private void Update()
        {
            while (received.TryDequeue(out (UdpClient socket, UdpReceiveResult result) item))
            {
                try
                {
                    Handle(item.socket, item.result);
                }
                catch (Exception e)
                {
                    Debug.LogWarning($"Discovery: {e.Message}");
                }
            }
            if (clientUdpClient != null && Time.realtimeSinceStartup >= nextRequestTime)
            {
                SendRequest();
            }
        }

        private void Handle(UdpClient socket, UdpReceiveResult result)
        {
            NetworkReader reader = new NetworkReader(result.Buffer);
            if (reader.ReadUInt64() != SecretHandshake)
            {
                return;
            }
            if (socket == serverUdpClient)
            {
                ProcessClientRequest(reader.Read<TRequest>(), result.RemoteEndPoint);
            }
            else if (socket == clientUdpClient)
            {
                ProcessResponse(reader.Read<TResponse>(), result.RemoteEndPoint);
            }
        }

        private void SendRequest()
        {
            // Fixed at one second here, where Mirror's base repeats its request at a configurable
            // interval.
            nextRequestTime = Time.realtimeSinceStartup + 1f;
            byte[] bytes = Pack(GetRequest());
            try
            {
                clientUdpClient.Send(bytes, bytes.Length, new IPEndPoint(IPAddress.Parse(broadcastAddress), serverBroadcastListenPort));
            }
            catch (SocketException e)
            {
                Debug.LogWarning($"Discovery: cannot send to {broadcastAddress}: {e.Message}");
            }
        }

        /// <summary>The protocol tag, then the message written with its Writer&lt;T&gt;.</summary>
        private static byte[] Pack<T>(T message)
        {
            NetworkWriter writer = new NetworkWriter();
            writer.WriteUInt64(SecretHandshake);
            writer.Write(message);
            return writer.ToArray();
        }

        private async Task ReceiveLoop(UdpClient socket)
        {
            try
            {
                while (true)
                {
                    UdpReceiveResult result = await socket.ReceiveAsync();
                    received.Enqueue((socket, result));
                }
            }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
        }

        private void OnDestroy()
        {
            StopDiscovery();
        }

        private void OnApplicationQuit()
        {
            StopDiscovery();
        }
    }
}
