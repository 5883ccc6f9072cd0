/*
 * Reads and writes a kingdom response whose kingdom number travels in field 16, a field whose key
 * needs two bytes on the wire. DeserializeLength parses a body bounded by a byte count:
 * single-byte keys are handled directly, and field 16 through the decoded key. Serialize writes
 * fields 2, 5, 11, 12, 13, 14 and then 16, in that order. It borrows a scratch MemoryStream from
 * ProtocolParser.Stack to measure the nested GroupInfo before writing it. SerializeToBytes and
 * SerializeLengthDelimited wrap Serialize to produce a byte array or a length-prefixed copy.
 */
using System;
using System.IO;

namespace MessageProtocol
{
	public partial class Response
    {


        public partial class KingdomMasterDelegation
        {
            /// <summary>
            /// Parses fields until Position reaches its starting value plus length. With a length
            /// of 0, nothing is read and the instance comes back unchanged.
            /// </summary>
            public static MessageProtocol.Response.KingdomMasterDelegation DeserializeLength(Stream stream, int length, MessageProtocol.Response.KingdomMasterDelegation instance)
            {
                long limit = stream.Position + length;
                while (stream.Position < limit)
                {
                    int keyByte = stream.ReadByte();
                    // Inside the bound, end of stream means the declared length was larger than
                    // the data, so it throws instead of returning a partial message.
                    if (keyByte == -1)
                        throw new System.IO.EndOfStreamException();
                    switch (keyByte)
                    {
                        // Bytes of 128 and above begin multi-byte keys, so field 16 is only
                        // recognised here, after ReadKey has consumed both key bytes.
                        default:
                            SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                            switch (key.Field)
                            {
                                case 0:
                                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                                // Field 16 holds the kingdom number when it is sent as a varint.
                                case 16:
                                    if (key.WireType == SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        instance.KingdomNo = (ulong)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    break;
                                // Skips every other multi-byte or unlisted key. This includes
                                // field 15 (byte 120), which this message does not store.
                                default:
                                    SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                                    break;
                            }
                            continue;
                        // Field 2, length-delimited. The GroupInfo is created the first time it
                        // appears and merged into on repeats.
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

                    }
                }
                // Catches a last field whose bytes ran past the limit, so a body that disagrees
                // with its length is rejected.
                if (stream.Position != limit)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                return instance;
            }

            
            /// <summary>
            /// A null ReceiveGroup, KingUserNick or TargetUserNick throws ArgumentNullException.
            /// The numeric fields are written whether or not they are zero.
            /// </summary>
            public static void Serialize(Stream stream, MessageProtocol.Response.KingdomMasterDelegation instance)
            {
                var msField1 = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
                if (instance.ReceiveGroup == null)
                    throw new ArgumentNullException("ReceiveGroup", "Required by proto specification.");
                // The GroupInfo goes to the scratch stream first, so its varint length can be
                // written before its bytes.
                stream.WriteByte(0x12);
                // Truncates anything left from the stream's previous use.
                msField1.SetLength(0);
                GroupInfo.Serialize(msField1, instance.ReceiveGroup);
                uint msField1Len = (uint)msField1.Length;
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField1Len);
                // Only the first msField1Len bytes of the backing array hold this GroupInfo.
                stream.Write(msField1.GetBuffer(), 0, (int)msField1Len);
                stream.WriteByte(40);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.Sequence);
                stream.WriteByte(88);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.KingUserNo);
                if (instance.KingUserNick == null)
                    throw new ArgumentNullException("KingUserNick", "Required by proto specification.");
                stream.WriteByte(98);
                // Written as UTF-8 bytes with a varint byte-count prefix.
                byte[] KingUserNickBytes = System.Text.Encoding.UTF8.GetBytes(instance.KingUserNick);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, KingUserNickBytes);
                stream.WriteByte(104);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.TargetUserNo);
                if (instance.TargetUserNick == null)
                    throw new ArgumentNullException("TargetUserNick", "Required by proto specification.");
                stream.WriteByte(114);
                byte[] TargetUserNickBytes = System.Text.Encoding.UTF8.GetBytes(instance.TargetUserNick);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, TargetUserNickBytes);
                // 128 followed by 1 is the varint of 16 << 3 | 0 = 128: the low seven bits (0)
                // with the continuation bit set, then 128 >> 7 = 1.
                stream.WriteByte(128);
                stream.WriteByte(1);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.KingdomNo);
                // Puts the scratch stream back on the shared stack for reuse.
                SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField1);
            }
            

            /// <summary>
            /// Copies exactly the written bytes out of a growable MemoryStream.
            /// </summary>
            public static byte[] SerializeToBytes(MessageProtocol.Response.KingdomMasterDelegation instance)
            {
                using (var ms = new MemoryStream())
                {
                    Serialize(ms, instance);
                    return ms.ToArray();
                }
            }
            
            /// <summary>
            /// Serializes to an array first, so the varint byte count can come before the body.
            /// </summary>
            public static void SerializeLengthDelimited(Stream stream, MessageProtocol.Response.KingdomMasterDelegation instance)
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
            /// <summary>
            /// Defaults to 0, and 0 is still written under the field 16 key.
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
