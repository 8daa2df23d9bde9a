// Stand-in for Mirror's NetworkReader: reads back what NetworkWriter wrote, and Reader<T>,
// the per-type read slot GeneratedNetworkCode fills. Network objects are looked up among the spawned.
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Mirror
{
    /// <summary>Holds the read function for T (filled by GeneratedNetworkCode).</summary>
    public static class Reader<T>
    {
        /// <summary>
        /// A slot left unfilled makes Read&lt;T&gt; throw NullReferenceException in this stub;
        /// Mirror's Read&lt;T&gt; logs an error and returns default instead.
        /// </summary>
        public static Func<NetworkReader, T> read;
    }

    public class NetworkReader
    {
        private readonly BinaryReader reader;

        public NetworkReader(byte[] bytes)
        {
            reader = new BinaryReader(new MemoryStream(bytes, false));
        }

        /// <summary>Reads a value with the registered Reader&lt;T&gt;.</summary>
        public T Read<T>() => Reader<T>.read(this);

        public byte ReadByte() => reader.ReadByte();
        public sbyte ReadSByte() => reader.ReadSByte();
        public char ReadChar() => (char)reader.ReadUInt16();
        public bool ReadBoolean() => reader.ReadBoolean();
        public ushort ReadUInt16() => reader.ReadUInt16();
        public short ReadInt16() => reader.ReadInt16();
        public uint ReadUInt32() => reader.ReadUInt32();
        public int ReadInt32() => reader.ReadInt32();
        public ulong ReadUInt64() => reader.ReadUInt64();
        public long ReadInt64() => reader.ReadInt64();
        public float ReadSingle() => reader.ReadSingle();
        public double ReadDouble() => reader.ReadDouble();
        public decimal ReadDecimal() => reader.ReadDecimal();

        public string ReadString()
        {
            ushort size = ReadUInt16();
            if (size == 0)
            {
                return null;
            }
            return Encoding.UTF8.GetString(ReadExactly(size - 1));
        }

        public byte[] ReadBytesAndSize()
        {
            uint count = ReadUInt32();
            return count == 0 ? null : ReadExactly((int)(count - 1));
        }

        public ArraySegment<byte> ReadBytesAndSizeSegment()
        {
            uint count = ReadUInt32();
            return count == 0 ? default : new ArraySegment<byte>(ReadExactly((int)(count - 1)));
        }

        public Vector2 ReadVector2() => new Vector2(ReadSingle(), ReadSingle());
        public Vector3 ReadVector3() => new Vector3(ReadSingle(), ReadSingle(), ReadSingle());
        public Vector4 ReadVector4() => new Vector4(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
        public Vector2Int ReadVector2Int() => new Vector2Int(ReadInt32(), ReadInt32());
        public Vector3Int ReadVector3Int() => new Vector3Int(ReadInt32(), ReadInt32(), ReadInt32());
        public Color ReadColor() => new Color(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
        public Color32 ReadColor32() => new Color32(ReadByte(), ReadByte(), ReadByte(), ReadByte());
        public Quaternion ReadQuaternion() => new Quaternion(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
        public Rect ReadRect() => new Rect(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
        public Plane ReadPlane() => new Plane(ReadVector3(), ReadSingle());
        public Ray ReadRay() => new Ray(ReadVector3(), ReadVector3());

        public Matrix4x4 ReadMatrix4x4()
        {
            return new Matrix4x4
            {
                m00 = ReadSingle(), m01 = ReadSingle(), m02 = ReadSingle(), m03 = ReadSingle(),
                m10 = ReadSingle(), m11 = ReadSingle(), m12 = ReadSingle(), m13 = ReadSingle(),
                m20 = ReadSingle(), m21 = ReadSingle(), m22 = ReadSingle(), m23 = ReadSingle(),
                m30 = ReadSingle(), m31 = ReadSingle(), m32 = ReadSingle(), m33 = ReadSingle(),
            };
        }

        public Guid ReadGuid() => new Guid(ReadExactly(16));

        public Uri ReadUri()
        {
            string uri = ReadString();
            return uri == null ? null : new Uri(uri);
        }

        public NetworkIdentity ReadNetworkIdentity()
        {
            uint netId = ReadUInt32();
            // Only NetworkServer.spawned is searched, whichever side reads; Mirror looks in
            // NetworkClient.spawned when the server is not active, so on a client-only setup this
            // stub gives null.
            return netId != 0 && NetworkServer.spawned.TryGetValue(netId, out NetworkIdentity identity) ? identity : null;
        }

        public NetworkBehaviour ReadNetworkBehaviour()
        {
            uint netId = ReadUInt32();
            if (netId == 0)
            {
                return null;
            }
            byte componentIndex = ReadByte();
            // Same server-only lookup as ReadNetworkIdentity, unlike Mirror, which falls back to
            // NetworkClient.spawned.
            return NetworkServer.spawned.TryGetValue(netId, out NetworkIdentity identity)
                ? identity.NetworkBehaviours[componentIndex] : null;
        }

        public T ReadNetworkBehaviour<T>() where T : NetworkBehaviour => ReadNetworkBehaviour() as T;

        public NetworkBehaviour.NetworkBehaviourSyncVar ReadNetworkBehaviourSyncVar()
        {
            uint netId = ReadUInt32();
            return netId == 0 ? default : new NetworkBehaviour.NetworkBehaviourSyncVar(netId, ReadByte());
        }

        public Transform ReadTransform()
        {
            NetworkIdentity identity = ReadNetworkIdentity();
            return identity != null ? identity.transform : null;
        }

        public GameObject ReadGameObject()
        {
            NetworkIdentity identity = ReadNetworkIdentity();
            return identity != null ? identity.gameObject : null;
        }

        public T[] ReadArray<T>()
        {
            int length = ReadInt32();
            if (length < 0)
            {
                return null;
            }
            T[] result = new T[length];
            for (int i = 0; i < length; i++)
            {
                result[i] = Read<T>();
            }
            return result;
        }

        private byte[] ReadExactly(int count)
        {
            byte[] bytes = reader.ReadBytes(count);
            if (bytes.Length < count)
            {
                throw new EndOfStreamException($"ReadExactly: wanted {count} bytes, {bytes.Length} left");
            }
            return bytes;
        }
    }
}
