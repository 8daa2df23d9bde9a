// Stand-in for Mirror's NetworkWriter: a little-endian byte buffer with the writes
// GeneratedNetworkCode calls, and Writer<T>, the per-type write slot it fills.
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Mirror
{
    /// <summary>Holds the write function for T (filled by GeneratedNetworkCode).</summary>
    public static class Writer<T>
    {
        /// <summary>
        /// A slot left unfilled makes Write&lt;T&gt; throw NullReferenceException in this stub;
        /// Mirror's Write&lt;T&gt; logs an error and writes nothing.
        /// </summary>
        public static Action<NetworkWriter, T> write;
    }

    public class NetworkWriter
    {
        private readonly MemoryStream stream = new MemoryStream();
        private readonly BinaryWriter writer;

        public NetworkWriter()
        {
            writer = new BinaryWriter(stream);
        }

        public byte[] ToArray() => stream.ToArray();

        /// <summary>Writes the value with the registered Writer&lt;T&gt;.</summary>
        public void Write<T>(T value) => Writer<T>.write(this, value);

        public void WriteByte(byte value) => writer.Write(value);
        public void WriteSByte(sbyte value) => writer.Write(value);
        public void WriteChar(char value) => writer.Write((ushort)value);
        public void WriteBoolean(bool value) => writer.Write(value);
        public void WriteUInt16(ushort value) => writer.Write(value);
        public void WriteInt16(short value) => writer.Write(value);
        public void WriteUInt32(uint value) => writer.Write(value);
        public void WriteInt32(int value) => writer.Write(value);
        public void WriteUInt64(ulong value) => writer.Write(value);
        public void WriteInt64(long value) => writer.Write(value);
        public void WriteSingle(float value) => writer.Write(value);
        public void WriteDouble(double value) => writer.Write(value);
        public void WriteDecimal(decimal value) => writer.Write(value);

        /// <summary>UTF8 bytes after a ushort of length + 1; 0 means null.</summary>
        public void WriteString(string value)
        {
            if (value == null)
            {
                WriteUInt16(0);
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            // Mirror throws when the encoded string is longer than its maximum string length; this
            // stub has no such check before the ushort cast.
            WriteUInt16((ushort)(bytes.Length + 1));
            writer.Write(bytes);
        }

        /// <summary>The bytes after a uint of count + 1; 0 means null.</summary>
        public void WriteBytesAndSize(byte[] value)
        {
            if (value == null)
            {
                WriteUInt32(0);
                return;
            }
            WriteBytesAndSizeSegment(new ArraySegment<byte>(value));
        }

        public void WriteBytesAndSizeSegment(ArraySegment<byte> value)
        {
            WriteUInt32((uint)value.Count + 1);
            writer.Write(value.AsSpan());
        }

        public void WriteVector2(Vector2 v) { WriteSingle(v.x); WriteSingle(v.y); }
        public void WriteVector3(Vector3 v) { WriteSingle(v.x); WriteSingle(v.y); WriteSingle(v.z); }
        public void WriteVector4(Vector4 v) { WriteSingle(v.x); WriteSingle(v.y); WriteSingle(v.z); WriteSingle(v.w); }
        public void WriteVector2Int(Vector2Int v) { WriteInt32(v.x); WriteInt32(v.y); }
        public void WriteVector3Int(Vector3Int v) { WriteInt32(v.x); WriteInt32(v.y); WriteInt32(v.z); }
        public void WriteColor(Color c) { WriteSingle(c.r); WriteSingle(c.g); WriteSingle(c.b); WriteSingle(c.a); }
        public void WriteColor32(Color32 c) { WriteByte(c.r); WriteByte(c.g); WriteByte(c.b); WriteByte(c.a); }
        public void WriteQuaternion(Quaternion q) { WriteSingle(q.x); WriteSingle(q.y); WriteSingle(q.z); WriteSingle(q.w); }
        public void WriteRect(Rect r) { WriteSingle(r.x); WriteSingle(r.y); WriteSingle(r.width); WriteSingle(r.height); }
        public void WritePlane(Plane p) { WriteVector3(p.normal); WriteSingle(p.distance); }
        public void WriteRay(Ray r) { WriteVector3(r.origin); WriteVector3(r.direction); }

        public void WriteMatrix4x4(Matrix4x4 m)
        {
            WriteSingle(m.m00); WriteSingle(m.m01); WriteSingle(m.m02); WriteSingle(m.m03);
            WriteSingle(m.m10); WriteSingle(m.m11); WriteSingle(m.m12); WriteSingle(m.m13);
            WriteSingle(m.m20); WriteSingle(m.m21); WriteSingle(m.m22); WriteSingle(m.m23);
            WriteSingle(m.m30); WriteSingle(m.m31); WriteSingle(m.m32); WriteSingle(m.m33);
        }

        public void WriteGuid(Guid value) => writer.Write(value.ToByteArray());

        public void WriteUri(Uri value) => WriteString(value?.ToString());

        /// <summary>A spawned object travels as its netId (0 for null or not spawned).</summary>
        public void WriteNetworkIdentity(NetworkIdentity value) => WriteUInt32(value == null ? 0 : value.netId);

        /// <summary>netId, then the component index as a byte when netId is not 0.</summary>
        public void WriteNetworkBehaviour(NetworkBehaviour value)
        {
            if (value == null || value.netId == 0)
            {
                WriteUInt32(0);
                return;
            }
            WriteUInt32(value.netId);
            WriteByte((byte)value.ComponentIndex);
        }

        public void WriteTransform(Transform value) => WriteNetworkIdentity(value == null ? null : value.GetComponent<NetworkIdentity>());

        public void WriteGameObject(GameObject value) => WriteNetworkIdentity(value == null ? null : value.GetComponent<NetworkIdentity>());

        /// <summary>An int length (-1 for null), then each element with Writer&lt;T&gt;.</summary>
        public void WriteArray<T>(T[] array)
        {
            if (array == null)
            {
                WriteInt32(-1);
                return;
            }
            WriteInt32(array.Length);
            foreach (T item in array)
            {
                Write(item);
            }
        }
    }
}
