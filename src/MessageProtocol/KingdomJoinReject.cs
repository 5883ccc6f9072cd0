/*
 * Builds KingdomJoinReject values from Protocol Buffers bytes. Field 2 is a nested GroupInfo,
 * fields 5, 11, 13 and 15 are varint numbers, and fields 12 and 14 are strings. The stream and
 * byte[] overloads all end in Deserialize(Stream, instance), which reads until the stream ends.
 * The length-based overloads instead create an instance and pass it to their instance-taking
 * counterparts.
 */
using System;
using System.IO;

namespace MessageProtocol
{
	public partial class Response
    {


        [global::System.Serializable]
        public partial class KingdomJoinReject
        {
            public KingdomJoinReject() {}

            /// <summary>
            /// Creates an empty instance and parses the remainder of the stream into it.
            /// </summary>
            public static MessageProtocol.Response.KingdomJoinReject Deserialize(Stream stream)
            {
                MessageProtocol.Response.KingdomJoinReject instance = new MessageProtocol.Response.KingdomJoinReject();
                Deserialize(stream, instance);
                return instance;
            }
            
            /// <summary>
            /// Creates an empty instance and hands it to the overload that reads a varint length
            /// prefix before the body.
            /// </summary>
            public static MessageProtocol.Response.KingdomJoinReject DeserializeLengthDelimited(Stream stream)
            {
                MessageProtocol.Response.KingdomJoinReject instance = new MessageProtocol.Response.KingdomJoinReject();
                DeserializeLengthDelimited(stream, instance);
                return instance;
            }
            
            /// <summary>
            /// Creates an empty instance for a body whose byte count the caller already knows.
            /// </summary>
            public static MessageProtocol.Response.KingdomJoinReject DeserializeLength(Stream stream, int length)
            {
                MessageProtocol.Response.KingdomJoinReject instance = new MessageProtocol.Response.KingdomJoinReject();
                DeserializeLength(stream, length, instance);
                return instance;
            }
            
            /// <summary>
            /// The whole buffer is parsed as one message, and the wrapping MemoryStream is disposed
            /// afterwards.
            /// </summary>
            public static MessageProtocol.Response.KingdomJoinReject Deserialize(byte[] buffer)
            {
                MessageProtocol.Response.KingdomJoinReject instance = new MessageProtocol.Response.KingdomJoinReject();
                using (var ms = new MemoryStream(buffer))
                    Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Parses into the given instance, so fields missing from the buffer keep their
            /// previous values.
            /// </summary>
            public static MessageProtocol.Response.KingdomJoinReject Deserialize(byte[] buffer, MessageProtocol.Response.KingdomJoinReject instance)
            {
                using (var ms = new MemoryStream(buffer))
                    Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Stops only at end of stream. Single-byte keys are matched directly as cases, and all
            /// other keys are decoded by ReadKey.
            /// </summary>
            public static MessageProtocol.Response.KingdomJoinReject Deserialize(Stream stream, MessageProtocol.Response.KingdomJoinReject instance)
            {
                while (true)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        break;
                    switch (keyByte)
                    {
                        // Keys for field 16 and above take two bytes and arrive here. None of them
                        // is stored, so they are skipped along with any other unlisted field.
                        default:
                            SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                            switch (key.Field)
                            {
                                // Field 0 never occurs in well-formed data, so it means the read
                                // is misaligned.
                                case 0:
                                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

                            }
                            SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            continue;
                        // A second occurrence of field 2 is merged into the existing GroupInfo
                        // instead of replacing it.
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
                        // 120 is field 15 as a varint, stored here as KingdomNo.
                        case 120:
                            instance.KingdomNo = (ulong)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;

                    }

                }
                
                return instance;
            }
        }
    }
}
