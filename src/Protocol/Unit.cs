/*
 * Protocol buffer message for a unit with five integer fields, encoded with one-byte varint keys 8
 * through 40 for fields 1 to 5. Deserialize reads to the end of the stream,
 * DeserializeLengthDelimited first reads a varint byte count, and DeserializeLength takes the
 * count as an argument. Each overload without an instance builds a new Unit and delegates.
 * Serialize always writes all five fields in order.
 */
using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;
using System.Collections.Generic;
namespace Protocol
{
    [Serializable]
    public class Unit
    {
        /// <summary>
        /// 유닛 유니크 시리얼
        /// </summary>
        public ulong UnitSeq { get; set; }

        public int TableNo { get; set; }

        public int Level { get; set; }

        public int UnitLinkStat { get; set; }

        public int SummonType { get; set; }


        public Unit()
        {
        }
        /// <summary>
        /// Reads to the end of the stream, so it fits a buffer holding exactly one Unit.
        /// </summary>
        public static Unit Deserialize(Stream stream)
        { Unit instance = new Unit(); Deserialize(stream, instance); return instance; }

        public static Unit DeserializeLengthDelimited(Stream stream)
        { Unit instance = new Unit(); DeserializeLengthDelimited(stream, instance); return instance; }

        public static Unit DeserializeLength(Stream stream, int length)
        { Unit instance = new Unit(); DeserializeLength(stream, length, instance); return instance; }

        public static Unit Deserialize(byte[] buffer)
        { Unit instance = new Unit(); using(MemoryStream ms = new MemoryStream(buffer)) Deserialize(ms, instance); return instance;
        }

        /// <summary>
        /// Decodes into the given instance; fields not present in the buffer keep their earlier
        /// values.
        /// </summary>
        public static Unit Deserialize(byte[] buffer, Unit instance)
        { using(MemoryStream ms = new MemoryStream(buffer)) Deserialize(ms, instance); return instance;
        }

        public static Unit Deserialize(Stream stream, Unit instance)
        {
            while (true)
            {
                // A single byte is read first and compared with the known keys; only when no case
                // matches is it treated as the start of a possibly longer key.
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;
                switch (keyByte)
                {
        // A repeated key simply overwrites, so the last occurrence of a field wins.
        case 8: instance.UnitSeq = ProtocolParser.ReadUInt64(stream); continue; 
        // The (int) cast keeps the low 32 bits of the varint, so values written from negative ints
        // through (ulong) come back unchanged; for example, -5 written as ten bytes reads back as
        // -5.
        case 16: instance.TableNo = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 24: instance.Level = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 32: instance.UnitLinkStat = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 40: instance.SummonType = (int)ProtocolParser.ReadUInt64(stream); continue; 
                }
                //extensible Unit
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                // A decoded field number of 0 signals corrupt or misaligned input and stops the
                // read with an exception.
                if (field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                // Unknown fields are passed over by wire type, so senders with extra fields remain
                // readable.
                ProtocolParser.SkipKey(stream, key);
                continue;
            }
            return instance;
        }

        public static Unit DeserializeLengthDelimited(Stream stream, Unit instance)
        {
            // The uint prefix is widened to long and offset by Position, giving the absolute end
            // of this message.
            long limit = ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while (true)
            {
                // Exact arrival at the end offset finishes the message; going past it means a
                // field overran the declared size.
                if (stream.Position >= limit)
                    if (stream.Position == limit)
                        break;
                    else
                        throw new ProtocolBufferException("Read past max limit");


                int keyByte = stream.ReadByte();
                // End of stream inside the declared size throws instead of returning a partial
                // Unit.
                if (keyByte == -1)
                    throw new EndOfStreamException();
                switch (keyByte)
                {
        case 8: instance.UnitSeq = ProtocolParser.ReadUInt64(stream); continue; 
        case 16: instance.TableNo = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 24: instance.Level = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 32: instance.UnitLinkStat = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 40: instance.SummonType = (int)ProtocolParser.ReadUInt64(stream); continue; 
                }
                //extensible Unit
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, key);
                continue;
            }
            return instance;
        }

        public static Unit DeserializeLength(Stream stream, int length, Unit instance)
        {
            // The end offset is the caller's length added to the current Position, so the stream
            // must support Position.
            long limit = stream.Position + length;
            while (true)
            {
                if (stream.Position >= limit)
                    if (stream.Position == limit)
                        break;
                    else
                        throw new ProtocolBufferException("Read past max limit");


                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new EndOfStreamException();
                switch (keyByte)
                {
        case 8: instance.UnitSeq = ProtocolParser.ReadUInt64(stream); continue; 
        case 16: instance.TableNo = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 24: instance.Level = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 32: instance.UnitLinkStat = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 40: instance.SummonType = (int)ProtocolParser.ReadUInt64(stream); continue; 
                }
                //extensible Unit
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, key);
                continue;
            }
            return instance;
        }
        public static void Serialize(Stream stream, Unit instance)
        {
            MemoryStream ms_Unit = ProtocolParser.Stack.Pop();

            stream.WriteByte(8);
            // UnitSeq is written as an unsigned varint directly; the int fields are cast to ulong
            // first.
            ProtocolParser.WriteUInt64(stream, instance.UnitSeq);
            stream.WriteByte(16);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.TableNo);
            stream.WriteByte(24);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.Level);
            stream.WriteByte(32);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.UnitLinkStat);
            stream.WriteByte(40);
            // Zero fields are still written, so every Unit body carries five keys and at least ten
            // bytes.
            ProtocolParser.WriteUInt64(stream, (ulong)instance.SummonType);

            ProtocolParser.Stack.Push(ms_Unit);
        }

        public static byte[] SerializeToBytes(Unit instance)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// A Unit with UnitSeq 1 and all other fields 0 serializes to 08 01 10 00 18 00 20 00 28
        /// 00, which is ten bytes, so the prefix written before it is 0A.
        /// </summary>
        public static void SerializeLengthDelimited(Stream stream, Unit instance)
        {
            byte[] data = SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
    }
}
