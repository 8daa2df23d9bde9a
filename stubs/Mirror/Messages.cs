// Stand-in for Mirror's message types: the structs GeneratedNetworkCode reads and writes.
using System;
using UnityEngine;

namespace Mirror
{
    /// <summary>Marks a type that travels as a message.</summary>
    public interface NetworkMessage { }

    /// <summary>
    /// Only Normal here; Mirror's SceneOperation also has LoadAdditive and UnloadAdditive.
    /// </summary>
    public enum SceneOperation : byte { Normal }

    public struct ReadyMessage : NetworkMessage { }
    public struct NotReadyMessage : NetworkMessage { }
    public struct AddPlayerMessage : NetworkMessage { }
    public struct ObjectSpawnStartedMessage : NetworkMessage { }
    public struct ObjectSpawnFinishedMessage : NetworkMessage { }

    public struct SceneMessage : NetworkMessage
    {
        public string sceneName;
        public SceneOperation sceneOperation;
        public bool customHandling;
    }

    public struct CommandMessage : NetworkMessage
    {
        public uint netId;
        public int componentIndex;
        public int functionHash;
        public ArraySegment<byte> payload;
    }

    public struct RpcMessage : NetworkMessage
    {
        public uint netId;
        public int componentIndex;
        public int functionHash;
        public ArraySegment<byte> payload;
    }

    public struct SpawnMessage : NetworkMessage
    {
        public uint netId;
        public bool isLocalPlayer;
        public bool isOwner;
        public ulong sceneId;
        public Guid assetId;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
        public ArraySegment<byte> payload;
    }

    public struct ObjectDestroyMessage : NetworkMessage { public uint netId; }

    public struct ObjectHideMessage : NetworkMessage { public uint netId; }

    public struct UpdateVarsMessage : NetworkMessage
    {
        public uint netId;
        public ArraySegment<byte> payload;
    }

    public struct NetworkPingMessage : NetworkMessage { public double clientTime; }

    public struct NetworkPongMessage : NetworkMessage
    {
        public double clientTime;
        public double serverTime;
    }
}
