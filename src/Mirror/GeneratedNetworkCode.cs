/*
 * Turns network messages and game values into bytes on a NetworkWriter and back from a
 * NetworkReader, with one write method and one read method per type. Each read method takes fields
 * in exactly the order its matching write method emitted them, because the stream carries no field
 * names or tags to realign on. InitReadWriters stores these methods, or short lambdas over the
 * writer's and reader's own methods, in Mirror's static Writer<T>.write and Reader<T>.read slots,
 * and generic calls such as WriteArray<T> and ReadArray<T> look up per-element routines there.
 * Nullable class types carry a leading presence flag; the remaining composite types and enums are
 * written field by field with no flag.
 */
using Mirror;
using UnityEngine;
using System;

namespace Mirror
{
    /// <summary>
    /// Holds no state of its own; its only side effect is filling the global Writer&lt;T&gt; and
    /// Reader&lt;T&gt; slots in InitReadWriters, so every other method is a function of the stream
    /// position and the value passed in.
    /// </summary>
    public static class GeneratedNetworkCode
    {
        // Deserialize Mirror.ReadyMessage
        public static  global::Mirror.ReadyMessage _ReadReadyMessage_Mirror(NetworkReader reader) {
            // Nothing is read, because the paired writer emits no bytes for this message; reading
            // anything here would shift every later value in the stream.
            return new global::Mirror.ReadyMessage
            {
            };
        }

        // Serialize Mirror.ReadyMessage
        public static  void _WriteReadyMessage_Mirror(NetworkWriter writer, global::Mirror.ReadyMessage value) {
        }

        // Deserialize Mirror.NotReadyMessage
        public static  global::Mirror.NotReadyMessage _ReadNotReadyMessage_Mirror(NetworkReader reader) {
            // Same empty layout as ReadyMessage: no bytes are consumed and a default instance is
            // returned.
            return new global::Mirror.NotReadyMessage
            {
            };
        }

        // Serialize Mirror.NotReadyMessage
        public static  void _WriteNotReadyMessage_Mirror(NetworkWriter writer, global::Mirror.NotReadyMessage value) {
        }

        // Deserialize Mirror.AddPlayerMessage
        public static  global::Mirror.AddPlayerMessage _ReadAddPlayerMessage_Mirror(NetworkReader reader) {
            // Also empty on the wire, so it pairs with a writer that emits nothing.
            return new global::Mirror.AddPlayerMessage
            {
            };
        }

        // Serialize Mirror.AddPlayerMessage
        public static  void _WriteAddPlayerMessage_Mirror(NetworkWriter writer, global::Mirror.AddPlayerMessage value) {
        }

        // Deserialize Mirror.SceneMessage
        public static  global::Mirror.SceneMessage _ReadSceneMessage_Mirror(NetworkReader reader) {
            // Layout is a string, a single byte for the operation, then a boolean, in that order.
            return new global::Mirror.SceneMessage
            {
                // Object initializer assignments run in source order, and that order fixes the
                // read order here; moving these lines would desynchronize this method from
                // _WriteSceneMessage_Mirror.
                sceneName = reader.ReadString(),
                sceneOperation = _ReadSceneOperation_Mirror(reader),
                customHandling = reader.ReadBoolean(),
            };
        }

        // Deserialize Mirror.SceneOperation
        public static  global::Mirror.SceneOperation _ReadSceneOperation_Mirror(NetworkReader reader)
        {
            // The operation travels as one byte, and any byte read is cast back without a check
            // that it names a defined SceneOperation member.
            return (global::Mirror.SceneOperation)reader.ReadByte();
        }

        // Serialize Mirror.SceneMessage
        public static  void _WriteSceneMessage_Mirror(NetworkWriter writer, global::Mirror.SceneMessage value) {
            // Writes in the order the reader takes them. For example, a message whose operation
            // has numeric value 2 and customHandling false becomes the scene name string, then
            // byte 2, then a false boolean.
            writer.WriteString(value.sceneName);
            // Goes through the enum helper, the same method registered for Writer<SceneOperation>,
            // so a standalone operation and one embedded in a message are encoded alike.
            _WriteSceneOperation_Mirror(writer, value.sceneOperation);
            writer.WriteBoolean(value.customHandling);
        }

        // Serialize Mirror.SceneOperation
        public static  void _WriteSceneOperation_Mirror(NetworkWriter writer, global::Mirror.SceneOperation value)
        {
            // The explicit byte cast puts the enum on the wire as a single byte;
            // _ReadSceneOperation_Mirror reverses it with a cast from ReadByte.
            writer.WriteByte( (byte) value );
        }

        // Deserialize Mirror.CommandMessage
        public static  global::Mirror.CommandMessage _ReadCommandMessage_Mirror(NetworkReader reader) {
            // componentIndex and functionHash are both ints, so swapping their order on one side
            // would not fail when reading but would silently exchange the two values.
            return new global::Mirror.CommandMessage
            {
                netId = reader.ReadUInt32(),
                componentIndex = reader.ReadInt32(),
                functionHash = reader.ReadInt32(),
                payload = reader.ReadBytesAndSizeSegment(),
            };
        }

        // Serialize Mirror.CommandMessage
        public static  void _WriteCommandMessage_Mirror(NetworkWriter writer, global::Mirror.CommandMessage value) {
            // Order must match _ReadCommandMessage_Mirror exactly: netId, componentIndex,
            // functionHash, then the payload. The payload's size prefix tells the reader how many
            // bytes belong to it before the next value starts.
            writer.WriteUInt32(value.netId);
            writer.WriteInt32(value.componentIndex);
            writer.WriteInt32(value.functionHash);
            writer.WriteBytesAndSizeSegment(value.payload);
        }

        // Deserialize Mirror.RpcMessage
        public static  global::Mirror.RpcMessage _ReadRpcMessage_Mirror(NetworkReader reader) {
            // RpcMessage uses the same four-field layout as CommandMessage, but the two are
            // separate methods, so a layout change to one does not carry over to the other.
            return new global::Mirror.RpcMessage
            {
                netId = reader.ReadUInt32(),
                componentIndex = reader.ReadInt32(),
                functionHash = reader.ReadInt32(),
                payload = reader.ReadBytesAndSizeSegment(),
            };
        }

        // Serialize Mirror.RpcMessage
        public static  void _WriteRpcMessage_Mirror(NetworkWriter writer, global::Mirror.RpcMessage value) {
            // Same order as _ReadRpcMessage_Mirror; the size-prefixed payload goes last.
            writer.WriteUInt32(value.netId);
            writer.WriteInt32(value.componentIndex);
            writer.WriteInt32(value.functionHash);
            writer.WriteBytesAndSizeSegment(value.payload);
        }

        // Deserialize Mirror.SpawnMessage
        public static  global::Mirror.SpawnMessage _ReadSpawnMessage_Mirror(NetworkReader reader) {
            // Nine fields, read in writer order. The two booleans sit back to back, as do position
            // and scale, which share a type, so those pairs are where a reordering would go
            // unnoticed.
            return new global::Mirror.SpawnMessage
            {
                netId = reader.ReadUInt32(),
                isLocalPlayer = reader.ReadBoolean(),
                isOwner = reader.ReadBoolean(),
                sceneId = reader.ReadUInt64(),
                assetId = reader.ReadGuid(),
                position = reader.ReadVector3(),
                rotation = reader.ReadQuaternion(),
                scale = reader.ReadVector3(),
                payload = reader.ReadBytesAndSizeSegment(),
            };
        }

        // Serialize Mirror.SpawnMessage
        public static  void _WriteSpawnMessage_Mirror(NetworkWriter writer, global::Mirror.SpawnMessage value) {
            // Layout: netId, isLocalPlayer, isOwner, sceneId, assetId, position, rotation, scale,
            // then the size-prefixed payload. A field added here must be added at the same
            // position in _ReadSpawnMessage_Mirror.
            writer.WriteUInt32(value.netId);
            writer.WriteBoolean(value.isLocalPlayer);
            writer.WriteBoolean(value.isOwner);
            writer.WriteUInt64(value.sceneId);
            writer.WriteGuid(value.assetId);
            writer.WriteVector3(value.position);
            writer.WriteQuaternion(value.rotation);
            writer.WriteVector3(value.scale);
            writer.WriteBytesAndSizeSegment(value.payload);
        }

        // Deserialize Mirror.ObjectSpawnStartedMessage
        public static  global::Mirror.ObjectSpawnStartedMessage _ReadObjectSpawnStartedMessage_Mirror(NetworkReader reader) {
            // Empty on the wire: nothing is consumed, matching the writer below.
            return new global::Mirror.ObjectSpawnStartedMessage
            {
            };
        }

        // Serialize Mirror.ObjectSpawnStartedMessage
        public static  void _WriteObjectSpawnStartedMessage_Mirror(NetworkWriter writer, global::Mirror.ObjectSpawnStartedMessage value) {
        }

        // Deserialize Mirror.ObjectSpawnFinishedMessage
        public static  global::Mirror.ObjectSpawnFinishedMessage _ReadObjectSpawnFinishedMessage_Mirror(NetworkReader reader) {
            // Also empty: returns a default instance without advancing the reader.
            return new global::Mirror.ObjectSpawnFinishedMessage
            {
            };
        }

        // Serialize Mirror.ObjectSpawnFinishedMessage
        public static  void _WriteObjectSpawnFinishedMessage_Mirror(NetworkWriter writer, global::Mirror.ObjectSpawnFinishedMessage value) {
        }

        // Deserialize Mirror.ObjectDestroyMessage
        public static  global::Mirror.ObjectDestroyMessage _ReadObjectDestroyMessage_Mirror(NetworkReader reader) {
            // The message is a lone netId, read as one uint.
            return new global::Mirror.ObjectDestroyMessage
            {
                netId = reader.ReadUInt32(),
            };
        }

        // Serialize Mirror.ObjectDestroyMessage
        public static  void _WriteObjectDestroyMessage_Mirror(NetworkWriter writer, global::Mirror.ObjectDestroyMessage value) {
            // Writes only the netId, which is the single field the reader expects.
            writer.WriteUInt32(value.netId);
        }

        // Deserialize Mirror.ObjectHideMessage
        public static  global::Mirror.ObjectHideMessage _ReadObjectHideMessage_Mirror(NetworkReader reader) {
            // Same layout as ObjectDestroyMessage, a lone netId. Nothing in the bytes tells the
            // two apart, so only the choice of reader decides which type they become.
            return new global::Mirror.ObjectHideMessage
            {
                netId = reader.ReadUInt32(),
            };
        }

        // Serialize Mirror.ObjectHideMessage
        public static  void _WriteObjectHideMessage_Mirror(NetworkWriter writer, global::Mirror.ObjectHideMessage value) {
            // A single uint, matching _ReadObjectHideMessage_Mirror.
            writer.WriteUInt32(value.netId);
        }

        // Deserialize Mirror.UpdateVarsMessage
        public static  global::Mirror.UpdateVarsMessage _ReadUpdateVarsMessage_Mirror(NetworkReader reader) {
            // netId first, then the size-prefixed payload.
            return new global::Mirror.UpdateVarsMessage
            {
                netId = reader.ReadUInt32(),
                payload = reader.ReadBytesAndSizeSegment(),
            };
        }

        // Serialize Mirror.UpdateVarsMessage
        public static  void _WriteUpdateVarsMessage_Mirror(NetworkWriter writer, global::Mirror.UpdateVarsMessage value) {
            // Order matches the reader: netId, then payload.
            writer.WriteUInt32(value.netId);
            // The size prefix written with the payload is what lets _ReadUpdateVarsMessage_Mirror
            // stop at the right byte.
            writer.WriteBytesAndSizeSegment(value.payload);
        }

        // Deserialize Mirror.NetworkPingMessage
        public static  global::Mirror.NetworkPingMessage _ReadNetworkPingMessage_Mirror(NetworkReader reader) {
            // A single double.
            return new global::Mirror.NetworkPingMessage
            {
                clientTime = reader.ReadDouble(),
            };
        }

        // Serialize Mirror.NetworkPingMessage
        public static  void _WriteNetworkPingMessage_Mirror(NetworkWriter writer, global::Mirror.NetworkPingMessage value) {
            // Writes the one double the reader expects.
            writer.WriteDouble(value.clientTime);
        }

        // Deserialize Mirror.NetworkPongMessage
        public static  global::Mirror.NetworkPongMessage _ReadNetworkPongMessage_Mirror(NetworkReader reader) {
            // clientTime is read before serverTime, matching the writer.
            return new global::Mirror.NetworkPongMessage
            {
                clientTime = reader.ReadDouble(),
                serverTime = reader.ReadDouble(),
            };
        }

        // Serialize Mirror.NetworkPongMessage
        public static  void _WriteNetworkPongMessage_Mirror(NetworkWriter writer, global::Mirror.NetworkPongMessage value) {
            // For example, clientTime 1.5 and serverTime 10.25 are written as 1.5 then 10.25. Both
            // fields are doubles, so swapping these two lines would swap the times on the
            // receiving side without any error.
            writer.WriteDouble(value.clientTime);
            writer.WriteDouble(value.serverTime);
        }

        // Deserialize DiscoveryRequest
        public static  global::com.ixvoto.mirror.DiscoveryRequest _ReadDiscoveryRequest_Mirror(NetworkReader reader)
        {
            // The leading boolean is a presence flag: false means the sender had null, and the
            // method returns null after consuming only that flag.
            if (!reader.ReadBoolean())
            {
                return null;
            }
            // DiscoveryRequest carries no serialized fields, so a non-null value is rebuilt as a
            // fresh instance; the flag alone separates null from non-null.
            global::com.ixvoto.mirror.DiscoveryRequest DiscoveryRequestInstance = new global::com.ixvoto.mirror.DiscoveryRequest
            {
            };
            return DiscoveryRequestInstance;
        }

        // Serialize DiscoveryRequest
        public static  void _WriteDiscoveryRequest_Mirror(NetworkWriter writer, global::com.ixvoto.mirror.DiscoveryRequest value)
        {
            // The null test must come before any field access; a null value is encoded as a single
            // false flag.
            if (value == null)
            {
                writer.WriteBoolean(false);
                return;
            }

            // Only the true flag is written, because the type has no fields to follow it.
            writer.WriteBoolean(true);
        }

        // Deserialize DiscoveryResponse
        public static  global::com.ixvoto.mirror.DiscoveryResponse _ReadDiscoveryResponse_Mirror(NetworkReader reader)
        {
            // Same presence flag as DiscoveryRequest; a false flag yields null and nothing more is
            // consumed.
            if (!reader.ReadBoolean())
            {
                return null;
            }
            global::com.ixvoto.mirror.DiscoveryResponse DiscoveryResponseInstance = new global::com.ixvoto.mirror.DiscoveryResponse
            {
                // Fields are read only after a true flag, in writer order: uri, currentPlayers,
                // hostName.
                uri = reader.ReadUri(),
                currentPlayers = reader.ReadInt32(),
                hostName = reader.ReadString(),
            };
            return DiscoveryResponseInstance;
        }

        // Serialize DiscoveryResponse
        public static  void _WriteDiscoveryResponse_Mirror(NetworkWriter writer, global::com.ixvoto.mirror.DiscoveryResponse value)
        {
            // A null response is encoded as one false flag with no fields, and the reader returns
            // null after that flag.
            if (value == null)
            {
                writer.WriteBoolean(false);
                return;
            }

            // For example, a response with currentPlayers 3 is written as true, then the uri, then
            // 3, then the host name string.
            writer.WriteBoolean(true);
            writer.WriteUri(value.uri);
            writer.WriteInt32(value.currentPlayers);
            writer.WriteString(value.hostName);
        }

        // Deserialize QuestBase/TreasureSearchTrack
        public static  global::com.ixvoto.quest.common.QuestBase.TreasureSearchTrack _ReadTreasureSearchTrack(NetworkReader reader)
        {
            // There is no presence flag here, so the reader always builds an instance, consuming a
            // GameObject reference and then an int.
            return new global::com.ixvoto.quest.common.QuestBase.TreasureSearchTrack
            {
                player = reader.ReadGameObject(),
                roomId = reader.ReadInt32(),
            };
        }

        // Serialize QuestBase/TreasureSearchTrack
        public static  void _WriteTreasureSearchTrack(NetworkWriter writer, global::com.ixvoto.quest.common.QuestBase.TreasureSearchTrack value)
        {
            // Writes the player reference then roomId with no leading flag, which is the layout
            // _ReadTreasureSearchTrack expects.
            writer.WriteGameObject(value.player);
            writer.WriteInt32(value.roomId);
        }

        // Serialize HeroType
        public static  void _WriteHeroType(NetworkWriter writer, global::com.ixvoto.common.types.HeroType value)
        {
            // HeroType travels as its int value through an explicit cast.
            writer.WriteInt32( (int) value );
        }

        // Deserialize HeroType
        public static  global::com.ixvoto.common.types.HeroType _ReadHeroType(NetworkReader reader)
        {
            // Any int read is cast back, including values that match no named HeroType member.
            return (global::com.ixvoto.common.types.HeroType) reader.ReadInt32();
        }

        // Serialize MultiplayerLanHeroTurnOrderController/TurnOrderMoveDirection
        public static  void _WriteTurnOrderMoveDirection(NetworkWriter writer, global::com.ixvoto.menu.multiplayerlanchoosecharacterpage.MultiplayerLanHeroTurnOrderController.TurnOrderMoveDirection value)
        {
            // Encoded as an int, like the other int-based enums here.
            writer.WriteInt32( (int) value );
        }

        // Deserialize MultiplayerLanHeroTurnOrderController/TurnOrderMoveDirection
        public static  global::com.ixvoto.menu.multiplayerlanchoosecharacterpage.MultiplayerLanHeroTurnOrderController.TurnOrderMoveDirection _ReadTurnOrderMoveDirection(NetworkReader reader)
        {
            // Casts the int straight back to the enum, without a range check.
            return (global::com.ixvoto.menu.multiplayerlanchoosecharacterpage.MultiplayerLanHeroTurnOrderController.TurnOrderMoveDirection) reader.ReadInt32();
        }

        // Deserialize HeroTurnEvent
        public static  global::com.ixvoto.gameplay.turnmanagement.turnevents.HeroTurnEvent _ReadHeroTurnEvent(NetworkReader reader)
        {
            // Same presence-flag pattern as the discovery types: false returns null.
            if (!reader.ReadBoolean())
            {
                return null;
            }
            // The type has no serialized fields, so a true flag yields a fresh default instance.
            global::com.ixvoto.gameplay.turnmanagement.turnevents.HeroTurnEvent HeroTurnEventInstance = new global::com.ixvoto.gameplay.turnmanagement.turnevents.HeroTurnEvent
            {
            };
            return HeroTurnEventInstance;
        }

        // Serialize HeroTurnEvent
        public static  void _WriteHeroTurnEvent(NetworkWriter writer, global::com.ixvoto.gameplay.turnmanagement.turnevents.HeroTurnEvent value)
        {
            // Null is checked before anything else and becomes a single false flag.
            if (value == null)
            {
                writer.WriteBoolean(false);
                return;
            }

            // Only the true flag follows a non-null value.
            writer.WriteBoolean(true);
        }

        // Deserialize TurnManager/GameTurn
        public static  global::com.ixvoto.gameplay.turnmanagement.TurnManager.GameTurn _ReadGameTurn(NetworkReader reader)
        {
            // Read order: IsPlayerTurn, the HQNetworkPlayer reference, the hero via _ReadHeroType,
            // then the GameObject reference.
            return new global::com.ixvoto.gameplay.turnmanagement.TurnManager.GameTurn
            {
                // This leading boolean is a field value, not a presence flag; an instance is
                // always constructed.
                IsPlayerTurn = reader.ReadBoolean(),
                Player = reader.ReadNetworkBehaviour<global::com.ixvoto.mirror.HQNetworkPlayer>(),
                Hero = _ReadHeroType(reader),
                HeroGameObject = reader.ReadGameObject(),
            };
        }

        // Serialize TurnManager/GameTurn
        public static  void _WriteGameTurn(NetworkWriter writer, global::com.ixvoto.gameplay.turnmanagement.TurnManager.GameTurn value)
        {
            // For example, a turn with IsPlayerTurn true writes true first, then the Player
            // reference, the hero's int value, and the hero object reference.
            writer.WriteBoolean(value.IsPlayerTurn);
            writer.WriteNetworkBehaviour(value.Player);
            // Uses _WriteHeroType, so the hero is encoded exactly as a standalone HeroType would
            // be.
            _WriteHeroType(writer, value.Hero);
            writer.WriteGameObject(value.HeroGameObject);
        }

        // Serialize CombatDie/Faces[]
        public static  void _WriteFaces_1(NetworkWriter writer, global::com.ixvoto.gameplay.CombatDie.Faces[] value)
        {
            // WriteArray<Faces> encodes each element through the Writer<Faces>.write slot, which
            // InitReadWriters fills with _WriteFaces.
            writer.WriteArray<global::com.ixvoto.gameplay.CombatDie.Faces>(value);
        }

        // Serialize CombatDie/Faces
        public static  void _WriteFaces(NetworkWriter writer, global::com.ixvoto.gameplay.CombatDie.Faces value)
        {
            // Each face is written as its int value.
            writer.WriteInt32( (int) value );
        }

        // Deserialize CombatDie/Faces[]
        public static  global::com.ixvoto.gameplay.CombatDie.Faces[] _ReadFaces_1(NetworkReader reader)
        {
            // ReadArray<Faces> decodes each element through Reader<Faces>.read, which
            // InitReadWriters sets to _ReadFaces.
            return reader.ReadArray<global::com.ixvoto.gameplay.CombatDie.Faces>();
        }

        // Deserialize CombatDie/Faces
        public static  global::com.ixvoto.gameplay.CombatDie.Faces _ReadFaces(NetworkReader reader)
        {
            // Any int is cast back to Faces without a range check.
            return (global::com.ixvoto.gameplay.CombatDie.Faces) reader.ReadInt32();
        }

        // Serialize SpellFamily
        public static  void _WriteSpellFamily(NetworkWriter writer, global::com.ixvoto.gameplay.spells.SpellFamily value)
        {
            // SpellFamily travels as an int.
            writer.WriteInt32( (int) value );
        }

        // Deserialize SpellFamily
        public static  global::com.ixvoto.gameplay.spells.SpellFamily _ReadSpellFamily(NetworkReader reader)
        {
            // Reverses _WriteSpellFamily with a cast from ReadInt32.
            return (global::com.ixvoto.gameplay.spells.SpellFamily) reader.ReadInt32();
        }

        // Deserialize SpellInventory/SpellState
        public static  global::com.ixvoto.gameplay.spells.SpellInventory.SpellState _ReadSpellState(NetworkReader reader)
        {
            // The single boolean is the whole encoding of a SpellState.
            return new global::com.ixvoto.gameplay.spells.SpellInventory.SpellState
            {
                IsAvailableToCast = reader.ReadBoolean(),
            };
        }

        // Serialize SpellInventory/SpellState
        public static  void _WriteSpellState(NetworkWriter writer, global::com.ixvoto.gameplay.spells.SpellInventory.SpellState value) {
            // Writes the one flag the reader expects.
            writer.WriteBoolean(value.IsAvailableToCast);
        }

        // Serialize Vector3Int[]
        public static  void _WriteVector3Int_1(NetworkWriter writer, Vector3Int[] value)
        {
            // Each element is encoded through Writer<Vector3Int>.write, which InitReadWriters sets
            // to WriteVector3Int.
            writer.WriteArray<Vector3Int>(value);
        }

        // Deserialize Vector3Int[]
        public static  Vector3Int[] _ReadVector3Int_2(NetworkReader reader)
        {
            // Despite the differing suffix, this method pairs with _WriteVector3Int_1; they are
            // linked only by being registered in the Reader<Vector3Int[]> and Writer<Vector3Int[]>
            // slots.
            return reader.ReadArray<Vector3Int>();
        }

        // Serialize int[]
        public static  void _WriteInt32_3(NetworkWriter writer, int[] value)
        {
            // Each element goes through Writer<int>.write, which InitReadWriters maps to
            // WriteInt32.
            writer.WriteArray<int>(value);
        }

        // Deserialize int[]
        public static  int[] _ReadInt32_3(NetworkReader reader)
        {
            // Elements come back through Reader<int>.read, which InitReadWriters maps to
            // ReadInt32.
            return reader.ReadArray<int>();
        }

        // Deserialize EquipLocation
        public static  global::com.ixvoto.gameplay.inventory.EquipLocation _ReadEquipLocation(NetworkReader reader)
        {
            // Casts the int back to EquipLocation without checking that it is a defined value.
            return (global::com.ixvoto.gameplay.inventory.EquipLocation) reader.ReadInt32();
        }

        // Serialize EquipLocation
        public static  void _WriteEquipLocation(NetworkWriter writer, global::com.ixvoto.gameplay.inventory.EquipLocation value)
        {
            // EquipLocation travels as an int, matching _ReadEquipLocation.
            writer.WriteInt32( (int) value );
        }

        /// <summary>
        /// Unity runs this static method once before the first scene loads, so every slot is filled
        /// before objects in that scene start up and can send or receive.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void InitReadWriters()
        {
            // Primitive and Unity value types map directly to the writer's built-in methods;
            // generic code such as WriteArray<int> and WriteArray<Vector3Int> reaches these slots.
            Writer<byte>.write = (writer, value) => writer.WriteByte(value);
            Writer<sbyte>.write = (writer, value) => writer.WriteSByte(value);
            Writer<char>.write = (writer, value) => writer.WriteChar(value);
            Writer<bool>.write = (writer, value) => writer.WriteBoolean(value);
            Writer<ushort>.write = (writer, value) => writer.WriteUInt16(value);
            Writer<short>.write = (writer, value) => writer.WriteInt16(value);
            Writer<uint>.write = (writer, value) => writer.WriteUInt32(value);
            Writer<int>.write = (writer, value) => writer.WriteInt32(value);
            Writer<ulong>.write = (writer, value) => writer.WriteUInt64(value);
            Writer<long>.write = (writer, value) => writer.WriteInt64(value);
            Writer<float>.write = (writer, value) => writer.WriteSingle(value);
            Writer<double>.write = (writer, value) => writer.WriteDouble(value);
            Writer<decimal>.write = (writer, value) => writer.WriteDecimal(value);
            Writer<string>.write = (writer, value) => writer.WriteString(value);
            // byte[] and ArraySegment<byte> both use size-prefixed writes, like the payload fields
            // of the messages above.
            Writer<byte[]>.write = (writer, value) => writer.WriteBytesAndSize(value);
            Writer<ArraySegment<byte>>.write = (writer, value) => writer.WriteBytesAndSizeSegment(value);
            Writer<Vector2>.write = (writer, value) => writer.WriteVector2(value);
            Writer<Vector3>.write = (writer, value) => writer.WriteVector3(value);
            Writer<Vector4>.write = (writer, value) => writer.WriteVector4(value);
            Writer<Vector2Int>.write = (writer, value) => writer.WriteVector2Int(value);
            Writer<Vector3Int>.write = (writer, value) => writer.WriteVector3Int(value);
            Writer<Color>.write = (writer, value) => writer.WriteColor(value);
            Writer<Color32>.write = (writer, value) => writer.WriteColor32(value);
            Writer<Quaternion>.write = (writer, value) => writer.WriteQuaternion(value);
            Writer<Rect>.write = (writer, value) => writer.WriteRect(value);
            Writer<Plane>.write = (writer, value) => writer.WritePlane(value);
            Writer<Ray>.write = (writer, value) => writer.WriteRay(value);
            Writer<Matrix4x4>.write = (writer, value) => writer.WriteMatrix4x4(value);
            Writer<Guid>.write = (writer, value) => writer.WriteGuid(value);
            Writer<NetworkIdentity>.write = (writer, value) => writer.WriteNetworkIdentity(value);
            Writer<NetworkBehaviour>.write = (writer, value) => writer.WriteNetworkBehaviour(value);
            Writer<Transform>.write = (writer, value) => writer.WriteTransform(value);
            Writer<GameObject>.write = (writer, value) => writer.WriteGameObject(value);
            Writer<Uri>.write = (writer, value) => writer.WriteUri(value);
            // Each message and game type points at its write method above. The read method in the
            // matching Reader slot below must decode the same layout, or a value written by one
            // peer is misread by another.
            Writer<global::Mirror.ReadyMessage>.write = _WriteReadyMessage_Mirror;
            Writer<global::Mirror.NotReadyMessage>.write = _WriteNotReadyMessage_Mirror;
            Writer<global::Mirror.AddPlayerMessage>.write = _WriteAddPlayerMessage_Mirror;
            Writer<global::Mirror.SceneMessage>.write = _WriteSceneMessage_Mirror;
            Writer<global::Mirror.SceneOperation>.write = _WriteSceneOperation_Mirror;
            Writer<global::Mirror.CommandMessage>.write = _WriteCommandMessage_Mirror;
            Writer<global::Mirror.RpcMessage>.write = _WriteRpcMessage_Mirror;
            Writer<global::Mirror.SpawnMessage>.write = _WriteSpawnMessage_Mirror;
            Writer<global::Mirror.ObjectSpawnStartedMessage>.write = _WriteObjectSpawnStartedMessage_Mirror;
            Writer<global::Mirror.ObjectSpawnFinishedMessage>.write = _WriteObjectSpawnFinishedMessage_Mirror;
            Writer<global::Mirror.ObjectDestroyMessage>.write = _WriteObjectDestroyMessage_Mirror;
            Writer<global::Mirror.ObjectHideMessage>.write = _WriteObjectHideMessage_Mirror;
            Writer<global::Mirror.UpdateVarsMessage>.write = _WriteUpdateVarsMessage_Mirror;
            Writer<global::Mirror.NetworkPingMessage>.write = _WriteNetworkPingMessage_Mirror;
            Writer<global::Mirror.NetworkPongMessage>.write = _WriteNetworkPongMessage_Mirror;
            // The discovery types use the presence-flag methods, so a null sent through these
            // slots arrives as null.
            Writer<global::com.ixvoto.mirror.DiscoveryRequest>.write = _WriteDiscoveryRequest_Mirror;
            Writer<global::com.ixvoto.mirror.DiscoveryResponse>.write = _WriteDiscoveryResponse_Mirror;
            Writer<global::com.ixvoto.quest.common.QuestBase.TreasureSearchTrack>.write = _WriteTreasureSearchTrack;
            Writer<global::com.ixvoto.common.types.HeroType>.write = _WriteHeroType;
            Writer<global::com.ixvoto.menu.multiplayerlanchoosecharacterpage.MultiplayerLanHeroTurnOrderController.TurnOrderMoveDirection>.write = _WriteTurnOrderMoveDirection;
            Writer<global::com.ixvoto.gameplay.turnmanagement.turnevents.HeroTurnEvent>.write = _WriteHeroTurnEvent;
            Writer<global::com.ixvoto.gameplay.turnmanagement.TurnManager.GameTurn>.write = _WriteGameTurn;
            // HQNetworkPlayer, HeroActor and Door have no dedicated method; each is written as a
            // NetworkBehaviour reference and read back with ReadNetworkBehaviour typed to the same
            // class.
            Writer<global::com.ixvoto.mirror.HQNetworkPlayer>.write = (writer, value) => writer.WriteNetworkBehaviour(value);
            // The array slot depends on the element slot registered on the next line. Order within
            // this method has no effect, because each statement only stores a delegate.
            Writer<global::com.ixvoto.gameplay.CombatDie.Faces[]>.write = _WriteFaces_1;
            Writer<global::com.ixvoto.gameplay.CombatDie.Faces>.write = _WriteFaces;
            Writer<global::com.ixvoto.gameplay.spells.SpellFamily>.write = _WriteSpellFamily;
            Writer<global::com.ixvoto.gameplay.characters.HeroActor>.write = (writer, value) => writer.WriteNetworkBehaviour(value);
            Writer<global::com.ixvoto.gameplay.spells.SpellInventory.SpellState>.write = _WriteSpellState;
            Writer<Vector3Int[]>.write = _WriteVector3Int_1;
            Writer<global::com.ixvoto.gameplay.doors.Door>.write = (writer, value) => writer.WriteNetworkBehaviour(value);
            Writer<int[]>.write = _WriteInt32_3;
            Writer<global::com.ixvoto.gameplay.inventory.EquipLocation>.write = _WriteEquipLocation;

            // Reader slots for the same types, listed in a different order; what matters is that
            // each type's read delegate decodes exactly what its write delegate encodes.
            Reader<byte>.read = reader => reader.ReadByte();
            Reader<sbyte>.read = reader => reader.ReadSByte();
            Reader<char>.read = reader => reader.ReadChar();
            Reader<bool>.read = reader => reader.ReadBoolean();
            Reader<short>.read = reader => reader.ReadInt16();
            Reader<ushort>.read = reader => reader.ReadUInt16();
            Reader<int>.read = reader => reader.ReadInt32();
            Reader<uint>.read = reader => reader.ReadUInt32();
            Reader<long>.read = reader => reader.ReadInt64();
            Reader<ulong>.read = reader => reader.ReadUInt64();
            Reader<float>.read = reader => reader.ReadSingle();
            Reader<double>.read = reader => reader.ReadDouble();
            Reader<decimal>.read = reader => reader.ReadDecimal();
            Reader<string>.read = reader => reader.ReadString();
            Reader<byte[]>.read = reader => reader.ReadBytesAndSize();
            Reader<ArraySegment<byte>>.read = reader => reader.ReadBytesAndSizeSegment();
            Reader<Vector2>.read = reader => reader.ReadVector2();
            Reader<Vector3>.read = reader => reader.ReadVector3();
            Reader<Vector4>.read = reader => reader.ReadVector4();
            Reader<Vector2Int>.read = reader => reader.ReadVector2Int();
            Reader<Vector3Int>.read = reader => reader.ReadVector3Int();
            Reader<Color>.read = reader => reader.ReadColor();
            Reader<Color32>.read = reader => reader.ReadColor32();
            Reader<Quaternion>.read = reader => reader.ReadQuaternion();
            Reader<Rect>.read = reader => reader.ReadRect();
            Reader<Plane>.read = reader => reader.ReadPlane();
            Reader<Ray>.read = reader => reader.ReadRay();
            Reader<Matrix4x4>.read = reader => reader.ReadMatrix4x4();
            Reader<Guid>.read = reader => reader.ReadGuid();
            Reader<Transform>.read = reader => reader.ReadTransform();
            Reader<GameObject>.read = reader => reader.ReadGameObject();
            Reader<NetworkIdentity>.read = reader => reader.ReadNetworkIdentity();
            Reader<NetworkBehaviour>.read = reader => reader.ReadNetworkBehaviour();
            Reader<NetworkBehaviour.NetworkBehaviourSyncVar>.read = reader => reader.ReadNetworkBehaviourSyncVar();
            Reader<Uri>.read = reader => reader.ReadUri();
            // The empty-message readers consume no bytes, matching writers that emit none.
            Reader<global::Mirror.ReadyMessage>.read = _ReadReadyMessage_Mirror;
            Reader<global::Mirror.NotReadyMessage>.read = _ReadNotReadyMessage_Mirror;
            Reader<global::Mirror.AddPlayerMessage>.read = _ReadAddPlayerMessage_Mirror;
            Reader<global::Mirror.SceneMessage>.read = _ReadSceneMessage_Mirror;
            Reader<global::Mirror.SceneOperation>.read = _ReadSceneOperation_Mirror;
            Reader<global::Mirror.CommandMessage>.read = _ReadCommandMessage_Mirror;
            Reader<global::Mirror.RpcMessage>.read = _ReadRpcMessage_Mirror;
            Reader<global::Mirror.SpawnMessage>.read = _ReadSpawnMessage_Mirror;
            Reader<global::Mirror.ObjectSpawnStartedMessage>.read = _ReadObjectSpawnStartedMessage_Mirror;
            Reader<global::Mirror.ObjectSpawnFinishedMessage>.read = _ReadObjectSpawnFinishedMessage_Mirror;
            Reader<global::Mirror.ObjectDestroyMessage>.read = _ReadObjectDestroyMessage_Mirror;
            Reader<global::Mirror.ObjectHideMessage>.read = _ReadObjectHideMessage_Mirror;
            Reader<global::Mirror.UpdateVarsMessage>.read = _ReadUpdateVarsMessage_Mirror;
            Reader<global::Mirror.NetworkPingMessage>.read = _ReadNetworkPingMessage_Mirror;
            Reader<global::Mirror.NetworkPongMessage>.read = _ReadNetworkPongMessage_Mirror;
            // The discovery readers check the presence flag, so they can return null.
            Reader<global::com.ixvoto.mirror.DiscoveryRequest>.read = _ReadDiscoveryRequest_Mirror;
            Reader<global::com.ixvoto.mirror.DiscoveryResponse>.read = _ReadDiscoveryResponse_Mirror;
            Reader<global::com.ixvoto.quest.common.QuestBase.TreasureSearchTrack>.read = _ReadTreasureSearchTrack;
            Reader<global::com.ixvoto.common.types.HeroType>.read = _ReadHeroType;
            Reader<global::com.ixvoto.menu.multiplayerlanchoosecharacterpage.MultiplayerLanHeroTurnOrderController.TurnOrderMoveDirection>.read = _ReadTurnOrderMoveDirection;
            Reader<global::com.ixvoto.gameplay.turnmanagement.turnevents.HeroTurnEvent>.read = _ReadHeroTurnEvent;
            Reader<global::com.ixvoto.gameplay.turnmanagement.TurnManager.GameTurn>.read = _ReadGameTurn;
            // Typed counterpart of the WriteNetworkBehaviour lambda registered for HQNetworkPlayer
            // in the writer block.
            Reader<global::com.ixvoto.mirror.HQNetworkPlayer>.read = reader => reader.ReadNetworkBehaviour<global::com.ixvoto.mirror.HQNetworkPlayer>();
            // The array reader relies on the element reader registered on the next line.
            Reader<global::com.ixvoto.gameplay.CombatDie.Faces[]>.read = _ReadFaces_1;
            Reader<global::com.ixvoto.gameplay.CombatDie.Faces>.read = _ReadFaces;
            Reader<global::com.ixvoto.gameplay.spells.SpellFamily>.read = _ReadSpellFamily;
            Reader<global::com.ixvoto.gameplay.characters.HeroActor>.read = reader => reader.ReadNetworkBehaviour<global::com.ixvoto.gameplay.characters.HeroActor>();
            Reader<global::com.ixvoto.gameplay.spells.SpellInventory.SpellState>.read = _ReadSpellState;
            // Pairs with the Writer<Vector3Int[]> slot despite the differing method suffixes.
            Reader<Vector3Int[]>.read = _ReadVector3Int_2;
            Reader<global::com.ixvoto.gameplay.doors.Door>.read = reader => reader.ReadNetworkBehaviour<global::com.ixvoto.gameplay.doors.Door>();
            Reader<int[]>.read = _ReadInt32_3;
            // The last registration; EquipLocation is read as an int and cast, mirroring its
            // writer slot.
            Reader<global::com.ixvoto.gameplay.inventory.EquipLocation>.read = _ReadEquipLocation;
        }
    }
}
