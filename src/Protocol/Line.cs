/*
 * Protocol buffer message for a line: one integer index plus a repeated list of tile indexes. Each
 * list entry is written as its own key and varint rather than packed. Readers create TileIdxs when
 * it is null and append every tile entry they meet. They stop at stream end, at a varint length
 * prefix, or at a caller-given length.
 */
using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;
using System.Collections.Generic;
namespace Protocol
{
    [Serializable]
    public class Line
    {
        public int LineIdx { get; set; }

        public List<int> TileIdxs { get; set; }


        public Line()
        {
        }
        /// <summary>
        /// Consumes the rest of the stream; a second message following in the same stream would be
        /// merged in, with its tiles appended.
        /// </summary>
        public static Line Deserialize(Stream stream)
        { Line instance = new Line(); Deserialize(stream, instance); return instance; }

        public static Line DeserializeLengthDelimited(Stream stream)
        { Line instance = new Line(); DeserializeLengthDelimited(stream, instance); return instance; }

        public static Line DeserializeLength(Stream stream, int length)
        { Line instance = new Line(); DeserializeLength(stream, length, instance); return instance; }

        public static Line Deserialize(byte[] buffer)
        { Line instance = new Line(); using(MemoryStream ms = new MemoryStream(buffer)) Deserialize(ms, instance); return instance;
        }

        /// <summary>
        /// An instance that already holds tile entries keeps them; decoded entries are appended
        /// after them, while LineIdx is overwritten.
        /// </summary>
        public static Line Deserialize(byte[] buffer, Line instance)
        { using(MemoryStream ms = new MemoryStream(buffer)) Deserialize(ms, instance); return instance;
        }

        public static Line Deserialize(Stream stream, Line instance)
        {
            //If you need to dispose the list when deserializing it, do it outside this library
            if (instance.TileIdxs == null)
                instance.TileIdxs = new List<int>();


            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;
                switch (keyByte)
                {
        case 8: instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream); continue; 
        // Key 16 is field 2 with the varint wire type; each occurrence adds one element, so list
        // order matches stream order.
        case 16: instance.TileIdxs.Add((int)ProtocolParser.ReadUInt64(stream)); continue; 
                }
                //extensible Line
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                // Field 0 cannot occur in valid protocol buffer data, so the reader stops with an
                // exception.
                if (field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                // Skipping by wire type lets messages with extra fields load.
                ProtocolParser.SkipKey(stream, key);
                continue;
            }
            return instance;
        }

        public static Line DeserializeLengthDelimited(Stream stream, Line instance)
        {
            //If you need to dispose the list when deserializing it, do it outside this library
            if (instance.TileIdxs == null)
                instance.TileIdxs = new List<int>();


            // The length prefix is read first, then turned into an absolute end offset by adding
            // the current Position.
            long limit = ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while (true)
            {
                // Landing exactly on the end offset finishes the message; overshooting means a
                // value crossed the declared boundary.
                if (stream.Position >= limit)
                    if (stream.Position == limit)
                        break;
                    else
                        throw new ProtocolBufferException("Read past max limit");


                // Reaching the end of the stream before the offset throws, because the length
                // promised more bytes.
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new EndOfStreamException();
                switch (keyByte)
                {
        case 8: instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 16: instance.TileIdxs.Add((int)ProtocolParser.ReadUInt64(stream)); continue; 
                }
                //extensible Line
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, key);
                continue;
            }
            return instance;
        }

        public static Line DeserializeLength(Stream stream, int length, Line instance)
        {
            //If you need to dispose the list when deserializing it, do it outside this library
            if (instance.TileIdxs == null)
                instance.TileIdxs = new List<int>();


            // Bounded by a length the caller supplies, counted from the current Position.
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
        case 8: instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream); continue; 
        case 16: instance.TileIdxs.Add((int)ProtocolParser.ReadUInt64(stream)); continue; 
                }
                //extensible Line
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, key);
                continue;
            }
            return instance;
        }
        public static void Serialize(Stream stream, Line instance)
        {
            MemoryStream ms_Line = ProtocolParser.Stack.Pop();

            // LineIdx is always written, even when 0; a null TileIdxs writes no tile entries, and
            // so does an empty list.
            stream.WriteByte(8);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.LineIdx);
            if (instance.TileIdxs != null)
            {
                // For LineIdx 2 and TileIdxs [3, 5] the output is 08 02 10 03 10 05: one key byte
                // and one varint byte per value.
                foreach (int entry in instance.TileIdxs)
                {        stream.WriteByte(16);
                    ProtocolParser.WriteUInt64(stream, (ulong)entry);
                    
                }
            }

            ProtocolParser.Stack.Push(ms_Line);
        }

        public static byte[] SerializeToBytes(Line instance)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Serializes to a byte array first so its length can be written as a varint prefix; the
        /// six-byte example above gets the prefix 06.
        /// </summary>
        public static void SerializeLengthDelimited(Stream stream, Line instance)
        {
            byte[] data = SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
    }
}
