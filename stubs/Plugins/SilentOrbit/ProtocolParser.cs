// Stands in for SilentOrbit ProtocolBuffers' ProtocolParser: the protobuf varint and length-delimited codec the generated messages call.
using System;
using System.IO;
using System.Text;

namespace SilentOrbit.ProtocolBuffers
{
    public static class ProtocolParser
    {
        /// <summary>
        /// Pool of scratch streams the generated Serialize methods borrow for nested messages.
        /// </summary>
        public static MemoryStreamStack Stack = new ThreadSafeStack();

        /// <summary>
        /// Builds the key from its first byte (already read by the caller) and the rest of the varint.
        /// </summary>
        public static Key ReadKey(byte firstByte, Stream stream)
        {
            uint n = firstByte;
            if (firstByte >= 0x80)
                n = (uint)(((ulong)firstByte & 0x7F) | (ReadUInt64(stream) << 7));
            return new Key(n >> 3, (Wire)(n & 7));
        }

        /// <summary>
        /// Reads past the value of an unknown field.
        /// </summary>
        public static void SkipKey(Stream stream, Key key)
        {
            switch (key.WireType)
            {
                case Wire.Varint:
                    ReadUInt64(stream);
                    return;
                case Wire.Fixed64:
                    ReadExactly(stream, 8);
                    return;
                case Wire.LengthDelimited:
                    ReadExactly(stream, (int)ReadUInt32(stream));
                    return;
                case Wire.Fixed32:
                    ReadExactly(stream, 4);
                    return;
            }
            throw new ProtocolBufferException("Unknown wire type: " + key.WireType);
        }

        /// <summary>
        /// Reads a varint of up to ten bytes and keeps its low 32 bits (a negative int32 is sent as ten bytes).
        /// </summary>
        public static uint ReadUInt32(Stream stream)
        {
            return (uint)ReadUInt64(stream);
        }

        public static ulong ReadUInt64(Stream stream)
        {
            ulong value = 0;
            for (int shift = 0; shift < 70; shift += 7)
            {
                int b = stream.ReadByte();
                if (b < 0)
                    throw new EndOfStreamException();
                value |= (ulong)(b & 0x7F) << shift;
                if ((b & 0x80) == 0)
                    return value;
            }
            throw new ProtocolBufferException("Varint longer than ten bytes");
        }

        public static bool ReadBool(Stream stream)
        {
            return ReadUInt64(stream) != 0;
        }

        static byte[] ReadBytes(Stream stream)
        {
            return ReadExactly(stream, (int)ReadUInt32(stream));
        }

        public static string ReadString(Stream stream)
        {
            return Encoding.UTF8.GetString(ReadBytes(stream));
        }

        public static void WriteUInt32(Stream stream, uint value)
        {
            WriteUInt64(stream, value);
        }

        public static void WriteUInt64(Stream stream, ulong value)
        {
            while (value >= 0x80)
            {
                stream.WriteByte((byte)(value | 0x80));
                value >>= 7;
            }
            stream.WriteByte((byte)value);
        }

        public static void WriteBool(Stream stream, bool value)
        {
            stream.WriteByte(value ? (byte)1 : (byte)0);
        }

        /// <summary>
        /// Writes the length prefix and then the bytes.
        /// </summary>
        public static void WriteBytes(Stream stream, byte[] value)
        {
            WriteUInt32(stream, (uint)value.Length);
            stream.Write(value, 0, value.Length);
        }

        static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int r = stream.Read(buffer, read, count - read);
                if (r <= 0)
                    throw new EndOfStreamException();
                read += r;
            }
            return buffer;
        }
    }
}
