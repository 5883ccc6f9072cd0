/*
 * Protocol buffer message for a card with five integer fields, read and written through
 * SilentOrbit's ProtocolParser varint helpers. The three readers differ only in where a message
 * stops: at the end of the stream, at a varint length prefix, or at a caller-given length. Each
 * convenience overload builds a new Card and delegates to the matching reader. Serialize writes
 * every field as a one-byte key plus a varint, and SerializeLengthDelimited prefixes that output
 * with its byte count.
 */
using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;
using System.Collections.Generic;
namespace Protocol
{
    [Serializable]
    public class Card
    {
        /// <summary>
        /// 카드 유니크 시리얼
        /// </summary>
        public ulong CardNo { get; set; }

        public int TableNo { get; set; }

        public int Level { get; set; }

        public int Qty { get; set; }

        public int BaseTableNo { get; set; }


        public Card()
        {
        }
        /// <summary>
        /// Reads until the stream ends, so the message must be the last data in the stream;
        /// anything after it is merged into the same Card.
        /// </summary>
        public static Card Deserialize(Stream stream)
        { Card instance = new Card(); Deserialize(stream, instance); return instance; }

        public static Card DeserializeLengthDelimited(Stream stream)
        { Card instance = new Card(); DeserializeLengthDelimited(stream, instance); return instance; }

        public static Card DeserializeLength(Stream stream, int length)
        { Card instance = new Card(); DeserializeLength(stream, length, instance); return instance; }

        public static Card Deserialize(byte[] buffer)
        { Card instance = new Card(); using(MemoryStream ms = new MemoryStream(buffer)) Deserialize(ms, instance); return instance;
        }

        /// <summary>
        /// Merges into an existing instance: fields absent from the buffer keep their old values,
        /// and a field present more than once ends with its last value.
        /// </summary>
        public static Card Deserialize(byte[] buffer, Card instance)
        { using(MemoryStream ms = new MemoryStream(buffer)) Deserialize(ms, instance); return instance;
        }

        public static Card Deserialize(Stream stream, Card instance)
        {
            while (true)
            {
                // Each key byte is field number times 8 plus wire type 0 (varint), so 8, 16, 24,
                // 32 and 40 are fields 1 to 5, all small enough for a single-byte key.
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;
                switch (keyByte)
                {
        case 8: instance.CardNo = ProtocolParser.ReadUInt64(stream); continue; 
        // The cast keeps the low 32 bits, so a negative int written as (ulong), for example -1 as
        // a ten-byte varint, reads back as -1.
        case 16: instance.TableNo = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 24: instance.Level = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 32: instance.Qty = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 40: instance.BaseTableNo = (int)ProtocolParser.ReadUInt64(stream); continue; 
                }
                //extensible Card
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                // Field number 0 is not valid in protocol buffers; hitting it means the read is
                // out of step with the encoding.
                if (field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                // Unknown fields are skipped according to their wire type, so data with fields
                // this class does not know still loads.
                ProtocolParser.SkipKey(stream, key);
                continue;
            }
            return instance;
        }

        public static Card DeserializeLengthDelimited(Stream stream, Card instance)
        {
            // A varint byte count comes first; adding the position after it gives the absolute
            // offset where this message ends.
            long limit = ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while (true)
            {
                // Stopping exactly on the limit ends the message; passing it means the last value
                // ran past the declared length.
                if (stream.Position >= limit)
                    if (stream.Position == limit)
                        break;
                    else
                        throw new ProtocolBufferException("Read past max limit");


                int keyByte = stream.ReadByte();
                // Within a bounded message, running out of stream before the limit is an error,
                // unlike in the unbounded reader.
                if (keyByte == -1)
                    throw new EndOfStreamException();
                switch (keyByte)
                {
        case 8: instance.CardNo = ProtocolParser.ReadUInt64(stream); continue; 
        case 16: instance.TableNo = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 24: instance.Level = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 32: instance.Qty = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 40: instance.BaseTableNo = (int)ProtocolParser.ReadUInt64(stream); continue; 
                }
                //extensible Card
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, key);
                continue;
            }
            return instance;
        }

        public static Card DeserializeLength(Stream stream, int length, Card instance)
        {
            // The bound starts at the current Position, so length counts bytes from here, and the
            // stream must support Position.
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
        case 8: instance.CardNo = ProtocolParser.ReadUInt64(stream); continue; 
        case 16: instance.TableNo = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 24: instance.Level = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 32: instance.Qty = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 40: instance.BaseTableNo = (int)ProtocolParser.ReadUInt64(stream); continue; 
                }
                //extensible Card
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, key);
                continue;
            }
            return instance;
        }
        public static void Serialize(Stream stream, Card instance)
        {
            MemoryStream ms_Card = ProtocolParser.Stack.Pop();

            stream.WriteByte(8);
            ProtocolParser.WriteUInt64(stream, instance.CardNo);
            stream.WriteByte(16);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.TableNo);
            stream.WriteByte(24);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.Level);
            stream.WriteByte(32);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.Qty);
            stream.WriteByte(40);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.BaseTableNo);

            ProtocolParser.Stack.Push(ms_Card);
        }

        public static byte[] SerializeToBytes(Card instance)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// The message is built in memory first so its length is known. For CardNo 300 and all
        /// other fields 0, the body is 08 AC 02 10 00 18 00 20 00 28 00, which is eleven bytes, so
        /// the prefix byte is 0B.
        /// </summary>
        public static void SerializeLengthDelimited(Stream stream, Card instance)
        {
            byte[] data = SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
    }
}
