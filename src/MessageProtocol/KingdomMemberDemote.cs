/*
 * Reads and writes the member-demote response in the Protocol Buffers wire format. It carries a
 * nested GroupInfo, a sequence number, two user numbers with their nicknames, DemotedMemberType in
 * field 15 and KingdomNo in field 16. Reading takes two routes that recognise the same fields.
 * Deserialize(Stream, instance) runs to the end of the stream, while DeserializeLength stops at a
 * byte limit that DeserializeLengthDelimited takes from a varint prefix. The byte[] and
 * no-instance overloads only create or wrap their inputs before calling these. Serialize writes
 * the fields in number order from 2 to 16, borrowing a scratch MemoryStream from
 * ProtocolParser.Stack for the nested GroupInfo and returning it at the end.
 */
using System;
using System.IO;

namespace MessageProtocol
{
	public partial class Response
    {


        [global::System.Serializable]
        public class KingdomMemberDemote
        {
            public KingdomMemberDemote()
            {
            }

            /// <summary>
            /// Parses everything left in the stream into a new instance.
            /// </summary>
            public static MessageProtocol.Response.KingdomMemberDemote Deserialize(Stream stream)
            {
                MessageProtocol.Response.KingdomMemberDemote instance = new MessageProtocol.Response.KingdomMemberDemote();
                Deserialize(stream, instance);
                return instance;
            }
            
            /// <summary>
            /// Reads a varint length, then exactly that many bytes, into a new instance.
            /// </summary>
            public static MessageProtocol.Response.KingdomMemberDemote DeserializeLengthDelimited(Stream stream)
            {
                MessageProtocol.Response.KingdomMemberDemote instance = new MessageProtocol.Response.KingdomMemberDemote();
                DeserializeLengthDelimited(stream, instance);
                return instance;
            }
            
            /// <summary>
            /// Bounded by the given byte count. The stream must support Position.
            /// </summary>
            public static MessageProtocol.Response.KingdomMemberDemote DeserializeLength(Stream stream, int length)
            {
                MessageProtocol.Response.KingdomMemberDemote instance = new MessageProtocol.Response.KingdomMemberDemote();
                DeserializeLength(stream, length, instance);
                return instance;
            }
            
            /// <summary>
            /// Wraps the buffer in a MemoryStream, so the entire array is treated as one message.
            /// </summary>
            public static MessageProtocol.Response.KingdomMemberDemote Deserialize(byte[] buffer)
            {
                MessageProtocol.Response.KingdomMemberDemote instance = new MessageProtocol.Response.KingdomMemberDemote();
                using (var ms = new MemoryStream(buffer))
                    Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Parses into the given instance, so fields not present in the buffer keep their
            /// previous values.
            /// </summary>
            public static MessageProtocol.Response.KingdomMemberDemote Deserialize(byte[] buffer, MessageProtocol.Response.KingdomMemberDemote instance)
            {
                using (var ms = new MemoryStream(buffer))
                    Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Keeps reading keys until ReadByte returns -1. A key is (field &lt;&lt; 3) | wire
            /// type, and the single-byte keys appear as switch cases.
            /// </summary>
            public static MessageProtocol.Response.KingdomMemberDemote Deserialize(Stream stream, MessageProtocol.Response.KingdomMemberDemote instance)
            {
                while (true)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        break;
                    switch (keyByte)
                    {
                        // Any first byte without a case lands here, so ReadKey reads the rest of a
                        // multi-byte key before the field number is checked.
                        default:
                            SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                            switch (key.Field)
                            {
                                // Field 0 never appears in well-formed data, so it means the
                                // reader has lost its place.
                                case 0:
                                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                                // Field 16 arrives as the two key bytes 0x80 0x01 and is stored as
                                // KingdomNo when its wire type is varint.
                                case 16:
                                    if (key.WireType == SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        instance.KingdomNo = (ulong)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    break;
                                // Other fields are skipped according to their wire type, and
                                // reading moves on to the next key.
                                default:
                                    SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                                    break;
                            }
                            continue;
                        // 18 = 2 << 3 | 2, a length-prefixed GroupInfo. It is created when absent
                        // and merged into when already set.
                        case 18:
                            if (instance.ReceiveGroup == null)
                                instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
                            continue;

                        // 40 = 5 << 3 | 0. If the field repeats, the last value read wins.
                        case 40:
                            instance.Sequence = (ulong)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 88:
                            instance.KingUserNo = (ulong)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        // 98 = 12 << 3 | 2, read as a length-prefixed UTF-8 string.
                        case 98:
                            instance.KingUserNick = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                        case 104:
                            instance.TargetUserNo = (ulong)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 114:
                            instance.TargetUserNick = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                        // 120 = 15 << 3 | 0. In this message, field 15 is DemotedMemberType, not
                        // KingdomNo.
                        case 120:
                            instance.DemotedMemberType = (ulong)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;

                    }

                }
                
                return instance;
            }

            /// <summary>
            /// The varint prefix is read as an unsigned number and cast to int for the bounded
            /// read.
            /// </summary>
            public static MessageProtocol.Response.KingdomMemberDemote DeserializeLengthDelimited(Stream stream, MessageProtocol.Response.KingdomMemberDemote instance)
            {
                long length = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                return DeserializeLength(stream, (int)length, instance);
            }

            /// <summary>
            /// Recognises the same fields as the unbounded reader but stops at Position + length.
            /// It throws EndOfStreamException if the stream ends first, and afterwards checks that
            /// the last field did not run past the limit.
            /// </summary>
            public static MessageProtocol.Response.KingdomMemberDemote DeserializeLength(Stream stream, int length, MessageProtocol.Response.KingdomMemberDemote instance)
            {
                // The limit is an absolute end offset: Position 20 with length 7 gives 27.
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
                                // Field 16 is read through the decoded key, as in the unbounded
                                // reader.
                                case 16:
                                    if (key.WireType == SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        instance.KingdomNo = (ulong)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    break;
                                default:
                                    SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                                    break;
                            }
                            continue;
                        // Within the bound, a GroupInfo that is already set is merged into rather
                        // than replaced.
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
                        // Field 15 again maps to DemotedMemberType here.
                        case 120:
                            instance.DemotedMemberType = (ulong)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;

                    }
                }
                // With limit 27, a varint ending at offset 29 leaves Position past the limit, and
                // the message is rejected.
                if (stream.Position != limit)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                return instance;
            }

            
            /// <summary>
            /// Throws ArgumentNullException for a null ReceiveGroup, KingUserNick or
            /// TargetUserNick. The numbers are written whether or not they are zero.
            /// </summary>
            public static void Serialize(Stream stream, MessageProtocol.Response.KingdomMemberDemote instance)
            {
                // A pooled scratch stream, popped here and pushed back once every field is
                // written.
                var msField1 = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
                if (instance.ReceiveGroup == null)
                    throw new ArgumentNullException("ReceiveGroup", "Required by proto specification.");
                stream.WriteByte(0x12);
                // Truncates leftovers from the stream's previous use, so the length measured below
                // covers only this GroupInfo.
                msField1.SetLength(0);
                GroupInfo.Serialize(msField1, instance.ReceiveGroup);
                // Measuring into the scratch stream first is what lets the varint length come
                // before the GroupInfo bytes.
                uint msField1Len = (uint)msField1.Length;
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField1Len);
                // GetBuffer gives the backing array without a copy. The array may be longer than
                // the data, hence the explicit length.
                stream.Write(msField1.GetBuffer(), 0, (int)msField1Len);
                stream.WriteByte(40);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.Sequence);
                stream.WriteByte(88);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.KingUserNo);
                if (instance.KingUserNick == null)
                    throw new ArgumentNullException("KingUserNick", "Required by proto specification.");
                stream.WriteByte(98);
                // UTF-8 bytes, written by WriteBytes with a varint byte-count prefix.
                byte[] KingUserNickBytes = System.Text.Encoding.UTF8.GetBytes(instance.KingUserNick);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, KingUserNickBytes);
                stream.WriteByte(104);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.TargetUserNo);
                if (instance.TargetUserNick == null)
                    throw new ArgumentNullException("TargetUserNick", "Required by proto specification.");
                stream.WriteByte(114);
                // The target nickname is encoded the same way, as field 14.
                byte[] TargetUserNickBytes = System.Text.Encoding.UTF8.GetBytes(instance.TargetUserNick);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, TargetUserNickBytes);
                // The field 15 key, followed by DemotedMemberType as a varint.
                stream.WriteByte(120);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.DemotedMemberType);
                // Two-byte key for field 16. 16 << 3 = 128 does not fit in seven bits, so it is
                // sent as 0x80 (low bits 0, continuation bit set) followed by 0x01.
                stream.WriteByte(128);
                stream.WriteByte(1);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.KingdomNo);
                // Returns the scratch stream for the next Serialize call.
                SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField1);
            }
            

            /// <summary>
            /// Copies exactly the written bytes out of a growable MemoryStream.
            /// </summary>
            public static byte[] SerializeToBytes(MessageProtocol.Response.KingdomMemberDemote instance)
            {
                using (var ms = new MemoryStream())
                {
                    Serialize(ms, instance);
                    return ms.ToArray();
                }
            }
            
            /// <summary>
            /// The body is built first so its size can prefix it as a varint. A 5-byte body gets
            /// the prefix 0x05, and a 200-byte body gets 0xC8 0x01.
            /// </summary>
            public static void SerializeLengthDelimited(Stream stream, MessageProtocol.Response.KingdomMemberDemote instance)
            {
                byte[] data = SerializeToBytes(instance);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }
            
            /// <summary>
            /// Null until it is assigned or read from field 2, and Serialize refuses to write it
            /// while it is null.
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
            /// Starts null and must be set before Serialize is called.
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
            /// <summary>
            /// Also starts null, and Serialize throws if it is still null when field 14 is reached.
            /// </summary>
            private string _TargetUserNick;

            public string TargetUserNick
            {
                get => _TargetUserNick;
                set => _TargetUserNick = value;
            }
            /// <summary>
            /// Defaults to 0 and is written as field 15 even when it is 0.
            /// </summary>
            private ulong _DemotedMemberType = default(ulong);

            public ulong DemotedMemberType
            {
                get => _DemotedMemberType;
                set => _DemotedMemberType = value;
            }
            /// <summary>
            /// Written last, under the two-byte key for field 16.
            /// </summary>
            private ulong _KingdomNo = default(ulong);

            public ulong KingdomNo
            {
                get => _KingdomNo;
                set => _KingdomNo = value;
            }
        }
    }
}
