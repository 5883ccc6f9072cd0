/*
 * Reads and writes one response message in the Protocol Buffers wire format: a nested GroupInfo, a
 * sequence number, two user numbers with their nicknames, and a kingdom number. The byte[] and
 * no-instance overloads create or wrap their inputs and then call one of two stream readers.
 * Deserialize(Stream, instance) reads until the stream ends, while DeserializeLength stops at a
 * byte limit taken from a length prefix. Serialize writes fields 2, 5, 11, 12, 13, 14 and 15 in
 * that order, borrowing a scratch MemoryStream from ProtocolParser.Stack to size the nested
 * GroupInfo. SerializeToBytes and SerializeLengthDelimited are built on top of Serialize.
 */
using System;
using System.IO;

namespace MessageProtocol
{
	public partial class Response
    {


        [global::System.Serializable]
        public class KingdomJoinAccept
        {
            public KingdomJoinAccept()
            {
            }

            /// <summary>
            /// Fills a fresh instance from the rest of the stream. No length bound applies, so the
            /// message must be the last thing left in the stream.
            /// </summary>
            public static MessageProtocol.Response.KingdomJoinAccept Deserialize(Stream stream)
            {
                MessageProtocol.Response.KingdomJoinAccept instance = new MessageProtocol.Response.KingdomJoinAccept();
                Deserialize(stream, instance);
                return instance;
            }
            
            /// <summary>
            /// Expects a varint byte count before the message body, in the form
            /// SerializeLengthDelimited writes.
            /// </summary>
            public static MessageProtocol.Response.KingdomJoinAccept DeserializeLengthDelimited(Stream stream)
            {
                MessageProtocol.Response.KingdomJoinAccept instance = new MessageProtocol.Response.KingdomJoinAccept();
                DeserializeLengthDelimited(stream, instance);
                return instance;
            }
            
            /// <summary>
            /// For callers that already know the body size. The stream must report Position,
            /// because the limit is computed from it.
            /// </summary>
            public static MessageProtocol.Response.KingdomJoinAccept DeserializeLength(Stream stream, int length)
            {
                MessageProtocol.Response.KingdomJoinAccept instance = new MessageProtocol.Response.KingdomJoinAccept();
                DeserializeLength(stream, length, instance);
                return instance;
            }
            
            /// <summary>
            /// The MemoryStream spans the whole buffer, so every byte of it is parsed as this one
            /// message before the stream is disposed.
            /// </summary>
            public static MessageProtocol.Response.KingdomJoinAccept Deserialize(byte[] buffer)
            {
                MessageProtocol.Response.KingdomJoinAccept instance = new MessageProtocol.Response.KingdomJoinAccept();
                using (var ms = new MemoryStream(buffer))
                    Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Merges the buffer into an existing instance. Fields absent from the buffer keep
            /// their earlier values, and a ReceiveGroup that is already set is filled in place
            /// rather than replaced.
            /// </summary>
            public static MessageProtocol.Response.KingdomJoinAccept Deserialize(byte[] buffer, MessageProtocol.Response.KingdomJoinAccept instance)
            {
                using (var ms = new MemoryStream(buffer))
                    Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Each key is a varint of (field number &lt;&lt; 3) | wire type. Keys that fit in one
            /// byte are matched directly as the cases below, and everything else goes through
            /// ReadKey. The loop ends only when ReadByte reports end of stream, so any bytes that
            /// follow the message in the stream are read as more fields.
            /// </summary>
            public static MessageProtocol.Response.KingdomJoinAccept Deserialize(Stream stream, MessageProtocol.Response.KingdomJoinAccept instance)
            {
                while (true)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        break;
                    switch (keyByte)
                    {
                        // Keys without a case land here, including the multi-byte keys of field
                        // numbers above 15. ReadKey reads any remaining key bytes, starting from
                        // the one already taken.
                        default:
                            SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                            switch (key.Field)
                            {
                                // Field 0 cannot occur in well-formed data, so seeing it means the
                                // reader has lost its place.
                                case 0:
                                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

                            }
                            // Fields this class does not store are passed over according to their
                            // wire type, and parsing continues with the next key.
                            SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            continue;
                        // 18 = 2 << 3 | 2, which is field 2 as a length-prefixed GroupInfo. If a
                        // GroupInfo is already present, a repeated occurrence is merged into it
                        // rather than replacing it.
                        case 18:
                            if (instance.ReceiveGroup == null)
                                instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
                            continue;

                        // 40 = 5 << 3 | 0, which is field 5 as a varint.
                        case 40:
                            instance.Sequence = (ulong)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        // 88 = 11 << 3 | 0. A later occurrence of the same field overwrites the
                        // earlier value.
                        case 88:
                            instance.KingUserNo = (ulong)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        // 98 = 12 << 3 | 2, a length-prefixed string read by ReadString.
                        case 98:
                            instance.KingUserNick = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                        // 104 = 13 << 3 | 0.
                        case 104:
                            instance.TargetUserNo = (ulong)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        // 114 = 14 << 3 | 2, another length-prefixed string.
                        case 114:
                            instance.TargetUserNick = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                        // 120 = 15 << 3 | 0. Field 15 is the largest field number whose key fits
                        // in a single byte.
                        case 120:
                            instance.KingdomNo = (ulong)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;

                    }

                }
                
                return instance;
            }

            /// <summary>
            /// The length prefix is read as a varint and cast to int before the bounded read.
            /// </summary>
            public static MessageProtocol.Response.KingdomJoinAccept DeserializeLengthDelimited(Stream stream, MessageProtocol.Response.KingdomJoinAccept instance)
            {
                long length = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                return DeserializeLength(stream, (int)length, instance);
            }

            /// <summary>
            /// The limit is an absolute offset: with Position 4 and length 10 it is 14, and parsing
            /// stops once Position reaches it. Unlike the unbounded reader, running out of stream
            /// before the limit throws EndOfStreamException.
            /// </summary>
            public static MessageProtocol.Response.KingdomJoinAccept DeserializeLength(Stream stream, int length, MessageProtocol.Response.KingdomJoinAccept instance)
            {
                long limit = stream.Position + length;
                while (stream.Position < limit)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        throw new System.IO.EndOfStreamException();
                    switch (keyByte)
                    {
                        default:
                            SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                            switch (key.Field)
                            {
                                case 0:
                                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

                            }
                            SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            continue;
                        case 18:
                            if (instance.ReceiveGroup == null)
                                instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
                            continue;

                        case 40:
                            instance.Sequence = (ulong)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 88:
                            instance.KingUserNo = (ulong)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 98:
                            instance.KingUserNick = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                        case 104:
                            instance.TargetUserNo = (ulong)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 114:
                            instance.TargetUserNick = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                        case 120:
                            instance.KingdomNo = (ulong)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;

                    }
                }
                // A field that straddles the limit leaves Position past it. With limit 14, a
                // string ending at offset 16 makes this throw instead of returning a half-read
                // message.
                if (stream.Position != limit)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                return instance;
            }

            
            /// <summary>
            /// A null ReceiveGroup, KingUserNick or TargetUserNick throws ArgumentNullException.
            /// The ulong fields are written whether or not they are zero.
            /// </summary>
            public static void Serialize(Stream stream, MessageProtocol.Response.KingdomJoinAccept instance)
            {
                // The nested GroupInfo is serialized into this borrowed MemoryStream first,
                // because its length prefix has to come before its bytes.
                var msField1 = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
                if (instance.ReceiveGroup == null)
                    throw new ArgumentNullException("ReceiveGroup", "Required by proto specification.");
                // 0x12 is 18, the key for field 2 with wire type 2.
                stream.WriteByte(0x12);
                // Clears whatever an earlier user left in the pooled stream, so the measured
                // length covers only this GroupInfo.
                msField1.SetLength(0);
                GroupInfo.Serialize(msField1, instance.ReceiveGroup);
                uint msField1Len = (uint)msField1.Length;
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField1Len);
                // GetBuffer returns the backing array, which can be longer than the data, so only
                // msField1Len bytes are written.
                stream.Write(msField1.GetBuffer(), 0, (int)msField1Len);
                stream.WriteByte(40);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.Sequence);
                stream.WriteByte(88);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.KingUserNo);
                if (instance.KingUserNick == null)
                    throw new ArgumentNullException("KingUserNick", "Required by proto specification.");
                stream.WriteByte(98);
                // The nickname is written as UTF-8 bytes with a varint length prefix. A
                // three-character name made of multi-byte characters therefore takes more than
                // three bytes.
                byte[] KingUserNickBytes = System.Text.Encoding.UTF8.GetBytes(instance.KingUserNick);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, KingUserNickBytes);
                stream.WriteByte(104);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.TargetUserNo);
                if (instance.TargetUserNick == null)
                    throw new ArgumentNullException("TargetUserNick", "Required by proto specification.");
                stream.WriteByte(114);
                byte[] TargetUserNickBytes = System.Text.Encoding.UTF8.GetBytes(instance.TargetUserNick);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, TargetUserNickBytes);
                stream.WriteByte(120);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.KingdomNo);
                // Returns the scratch stream to the shared stack for the next Serialize call.
                SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField1);
            }
            

            /// <summary>
            /// Serializes into a growable MemoryStream, then copies out exactly the bytes written.
            /// </summary>
            public static byte[] SerializeToBytes(MessageProtocol.Response.KingdomJoinAccept instance)
            {
                using (var ms = new MemoryStream())
                {
                    Serialize(ms, instance);
                    return ms.ToArray();
                }
            }
            
            /// <summary>
            /// The whole message is serialized first so that its byte count can be written as a
            /// varint prefix. For a 300-byte body the prefix is 0xAC 0x02: the low seven bits (44)
            /// with the continuation bit set, then 300 &gt;&gt; 7 = 2.
            /// </summary>
            public static void SerializeLengthDelimited(Stream stream, MessageProtocol.Response.KingdomJoinAccept instance)
            {
                byte[] data = SerializeToBytes(instance);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }
            
            /// <summary>
            /// Stays null until it is assigned or field 2 is read, and Serialize throws while it is
            /// null.
            /// </summary>
            private MessageProtocol.GroupInfo _ReceiveGroup = null;
            
            public MessageProtocol.GroupInfo ReceiveGroup
            {
                get => _ReceiveGroup;
                set => _ReceiveGroup = value;
            }
            private ulong _Sequence = default(ulong);

            public ulong Sequence
            {
                get => _Sequence;
                set => _Sequence = value;
            }
            private ulong _KingUserNo = default(ulong);

            public ulong KingUserNo
            {
                get => _KingUserNo;
                set => _KingUserNo = value;
            }
            /// <summary>
            /// Has no initializer, so it starts null and Serialize rejects the message until it is
            /// assigned.
            /// </summary>
            private string _KingUserNick;

            public string KingUserNick
            {
                get => _KingUserNick;
                set => _KingUserNick = value;
            }
            private ulong _TargetUserNo = default(ulong);

            public ulong TargetUserNo
            {
                get => _TargetUserNo;
                set => _TargetUserNo = value;
            }
            private string _TargetUserNick;

            public string TargetUserNick
            {
                get => _TargetUserNick;
                set => _TargetUserNick = value;
            }
            private ulong _KingdomNo = default(ulong);

            public ulong KingdomNo
            {
                get => _KingdomNo;
                set => _KingdomNo = value;
            }
        }
    }
}
