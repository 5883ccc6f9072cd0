/*
 * Encodes and decodes a matchmaking request and its sub-messages in the Protocol Buffers wire
 * format, using the SilentOrbit ProtocolParser helpers for varints, keys, strings and skipping. A
 * Request carries a PacketType varint in field 1 and, at most, one of each of eight sub-message
 * types, each stored as a length-delimited field numbered 101 or above. Every type has the same
 * shape: Deserialize reads keys until the stream ends, DeserializeLength reads keys up to a byte
 * limit, and DeserializeLengthDelimited reads a varint length and then calls DeserializeLength.
 * Serialize writes keys and values, building nested messages in a scratch MemoryStream borrowed
 * from ProtocolParser.Stack so that the length prefix can be written before the body. Unknown
 * fields are skipped, field number 0 raises ProtocolBufferException, and Serialize throws
 * ArgumentNullException when a required field is null.
 */
using System.Collections.Generic;

namespace MatchmakingProtocol
{
    /// <summary>
    /// The attribute only affects .NET runtime serialization; the Protocol Buffers bytes come from
    /// the static methods below. Each Deserialize overload returns the instance it filled, and each
    /// Serialize overload writes fields in ascending field-number order.
    /// </summary>
    [global::System.Serializable]
    public class Request
    {
        /// <summary>
        /// Leaves PacketType at enum value 0 and every sub-message reference null. Serializing a
        /// fresh instance therefore writes only the two bytes 8 and 0: the key for field 1 followed
        /// by the varint zero.
        /// </summary>
        public Request()
        {

        }

        /// <summary>
        /// Parses the whole remaining stream as one Request, because this overload stops only when
        /// ReadByte reports end of stream. Use it for a buffer that holds exactly one message, not
        /// for several messages placed back to back.
        /// </summary>
        public static Request Deserialize(global::System.IO.Stream stream)
        {
            var instance = new Request();
            Request.Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// Expects a varint byte count followed by that many bytes, which is the form
        /// SerializeLengthDelimited writes. Several Requests can therefore share one stream and be
        /// read one after another.
        /// </summary>
        public static Request DeserializeLengthDelimited(global::System.IO.Stream stream)
        {
            var instance = new Request();
            Request.DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        /// <summary>
        /// The caller supplies the byte count instead of a prefix. The stream must support
        /// Position, since the stop point is computed from it.
        /// </summary>
        public static Request DeserializeLength(global::System.IO.Stream stream, int length)
        {
            var instance = new Request();
            Request.DeserializeLength(stream, length, instance);
            return instance;
        }

        /// <summary>
        /// An empty array yields a Request with all defaults, because the first ReadByte already
        /// returns -1 and the loop exits without setting anything.
        /// </summary>
        public static Request Deserialize(byte[] buffer)
        {
            var instance = new Request();
            using (var ms = new global::System.IO.MemoryStream(buffer))
                Request.Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Parses into an existing instance instead of a new one. Fields present in the buffer
        /// overwrite scalars or merge into existing sub-messages, and fields absent from the buffer
        /// keep their current values.
        /// </summary>
        public static Request Deserialize(byte[] buffer, Request instance)
        {
            using (var ms = new global::System.IO.MemoryStream(buffer))
                Request.Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Reads one key at a time and dispatches on its field number until end of stream. The loop
        /// leaves only through the end-of-stream break or an exception.
        /// </summary>
        public static Request Deserialize(global::System.IO.Stream stream, Request instance)
        {
            while (true)
            {
                // In this overload -1 is the normal end of the message. In DeserializeLength the
                // same value means the data was cut short.
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;

                // A key is the field number shifted left three bits, OR'd with the wire type, so 8
                // = 1 << 3 | 0 is field 1 as a varint. Testing the raw byte skips ReadKey for the
                // one field whose key fits in a single byte.
                if (keyByte == 8)
                {
                    // The varint is read as a ulong, narrowed to int and cast to PacketType. If
                    // field 1 appears twice, the later value wins.
                    instance.PacketType = (PacketType)(int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                    continue;
                }

                // Every sub-message field here is numbered 16 or above, so its key needs two
                // varint bytes and arrives at this line. ReadKey takes the byte already read and
                // pulls the rest from the stream. For example, 170 then 6 gives (170 & 127) + 6 *
                // 128 = 42 + 768 = 810, which is field 101 with wire type 2.
                var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                switch (key.Field)
                {
                    // Protocol Buffers never uses field number 0, so reading one means the parser
                    // is out of step with the data. Parsing stops with an exception instead of
                    // guessing.
                    case 0:
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                    // Field 101 holds a length-delimited Join. If JoinField is already set, the
                    // new bytes are merged into the existing object rather than replacing it, so
                    // two field-101 entries end up in one Join.
                    case 101:
                        if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                            if (instance.JoinField == null)
                                instance.JoinField = Request.Join.DeserializeLengthDelimited(stream);
                            else
                                Request.Join.DeserializeLengthDelimited(stream, instance.JoinField);
                        // Goes back to read the next key. A recognised field never falls through
                        // to the default skip below.
                        continue;
                    // Field 501 holds a RequestOfficialMatch. It is written with key 501 << 3 | 2
                    // = 4010, which becomes the bytes 170 and 31.
                    case 501:
                        if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                            if (instance.RequestOfficialMatchField == null)
                                instance.RequestOfficialMatchField = Request.RequestOfficialMatch.DeserializeLengthDelimited(stream);
                            else
                                Request.RequestOfficialMatch.DeserializeLengthDelimited(stream, instance.RequestOfficialMatchField);
                        continue;
                    // Field 502 holds a CancelOfficialMatch, with key 4018, which is 502 * 8 + 2.
                    case 502:
                        if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                            if (instance.CancelOfficialMatchField == null)
                                instance.CancelOfficialMatchField = Request.CancelOfficialMatch.DeserializeLengthDelimited(stream);
                            else
                                Request.CancelOfficialMatch.DeserializeLengthDelimited(stream, instance.CancelOfficialMatchField);
                        continue;
                    // Fields 601 to 604 are the customize-match messages, and 601 holds an
                    // OpenCustomizeMatch. Its key 4810 is 601 * 8 + 2.
                    case 601:
                        if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                            if (instance.OpenCustomizeMatchField == null)
                                instance.OpenCustomizeMatchField = Request.OpenCustomizeMatch.DeserializeLengthDelimited(stream);
                            else
                                Request.OpenCustomizeMatch.DeserializeLengthDelimited(stream, instance.OpenCustomizeMatchField);
                        continue;
                    // Field 602 holds an AttendCustomizeMatch. As with the other sub-messages, an
                    // existing object is merged into rather than replaced.
                    case 602:
                        if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                            if (instance.AttendCustomizeMatchField == null)
                                instance.AttendCustomizeMatchField = Request.AttendCustomizeMatch.DeserializeLengthDelimited(stream);
                            else
                                Request.AttendCustomizeMatch.DeserializeLengthDelimited(stream, instance.AttendCustomizeMatchField);
                        continue;
                    // Field 603 holds a CloseCustomizeMatch, with key 603 * 8 + 2 = 4826.
                    case 603:
                        if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                            if (instance.CloseCustomizeMatchField == null)
                                instance.CloseCustomizeMatchField = Request.CloseCustomizeMatch.DeserializeLengthDelimited(stream);
                            else
                                Request.CloseCustomizeMatch.DeserializeLengthDelimited(stream, instance.CloseCustomizeMatchField);
                        continue;
                    // Field 604 holds a RejectCustomizeMatch, with key 4834.
                    case 604:
                        if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                            if (instance.RejectCustomizeMatchField == null)
                                instance.RejectCustomizeMatchField = Request.RejectCustomizeMatch.DeserializeLengthDelimited(stream);
                            else
                                Request.RejectCustomizeMatch.DeserializeLengthDelimited(stream, instance.RejectCustomizeMatchField);
                        continue;
                    // Field 1000 holds a Latency. Its key 8002 still fits in two varint bytes,
                    // because any key below 16384 does.
                    case 1000:
                        if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                            if (instance.LatencyField == null)
                                instance.LatencyField = Request.Latency.DeserializeLengthDelimited(stream);
                            else
                                Request.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
                        continue;
                    // An unknown field number is consumed according to its wire type and dropped,
                    // so data from a sender with extra fields still parses. The skipped bytes are
                    // not kept on the instance and are lost if the instance is serialized again.
                    default:
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        break;
                }
            }

            // Reached only after ReadByte has reported end of stream.
            return instance;
        }

        /// <summary>
        /// Reads the prefix as a varint uint32 and passes it on as the byte budget. The prefix
        /// counts only the message body, not its own bytes; for example, prefix 5 means the next
        /// five bytes are the message.
        /// </summary>
        public static Request DeserializeLengthDelimited(global::System.IO.Stream stream, Request instance)
        {
            long length = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            return Request.DeserializeLength(stream, (int)length, instance);
        }

        /// <summary>
        /// Bounded parser used for prefixed and nested messages. It stops exactly at the computed
        /// limit, so the caller's stream is left on the first byte after this message and the
        /// enclosing parser can go on from there.
        /// </summary>
        public static Request DeserializeLength(global::System.IO.Stream stream, int length, Request instance)
        {
            // The limit is an absolute position. For example, Position 20 and length 7 give a
            // limit of 27.
            long limit = stream.Position + length;
            while (true)
            {
                // Nested readers move the same stream, so Position can only be checked between
                // fields. Landing exactly on the limit ends the message normally. Overshooting
                // means a field's contents ran past the declared length, which is reported as an
                // error.
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    else
                        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                }

                // Inside a bounded message, end of stream before the limit means the data was
                // truncated, so -1 here is an error and not a normal stop.
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();

                // The field dispatch below is the same as in Deserialize; only the exit conditions
                // differ. A change to field handling has to be made in both loops to keep the two
                // entry points consistent.
                if (keyByte == 8)
                {
                    instance.PacketType = (PacketType)(int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                    continue;
                }

                // Two-byte keys for fields 101 to 1000 are assembled here, just as in the
                // unbounded parser.
                var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                switch (key.Field)
                {
                    case 0:
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                    // A sub-message read here has its own prefix and limit, nested inside this
                    // one. After it returns, the check at the top of the loop confirms it did not
                    // end beyond this message's limit.
                    case 101:
                        if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                            if (instance.JoinField == null)
                                instance.JoinField = Request.Join.DeserializeLengthDelimited(stream);
                            else
                                Request.Join.DeserializeLengthDelimited(stream, instance.JoinField);
                        continue;
                    case 501:
                        if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                            if (instance.RequestOfficialMatchField == null)
                                instance.RequestOfficialMatchField = Request.RequestOfficialMatch.DeserializeLengthDelimited(stream);
                            else
                                Request.RequestOfficialMatch.DeserializeLengthDelimited(stream, instance.RequestOfficialMatchField);
                        continue;
                    case 502:
                        if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                            if (instance.CancelOfficialMatchField == null)
                                instance.CancelOfficialMatchField = Request.CancelOfficialMatch.DeserializeLengthDelimited(stream);
                            else
                                Request.CancelOfficialMatch.DeserializeLengthDelimited(stream, instance.CancelOfficialMatchField);
                        continue;
                    case 601:
                        if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                            if (instance.OpenCustomizeMatchField == null)
                                instance.OpenCustomizeMatchField = Request.OpenCustomizeMatch.DeserializeLengthDelimited(stream);
                            else
                                Request.OpenCustomizeMatch.DeserializeLengthDelimited(stream, instance.OpenCustomizeMatchField);
                        continue;
                    case 602:
                        if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                            if (instance.AttendCustomizeMatchField == null)
                                instance.AttendCustomizeMatchField = Request.AttendCustomizeMatch.DeserializeLengthDelimited(stream);
                            else
                                Request.AttendCustomizeMatch.DeserializeLengthDelimited(stream, instance.AttendCustomizeMatchField);
                        continue;
                    case 603:
                        if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                            if (instance.CloseCustomizeMatchField == null)
                                instance.CloseCustomizeMatchField = Request.CloseCustomizeMatch.DeserializeLengthDelimited(stream);
                            else
                                Request.CloseCustomizeMatch.DeserializeLengthDelimited(stream, instance.CloseCustomizeMatchField);
                        continue;
                    case 604:
                        if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                            if (instance.RejectCustomizeMatchField == null)
                                instance.RejectCustomizeMatchField = Request.RejectCustomizeMatch.DeserializeLengthDelimited(stream);
                            else
                                Request.RejectCustomizeMatch.DeserializeLengthDelimited(stream, instance.RejectCustomizeMatchField);
                        continue;
                    case 1000:
                        if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                            if (instance.LatencyField == null)
                                instance.LatencyField = Request.Latency.DeserializeLengthDelimited(stream);
                            else
                                Request.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
                        continue;
                    // SkipKey moves Position past the unknown field, and the limit check on the
                    // next pass takes that movement into account.
                    default:
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        break;
                }
            }

            // Reached only through the exact-limit break, so the stream sits precisely at the end
            // of this message.
            return instance;
        }

        /// <summary>
        /// Writes PacketType unconditionally and then each sub-message whose property is non-null,
        /// in ascending field order. A nested message is first serialized into msTemp, because its
        /// length prefix must come before its body and that length is unknown until the body
        /// exists.
        /// </summary>
        public static void Serialize(global::System.IO.Stream stream, Request instance)
        {
            // Borrows a scratch MemoryStream from the shared ProtocolParser.Stack and pushes it
            // back at the end of the method. Each nested Serialize call pops its own buffer from
            // the same stack, so msTemp is not overwritten while a child is being written.
            var msTemp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
            /*packetType*/
            {
                // PacketType is written even when it is zero, so every serialized Request starts
                // with key byte 8 followed by the varint value.
                stream.WriteByte((byte)8);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.PacketType);
            }
            // Every optional sub-message block follows the same four steps: write the two key
            // bytes, clear msTemp, serialize the child into it, then write the child's length as a
            // varint followed by exactly that many bytes.
            if (instance.JoinField != null)
            {
                // 170 and 6 are the varint for key 810. The low seven bits, 42, plus the
                // continuation bit 128 give 170, and 810 >> 7 gives 6.
                stream.WriteByte((byte)170);
                stream.WriteByte((byte)6);
                // Clears whatever the previous field left in the scratch stream. Without this, the
                // length and bytes written below would include another field's data.
                msTemp.SetLength(0);
                Request.Join.Serialize(msTemp, instance.JoinField);
                // The child's byte count becomes the varint prefix. For example, a 3-byte Join
                // body gives the prefix byte 3.
                uint length = (uint)msTemp.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                // GetBuffer returns the whole underlying array, which can be longer than the data
                // written, so the copy stops at length instead of the array size.
                stream.Write(msTemp.GetBuffer(), 0, (int)length);
            }

            if (instance.RequestOfficialMatchField != null)
            {
                // Key 4010 for field 501: 4010 & 127 = 42, plus 128 for continuation gives 170,
                // and 4010 >> 7 gives 31.
                stream.WriteByte((byte)170);
                stream.WriteByte((byte)31);
                msTemp.SetLength(0);
                Request.RequestOfficialMatch.Serialize(msTemp, instance.RequestOfficialMatchField);
                uint length = (uint)msTemp.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                stream.Write(msTemp.GetBuffer(), 0, (int)length);
            }

            if (instance.CancelOfficialMatchField != null)
            {
                // Field 502's key 4018 encodes as 178 and 31. The second byte matches field 501's
                // because both keys fall in the same block of 128.
                stream.WriteByte((byte)178);
                stream.WriteByte((byte)31);
                msTemp.SetLength(0);
                Request.CancelOfficialMatch.Serialize(msTemp, instance.CancelOfficialMatchField);
                uint length = (uint)msTemp.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                stream.Write(msTemp.GetBuffer(), 0, (int)length);
            }

            if (instance.OpenCustomizeMatchField != null)
            {
                // Field 601's key 4810 encodes as 202 and 37. Fields 602 to 604 raise the first
                // byte by 8 each (210, 218, 226), since each step in field number adds 8 to the
                // key.
                stream.WriteByte((byte)202);
                stream.WriteByte((byte)37);
                msTemp.SetLength(0);
                Request.OpenCustomizeMatch.Serialize(msTemp, instance.OpenCustomizeMatchField);
                uint length = (uint)msTemp.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                stream.Write(msTemp.GetBuffer(), 0, (int)length);
            }

            if (instance.AttendCustomizeMatchField != null)
            {
                // 210 and 37 encode key 4818 for field 602, and msTemp is reused after the clear.
                stream.WriteByte((byte)210);
                stream.WriteByte((byte)37);
                msTemp.SetLength(0);
                Request.AttendCustomizeMatch.Serialize(msTemp, instance.AttendCustomizeMatchField);
                uint length = (uint)msTemp.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                stream.Write(msTemp.GetBuffer(), 0, (int)length);
            }

            if (instance.CloseCustomizeMatchField != null)
            {
                // 218 and 37 encode key 4826 for field 603.
                stream.WriteByte((byte)218);
                stream.WriteByte((byte)37);
                msTemp.SetLength(0);
                Request.CloseCustomizeMatch.Serialize(msTemp, instance.CloseCustomizeMatchField);
                uint length = (uint)msTemp.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                stream.Write(msTemp.GetBuffer(), 0, (int)length);
            }

            if (instance.RejectCustomizeMatchField != null)
            {
                // 226 and 37 encode key 4834 for field 604.
                stream.WriteByte((byte)226);
                stream.WriteByte((byte)37);
                msTemp.SetLength(0);
                Request.RejectCustomizeMatch.Serialize(msTemp, instance.RejectCustomizeMatchField);
                uint length = (uint)msTemp.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                stream.Write(msTemp.GetBuffer(), 0, (int)length);
            }

            if (instance.LatencyField != null)
            {
                // Field 1000's key 8002: 8002 & 127 = 66, plus continuation gives 194, and 8002 >>
                // 7 gives 62.
                stream.WriteByte((byte)194);
                stream.WriteByte((byte)62);
                msTemp.SetLength(0);
                Request.Latency.Serialize(msTemp, instance.LatencyField);
                uint length = (uint)msTemp.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                stream.Write(msTemp.GetBuffer(), 0, (int)length);
            }

            // Returns the scratch stream to the stack for later Serialize calls. This line runs
            // only when the method completes without an exception.
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msTemp);
        }

        /// <summary>
        /// Writes into a fresh MemoryStream and returns an array exactly as long as the written
        /// bytes, because ToArray copies only up to the stream's length.
        /// </summary>
        public static byte[] SerializeToBytes(Request instance)
        {
            using (var ms = new global::System.IO.MemoryStream())
            {
                Request.Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Builds the whole body first so its size is known, then writes the size as a varint and
        /// then the body. For example, a fresh Request serializes to 8 and 0, so this writes 2, 8,
        /// 0, which DeserializeLengthDelimited reads back.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, Request instance)
        {
            byte[] data = Request.SerializeToBytes(instance);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
        /// <summary>
        /// Field 1, encoded as a varint. It is always serialized and defaults to enum value 0.
        /// </summary>
        public PacketType PacketType { get; set; }
        /// <summary>
        /// Field 101. Null means the field is absent and nothing is written for it; on read, a
        /// field-101 entry creates this object or merges into an existing one.
        /// </summary>
        public Join JoinField { get; set; }

        /// <summary>
        /// Field 501, omitted from the output when null.
        /// </summary>
        public RequestOfficialMatch RequestOfficialMatchField { get; set; }

        /// <summary>
        /// Field 502, omitted from the output when null.
        /// </summary>
        public CancelOfficialMatch CancelOfficialMatchField { get; set; }

        /// <summary>
        /// Field 601. When set, its ReceiveGroup must be non-null or Serialize throws.
        /// </summary>
        public OpenCustomizeMatch OpenCustomizeMatchField { get; set; }

        /// <summary>
        /// Field 602. When set, both its ReceiveGroup and MatchmakingToken must be non-null for
        /// Serialize to succeed.
        /// </summary>
        public AttendCustomizeMatch AttendCustomizeMatchField { get; set; }

        /// <summary>
        /// Field 603. When set, both its ReceiveGroup and MatchmakingToken must be non-null for
        /// Serialize to succeed.
        /// </summary>
        public CloseCustomizeMatch CloseCustomizeMatchField { get; set; }

        /// <summary>
        /// Field 604. When set, both its ReceiveGroup and MatchmakingToken must be non-null for
        /// Serialize to succeed.
        /// </summary>
        public RejectCustomizeMatch RejectCustomizeMatchField { get; set; }

        /// <summary>
        /// Field 1000, carrying a single signed 64-bit value.
        /// </summary>
        public Latency LatencyField { get; set; }


        /// <summary>
        /// Nested message with a required GroupInfo in field 2, a uint32 varint in field 3 and a
        /// bool varint in field 5. All three keys fit in one byte, so both parsers switch on the
        /// raw key byte, and only unknown keys reach ReadKey.
        /// </summary>
        [global::System.Serializable]
        public class Join
        {
            /// <summary>
            /// JoinGroup starts null, so Serialize throws until it is assigned.
            /// </summary>
            public Join()
            {

            }

            /// <summary>
            /// Reads a whole stream as one Join. Inside a Request, a Join is read through
            /// DeserializeLengthDelimited instead, so that only its own bytes are consumed.
            /// </summary>
            public static Join Deserialize(global::System.IO.Stream stream)
            {
                var instance = new Join();
                Join.Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// This is the overload Request uses for field 101 when JoinField is still null. It
            /// reads the varint length first and then exactly that many bytes.
            /// </summary>
            public static Join DeserializeLengthDelimited(global::System.IO.Stream stream)
            {
                var instance = new Join();
                Join.DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            /// <summary>
            /// Caller supplies the byte count; the stream must support Position.
            /// </summary>
            public static Join DeserializeLength(global::System.IO.Stream stream, int length)
            {
                var instance = new Join();
                Join.DeserializeLength(stream, length, instance);
                return instance;
            }

            /// <summary>
            /// An empty array produces a Join with a null JoinGroup, zero CurrentSequence and false
            /// ChannelAutoAssign.
            /// </summary>
            public static Join Deserialize(byte[] buffer)
            {
                var instance = new Join();
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    Join.Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Parses into an existing Join. Fields absent from the buffer keep their current
            /// values.
            /// </summary>
            public static Join Deserialize(byte[] buffer, Join instance)
            {
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    Join.Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Reads until end of stream, matching known key bytes first and passing anything else
            /// to ReadKey.
            /// </summary>
            public static Join Deserialize(global::System.IO.Stream stream, Join instance)
            {
                while (true)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        break;

                    switch (keyByte)
                    {
                        // 18 = 2 << 3 | 2 is field 2, length-delimited. The GroupInfo body is read
                        // with GroupInfo.DeserializeLengthDelimited, merging into JoinGroup when
                        // it is already set.
                        case 18:
                            if (instance.JoinGroup == null)
                                instance.JoinGroup = GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                GroupInfo.DeserializeLengthDelimited(stream, instance.JoinGroup);
                            continue;
                        // 24 = 3 << 3 | 0 is field 3 as a varint, read as a uint32.
                        case 24:
                            instance.CurrentSequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                            continue;
                        // 40 = 5 << 3 | 0 is field 5 as a varint, decoded as a bool.
                        case 40:
                            instance.ChannelAutoAssign = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
                            continue;
                    }

                    // Only keys not matched above reach this point. A known field sent with a
                    // different wire type has a different key byte and is skipped; for example,
                    // field 3 sent length-delimited has key 26.
                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    switch (key.Field)
                    {
                        case 0:
                            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        default:
                            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            break;
                    }
                }

                return instance;
            }

            /// <summary>
            /// Used by Request when it merges a field-101 entry into an existing JoinField.
            /// </summary>
            public static Join DeserializeLengthDelimited(global::System.IO.Stream stream, Join instance)
            {
                long length = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                return Join.DeserializeLength(stream, (int)length, instance);
            }

            /// <summary>
            /// Same bounded loop as Request.DeserializeLength, with Join's single-byte field
            /// switch.
            /// </summary>
            public static Join DeserializeLength(global::System.IO.Stream stream, int length, Join instance)
            {
                long limit = stream.Position + length;
                while (true)
                {
                    if (stream.Position >= limit)
                    {
                        if (stream.Position == limit)
                            break;
                        else
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                    }

                    // End of stream before the limit means a truncated Join and throws.
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        throw new global::System.IO.EndOfStreamException();

                    // This dispatch is the same as in the unbounded Deserialize, so any change to
                    // a field has to be made in both switches.
                    switch (keyByte)
                    {
                        case 18:
                            if (instance.JoinGroup == null)
                                instance.JoinGroup = GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                GroupInfo.DeserializeLengthDelimited(stream, instance.JoinGroup);
                            continue;
                        case 24:
                            instance.CurrentSequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                            continue;
                        case 40:
                            instance.ChannelAutoAssign = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
                            continue;
                    }

                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    switch (key.Field)
                    {
                        case 0:
                            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        default:
                            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            break;
                    }
                }

                return instance;
            }

            /// <summary>
            /// JoinGroup is checked before anything is written, so a missing group throws with the
            /// output stream untouched. CurrentSequence and ChannelAutoAssign are always written,
            /// even at their defaults.
            /// </summary>
            public static void Serialize(global::System.IO.Stream stream, Join instance)
            {
                var msTemp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
                if (instance.JoinGroup == null)
                    throw new global::System.ArgumentNullException("JoinGroup", "Required by proto specification.");
                // Writes key 18 before the body. The body's size is known only after GroupInfo has
                // been serialized into msTemp.
                stream.WriteByte((byte)18);
                msTemp.SetLength(0);
                GroupInfo.Serialize(msTemp, instance.JoinGroup);
                // The GroupInfo byte count becomes the varint prefix that
                // DeserializeLengthDelimited on the read side uses to set its limit.
                uint length = (uint)msTemp.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                stream.Write(msTemp.GetBuffer(), 0, (int)length);
                /*currentSequence*/
                {
                    // Written even when zero, so the output always contains key 24 and at least
                    // one value byte.
                    stream.WriteByte((byte)24);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.CurrentSequence);
                }
                /*channelAutoAssign*/
                {
                    // A bool is written as a one-byte varint, so false still appears on the wire
                    // as key 40 followed by a zero byte.
                    stream.WriteByte((byte)40);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.ChannelAutoAssign);
                }

                // Returns the scratch stream taken at the top of the method.
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msTemp);
            }

            /// <summary>
            /// Returns exactly the Join's encoded bytes, without a length prefix.
            /// </summary>
            public static byte[] SerializeToBytes(Join instance)
            {
                using (var ms = new global::System.IO.MemoryStream())
                {
                    Join.Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            /// <summary>
            /// Writes a varint length and then the body. Note that Request.Serialize does not call
            /// this; it builds the prefix itself through msTemp.
            /// </summary>
            public static void SerializeLengthDelimited(global::System.IO.Stream stream, Join instance)
            {
                byte[] data = Join.SerializeToBytes(instance);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }
            /// <summary>
            /// Field 2 and required. Serialize throws ArgumentNullException while it is null.
            /// </summary>
            public GroupInfo JoinGroup { get; set; }
            /// <summary>
            /// Field 3, uint32 varint, always serialized.
            /// </summary>
            public uint CurrentSequence { get; set; }
            /// <summary>
            /// Field 5, bool varint, always serialized.
            /// </summary>
            public bool ChannelAutoAssign { get; set; }

        }


        /// <summary>
        /// Nested message with a varint in field 1 and a varint in field 99. Field 99's key needs
        /// two bytes, so it goes through ReadKey, while field 1 is matched on its raw byte 8.
        /// </summary>
        [global::System.Serializable]
        public class RequestOfficialMatch
        {
            /// <summary>
            /// Both fields start at zero and are written even when they are zero.
            /// </summary>
            public RequestOfficialMatch()
            {
             
            }
           
            /// <summary>
            /// Whole-stream read. Within a Request, field 501 is read through
            /// DeserializeLengthDelimited instead.
            /// </summary>
            public static RequestOfficialMatch Deserialize(global::System.IO.Stream stream)
            {
                var instance = new RequestOfficialMatch();
                RequestOfficialMatch.Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// Reads the varint prefix written by Request.Serialize and then exactly that many
            /// bytes.
            /// </summary>
            public static RequestOfficialMatch DeserializeLengthDelimited(global::System.IO.Stream stream)
            {
                var instance = new RequestOfficialMatch();
                RequestOfficialMatch.DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            /// <summary>
            /// Caller supplies the byte count; the stream must support Position.
            /// </summary>
            public static RequestOfficialMatch DeserializeLength(global::System.IO.Stream stream, int length)
            {
                var instance = new RequestOfficialMatch();
                RequestOfficialMatch.DeserializeLength(stream, length, instance);
                return instance;
            }

            /// <summary>
            /// An empty array yields both fields at zero.
            /// </summary>
            public static RequestOfficialMatch Deserialize(byte[] buffer)
            {
                var instance = new RequestOfficialMatch();
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    RequestOfficialMatch.Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Parses into an existing instance, so fields absent from the buffer keep their
            /// values.
            /// </summary>
            public static RequestOfficialMatch Deserialize(byte[] buffer, RequestOfficialMatch instance)
            {
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    RequestOfficialMatch.Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Reads until end of stream. Field 1 is taken from its single-byte key, and field 99
            /// is identified after ReadKey.
            /// </summary>
            public static RequestOfficialMatch Deserialize(global::System.IO.Stream stream, RequestOfficialMatch instance)
            {
                while (true)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        break;

                    // Key 8 is field 1 as a varint, assigned to BattleModeType.
                    if (keyByte == 8)
                    {
                        instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                        continue;
                    }

                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    switch (key.Field)
                    {
                        case 0:
                            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        // Field 99 is accepted only with varint wire type. Its key 99 << 3 = 792
                        // arrives as the bytes 152 and 6 (24 + 128, then 792 >> 7 = 6).
                        case 99:
                            if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                            {
                                instance.CurrentLatency = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                                continue;
                            }
                            break;
                        default:
                            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            break;
                    }
                }

                return instance;
            }

            /// <summary>
            /// Used by Request for field 501 when an instance is already present, merging into it.
            /// </summary>
            public static RequestOfficialMatch DeserializeLengthDelimited(global::System.IO.Stream stream, RequestOfficialMatch instance)
            {
                long length = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                return RequestOfficialMatch.DeserializeLength(stream, (int)length, instance);
            }

            /// <summary>
            /// Bounded form of the parser above, stopping exactly at Position + length.
            /// </summary>
            public static RequestOfficialMatch DeserializeLength(global::System.IO.Stream stream, int length, RequestOfficialMatch instance)
            {
                long limit = stream.Position + length;
                while (true)
                {
                    if (stream.Position >= limit)
                    {
                        if (stream.Position == limit)
                            break;
                        else
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                    }

                    // End of stream before the limit means a truncated message and throws.
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        throw new global::System.IO.EndOfStreamException();

                    // The dispatch below is the same as in the unbounded Deserialize.
                    if (keyByte == 8)
                    {
                        instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                        continue;
                    }

                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    switch (key.Field)
                    {
                        case 0:
                            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        // Same field-99 handling as the unbounded parser.
                        case 99:
                            if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                            {
                                instance.CurrentLatency = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                                continue;
                            }
                            break;
                        default:
                            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            break;
                    }
                }

                return instance;
            }

            /// <summary>
            /// Writes both fields unconditionally. msTemp is popped and pushed back although this
            /// message has no nested field to stage in it.
            /// </summary>
            public static void Serialize(global::System.IO.Stream stream, RequestOfficialMatch instance)
            {
                var msTemp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
                /*battleModeType*/
                {
                    // BattleModeType is always written first under key 8.
                    stream.WriteByte((byte)8);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.BattleModeType);
                }
                /*currentLatency*/
                {
                    // 152 and 6 are the two-byte key for field 99 as a varint. The value follows
                    // immediately, with no length prefix.
                    stream.WriteByte((byte)152);
                    stream.WriteByte((byte)6);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.CurrentLatency);
                }

                global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msTemp);
            }

            /// <summary>
            /// Returns the encoded bytes without a prefix. With both fields zero the result is 8,
            /// 0, 152, 6, 0.
            /// </summary>
            public static byte[] SerializeToBytes(RequestOfficialMatch instance)
            {
                using (var ms = new global::System.IO.MemoryStream())
                {
                    RequestOfficialMatch.Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            /// <summary>
            /// Writes the byte count as a varint and then the body. With both fields zero the body
            /// is 5 bytes, so the prefix is 5.
            /// </summary>
            public static void SerializeLengthDelimited(global::System.IO.Stream stream, RequestOfficialMatch instance)
            {
                byte[] data = RequestOfficialMatch.SerializeToBytes(instance);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }
            /// <summary>
            /// Field 1, always serialized.
            /// </summary>
            public uint BattleModeType { get; set; }
            /// <summary>
            /// Field 99, always serialized, under a two-byte key.
            /// </summary>
            public uint CurrentLatency { get; set; }
        }

        /// <summary>
        /// Nested message with a single varint in field 1. Every other field is skipped on read.
        /// </summary>
        [global::System.Serializable]
        public class CancelOfficialMatch
        {
            /// <summary>
            /// BattleModeType starts at zero.
            /// </summary>
            public CancelOfficialMatch() {  
            }

            /// <summary>
            /// Whole-stream read. Inside a Request, field 502 is read length-delimited instead.
            /// </summary>
            public static CancelOfficialMatch Deserialize(global::System.IO.Stream stream)
            {
                var instance = new CancelOfficialMatch();
                CancelOfficialMatch.Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// Reads the varint length and then that many bytes. This is the form Request writes
            /// for field 502.
            /// </summary>
            public static CancelOfficialMatch DeserializeLengthDelimited(global::System.IO.Stream stream)
            {
                var instance = new CancelOfficialMatch();
                CancelOfficialMatch.DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            /// <summary>
            /// Caller supplies the byte count; the stream must support Position.
            /// </summary>
            public static CancelOfficialMatch DeserializeLength(global::System.IO.Stream stream, int length)
            {
                var instance = new CancelOfficialMatch();
                CancelOfficialMatch.DeserializeLength(stream, length, instance);
                return instance;
            }

            /// <summary>
            /// An empty array yields BattleModeType zero.
            /// </summary>
            public static CancelOfficialMatch Deserialize(byte[] buffer)
            {
                var instance = new CancelOfficialMatch();
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    CancelOfficialMatch.Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Parses into the given instance rather than a new one.
            /// </summary>
            public static CancelOfficialMatch Deserialize(byte[] buffer, CancelOfficialMatch instance)
            {
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    CancelOfficialMatch.Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Only key byte 8 is recognised. Any other key is decoded by ReadKey and skipped,
            /// unless its field number is 0.
            /// </summary>
            public static CancelOfficialMatch Deserialize(global::System.IO.Stream stream, CancelOfficialMatch instance)
            {
                while (true)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        break;

                    // Field 1 as a varint, read as a uint32.
                    if (keyByte == 8)
                    {
                        instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                        continue;
                    }

                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    switch (key.Field)
                    {
                        case 0:
                            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        default:
                            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            break;
                    }
                }

                return instance;
            }

            /// <summary>
            /// Used by Request for field 502 when CancelOfficialMatchField is already set.
            /// </summary>
            public static CancelOfficialMatch DeserializeLengthDelimited(global::System.IO.Stream stream, CancelOfficialMatch instance)
            {
                long length = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                return CancelOfficialMatch.DeserializeLength(stream, (int)length, instance);
            }

            /// <summary>
            /// Bounded parser stopping exactly at Position + length.
            /// </summary>
            public static CancelOfficialMatch DeserializeLength(global::System.IO.Stream stream, int length, CancelOfficialMatch instance)
            {
                long limit = stream.Position + length;
                while (true)
                {
                    if (stream.Position >= limit)
                    {
                        if (stream.Position == limit)
                            break;
                        else
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                    }

                    // End of stream before the limit throws, because the message was cut short.
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        throw new global::System.IO.EndOfStreamException();

                    // Same single-field match as the unbounded parser.
                    if (keyByte == 8)
                    {
                        instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                        continue;
                    }

                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    switch (key.Field)
                    {
                        case 0:
                            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        default:
                            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            break;
                    }
                }

                return instance;
            }

            /// <summary>
            /// Writes key 8 and the varint value. For example, BattleModeType 300 is written as 8,
            /// 172, 2: 300 &amp; 127 = 44, plus 128 for continuation gives 172, and 300 &gt;&gt; 7
            /// gives 2.
            /// </summary>
            public static void Serialize(global::System.IO.Stream stream, CancelOfficialMatch instance)
            {
                var msTemp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
                /*battleModeType*/
                {
                    stream.WriteByte((byte)8);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.BattleModeType);
                }

                global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msTemp);
            }

            /// <summary>
            /// Returns the encoded bytes without a prefix. A zero value gives the two bytes 8 and
            /// 0.
            /// </summary>
            public static byte[] SerializeToBytes(CancelOfficialMatch instance)
            {
                using (var ms = new global::System.IO.MemoryStream())
                {
                    CancelOfficialMatch.Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            /// <summary>
            /// Writes the varint byte count followed by the body. A zero value gives 2, 8, 0.
            /// </summary>
            public static void SerializeLengthDelimited(global::System.IO.Stream stream, CancelOfficialMatch instance)
            {
                byte[] data = CancelOfficialMatch.SerializeToBytes(instance);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }
            /// <summary>
            /// Field 1, always serialized.
            /// </summary>
            public uint BattleModeType { get; set; }
        }

        /// <summary>
        /// Nested message with five fields: a varint in 1, a required GroupInfo in 2, an optional
        /// string in 3, a varint in 11 and a varint in 99. The first four have single-byte keys,
        /// and field 99 needs ReadKey.
        /// </summary>
        [global::System.Serializable]
        public class OpenCustomizeMatch
        {
            /// <summary>
            /// ReceiveGroup starts null, so Serialize throws until it is set. Message starts null
            /// and is then left out of the output.
            /// </summary>
            public OpenCustomizeMatch()
            {

            }

            /// <summary>
            /// Whole-stream read. Inside a Request, field 601 is read length-delimited instead.
            /// </summary>
            public static OpenCustomizeMatch Deserialize(global::System.IO.Stream stream)
            {
                var instance = new OpenCustomizeMatch();
                OpenCustomizeMatch.Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// Reads the varint length and then exactly that many bytes.
            /// </summary>
            public static OpenCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream)
            {
                var instance = new OpenCustomizeMatch();
                OpenCustomizeMatch.DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            /// <summary>
            /// Caller supplies the byte count; the stream must support Position.
            /// </summary>
            public static OpenCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length)
            {
                var instance = new OpenCustomizeMatch();
                OpenCustomizeMatch.DeserializeLength(stream, length, instance);
                return instance;
            }

            /// <summary>
            /// An empty array leaves ReceiveGroup and Message null and all numbers at zero.
            /// </summary>
            public static OpenCustomizeMatch Deserialize(byte[] buffer)
            {
                var instance = new OpenCustomizeMatch();
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    OpenCustomizeMatch.Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Parses into the given instance, so fields absent from the buffer keep their values.
            /// </summary>
            public static OpenCustomizeMatch Deserialize(byte[] buffer, OpenCustomizeMatch instance)
            {
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    OpenCustomizeMatch.Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Matches the four single-byte keys directly and handles field 99 after ReadKey.
            /// Anything else is skipped.
            /// </summary>
            public static OpenCustomizeMatch Deserialize(global::System.IO.Stream stream, OpenCustomizeMatch instance)
            {
                while (true)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        break;

                    switch (keyByte)
                    {
                        case 8:
                            instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                            continue;
                        // 18 is field 2, length-delimited. The GroupInfo merges into ReceiveGroup
                        // when it is already set.
                        case 18:
                            if (instance.ReceiveGroup == null)
                                instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
                            continue;
                        // 26 = 3 << 3 | 2 is field 3, length-delimited, read with ReadString. A
                        // repeated field 3 replaces the earlier string.
                        case 26:
                            instance.Message = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                        // 88 = 11 << 3 | 0 is field 11 as a varint.
                        case 88:
                            instance.Tier = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                            continue;
                    }

                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    switch (key.Field)
                    {
                        case 0:
                            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        // Field 99 is accepted only as a varint, the same as in
                        // RequestOfficialMatch.
                        case 99:
                            if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                            {
                                instance.CurrentLatency = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                                continue;
                            }
                            break;
                        default:
                            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            break;
                    }
                }

                return instance;
            }

            /// <summary>
            /// Used by Request for field 601 when an instance already exists.
            /// </summary>
            public static OpenCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream, OpenCustomizeMatch instance)
            {
                long length = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                return OpenCustomizeMatch.DeserializeLength(stream, (int)length, instance);
            }

            /// <summary>
            /// Bounded form, with the same field dispatch as the unbounded parser.
            /// </summary>
            public static OpenCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length, OpenCustomizeMatch instance)
            {
                long limit = stream.Position + length;
                while (true)
                {
                    if (stream.Position >= limit)
                    {
                        if (stream.Position == limit)
                            break;
                        else
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                    }

                    // End of stream before the limit throws.
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        throw new global::System.IO.EndOfStreamException();

                    // The four single-byte keys here must match the ones in the unbounded parser.
                    switch (keyByte)
                    {
                        case 8:
                            instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                            continue;
                        case 18:
                            if (instance.ReceiveGroup == null)
                                instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
                            continue;
                        case 26:
                            instance.Message = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                        case 88:
                            instance.Tier = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                            continue;
                    }

                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    switch (key.Field)
                    {
                        case 0:
                            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        case 99:
                            if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                            {
                                instance.CurrentLatency = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                                continue;
                            }
                            break;
                        default:
                            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            break;
                    }
                }

                return instance;
            }

            /// <summary>
            /// Writes fields in the order 1, 2, 3, 11, 99. BattleModeType is written before the
            /// ReceiveGroup check, so when ReceiveGroup is null the exception comes after key 8 and
            /// its value have already reached the stream.
            /// </summary>
            public static void Serialize(global::System.IO.Stream stream, OpenCustomizeMatch instance)
            {
                var msTemp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
                /*battleModeType*/
                {
                    stream.WriteByte((byte)8);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.BattleModeType);
                }

                // ReceiveGroup is required by the message definition, so Serialize refuses to
                // write a message without it.
                if (instance.ReceiveGroup == null)
                    throw new global::System.ArgumentNullException("ReceiveGroup", "Required by proto specification.");
                stream.WriteByte((byte)18);
                msTemp.SetLength(0);
                GroupInfo.Serialize(msTemp, instance.ReceiveGroup);
                // The GroupInfo byte count is staged in msTemp and written as the varint prefix
                // ahead of the body.
                uint reqLength = (uint)msTemp.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, reqLength);
                stream.Write(msTemp.GetBuffer(), 0, (int)reqLength);

                // Message is optional: null leaves field 3 out. An empty string still writes key
                // 26 with a zero length, so on read it comes back as an empty string rather than
                // null.
                if (instance.Message != null)
                {
                    stream.WriteByte((byte)26);
                    // The string is encoded as UTF-8 and written with a length prefix, which
                    // ReadString reverses on the read side.
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Message));
                }
                /*tier*/
                {
                    // Tier is always written under key 88, even when it is zero.
                    stream.WriteByte((byte)88);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.Tier);
                }
                /*currentLatency*/
                {
                    // Field 99 uses the two-byte key 152, 6, then the varint value.
                    stream.WriteByte((byte)152);
                    stream.WriteByte((byte)6);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.CurrentLatency);
                }

                global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msTemp);
            }

            /// <summary>
            /// Returns the encoded bytes without a prefix.
            /// </summary>
            public static byte[] SerializeToBytes(OpenCustomizeMatch instance)
            {
                using (var ms = new global::System.IO.MemoryStream())
                {
                    OpenCustomizeMatch.Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            /// <summary>
            /// Writes the varint byte count and then the body produced by SerializeToBytes.
            /// </summary>
            public static void SerializeLengthDelimited(global::System.IO.Stream stream, OpenCustomizeMatch instance)
            {
                byte[] data = OpenCustomizeMatch.SerializeToBytes(instance);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }
            /// <summary>
            /// Field 1, always serialized.
            /// </summary>
            public uint BattleModeType { get; set; }
            /// <summary>
            /// Field 2 and required; Serialize throws while it is null.
            /// </summary>
            public GroupInfo ReceiveGroup { get; set; }
            /// <summary>
            /// Field 3, optional. Null omits the field.
            /// </summary>
            public string Message { get; set; }
            /// <summary>
            /// Field 11, always serialized.
            /// </summary>
            public uint Tier { get; set; }
            /// <summary>
            /// Field 99, always serialized.
            /// </summary>
            public uint CurrentLatency { get; set; }
        }

        /// <summary>
        /// Nested message with five fields: a varint in 1, a required GroupInfo in 2, a uint64
        /// varint in 5, a required string in 6 and a varint in 99. Two fields, ReceiveGroup and
        /// MatchmakingToken, must be non-null to serialize.
        /// </summary>
        [global::System.Serializable]
        public class AttendCustomizeMatch
        {
            /// <summary>
            /// Both required references start null, so a fresh instance cannot be serialized.
            /// </summary>
            public AttendCustomizeMatch()
            {

            }

            /// <summary>
            /// Whole-stream read. Inside a Request, field 602 is read length-delimited.
            /// </summary>
            public static AttendCustomizeMatch Deserialize(global::System.IO.Stream stream)
            {
                var instance = new AttendCustomizeMatch();
                AttendCustomizeMatch.Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// Reads the varint length and then exactly that many bytes.
            /// </summary>
            public static AttendCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream)
            {
                var instance = new AttendCustomizeMatch();
                AttendCustomizeMatch.DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            /// <summary>
            /// Caller supplies the byte count; the stream must support Position.
            /// </summary>
            public static AttendCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length)
            {
                var instance = new AttendCustomizeMatch();
                AttendCustomizeMatch.DeserializeLength(stream, length, instance);
                return instance;
            }

            /// <summary>
            /// An empty array leaves both references null and all numbers at zero.
            /// </summary>
            public static AttendCustomizeMatch Deserialize(byte[] buffer)
            {
                var instance = new AttendCustomizeMatch();
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    AttendCustomizeMatch.Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Parses into the given instance, so fields absent from the buffer keep their values.
            /// </summary>
            public static AttendCustomizeMatch Deserialize(byte[] buffer, AttendCustomizeMatch instance)
            {
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    AttendCustomizeMatch.Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Single-byte keys 8, 18, 40 and 50 are matched directly, and field 99 goes through
            /// ReadKey.
            /// </summary>
            public static AttendCustomizeMatch Deserialize(global::System.IO.Stream stream, AttendCustomizeMatch instance)
            {
                while (true)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        break;

                    switch (keyByte)
                    {
                        case 8:
                            instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                            continue;
                        case 18:
                            if (instance.ReceiveGroup == null)
                                instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
                            continue;
                        // Key 40 is field 5 as a varint, read here as a ulong. The same key byte
                        // is a bool in Join, so it has to be interpreted per message type.
                        case 40:
                            instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        // 50 = 6 << 3 | 2 is field 6, length-delimited, read as a string.
                        case 50:
                            instance.MatchmakingToken = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                    }

                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    switch (key.Field)
                    {
                        case 0:
                            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        // Field 99 is accepted only as a varint.
                        case 99:
                            if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                            {
                                instance.CurrentLatency = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                                continue;
                            }
                            break;
                        default:
                            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            break;
                    }
                }

                return instance;
            }

            /// <summary>
            /// Used by Request for field 602 when an instance already exists.
            /// </summary>
            public static AttendCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream, AttendCustomizeMatch instance)
            {
                long length = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                return AttendCustomizeMatch.DeserializeLength(stream, (int)length, instance);
            }

            /// <summary>
            /// Bounded form, with the same field dispatch as the unbounded parser.
            /// </summary>
            public static AttendCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length, AttendCustomizeMatch instance)
            {
                long limit = stream.Position + length;
                while (true)
                {
                    if (stream.Position >= limit)
                    {
                        if (stream.Position == limit)
                            break;
                        else
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                    }

                    // End of stream before the limit throws.
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        throw new global::System.IO.EndOfStreamException();

                    // The single-byte dispatch here must stay in step with the unbounded parser.
                    switch (keyByte)
                    {
                        case 8:
                            instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                            continue;
                        case 18:
                            if (instance.ReceiveGroup == null)
                                instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
                            continue;
                        case 40:
                            instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 50:
                            instance.MatchmakingToken = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                    }

                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    switch (key.Field)
                    {
                        case 0:
                            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        case 99:
                            if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                            {
                                instance.CurrentLatency = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                                continue;
                            }
                            break;
                        default:
                            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            break;
                    }
                }

                return instance;
            }

            /// <summary>
            /// Writes fields in the order 1, 2, 5, 6, 99. The MatchmakingToken check runs after
            /// fields 1, 2 and 5 have been written, so a null token throws with a partial message
            /// already in the stream.
            /// </summary>
            public static void Serialize(global::System.IO.Stream stream, AttendCustomizeMatch instance)
            {
                var msTemp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
                /*battleModeType*/
                {
                    stream.WriteByte((byte)8);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.BattleModeType);
                }

                // The ReceiveGroup check follows the BattleModeType write, so on this exception
                // key 8 and its value are already in the stream.
                if (instance.ReceiveGroup == null)
                    throw new global::System.ArgumentNullException("ReceiveGroup", "Required by proto specification.");
                stream.WriteByte((byte)18);
                msTemp.SetLength(0);
                GroupInfo.Serialize(msTemp, instance.ReceiveGroup);
                // The GroupInfo byte count is staged in msTemp and written as the prefix.
                uint reqLength = (uint)msTemp.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, reqLength);
                stream.Write(msTemp.GetBuffer(), 0, (int)reqLength);
                /*sequence*/
                {
                    // Sequence is a uint64 written as a varint under key 40, always present.
                    stream.WriteByte((byte)40);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Sequence);
                }

                // A required string: null throws, while an empty string is written as key 50
                // followed by length 0.
                if (instance.MatchmakingToken == null)
                    throw new global::System.ArgumentNullException("MatchmakingToken", "Required by proto specification.");
                stream.WriteByte((byte)50);
                // The string is written as UTF-8 bytes behind a varint length, which ReadString
                // decodes on the read side.
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.MatchmakingToken));
                /*currentLatency*/
                {
                    // Field 99 follows under key bytes 152 and 6.
                    stream.WriteByte((byte)152);
                    stream.WriteByte((byte)6);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.CurrentLatency);
                }

                global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msTemp);
            }

            /// <summary>
            /// Returns the encoded bytes without a prefix.
            /// </summary>
            public static byte[] SerializeToBytes(AttendCustomizeMatch instance)
            {
                using (var ms = new global::System.IO.MemoryStream())
                {
                    AttendCustomizeMatch.Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            /// <summary>
            /// Writes the varint byte count and then the body.
            /// </summary>
            public static void SerializeLengthDelimited(global::System.IO.Stream stream, AttendCustomizeMatch instance)
            {
                byte[] data = AttendCustomizeMatch.SerializeToBytes(instance);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }
            /// <summary>
            /// Field 1, always serialized.
            /// </summary>
            public uint BattleModeType { get; set; }
            /// <summary>
            /// Field 2 and required.
            /// </summary>
            public GroupInfo ReceiveGroup { get; set; }
            /// <summary>
            /// Field 5, a 64-bit varint, always serialized.
            /// </summary>
            public ulong Sequence { get; set; }
            /// <summary>
            /// Field 6 and required.
            /// </summary>
            public string MatchmakingToken { get; set; }
            /// <summary>
            /// Field 99, always serialized.
            /// </summary>
            public uint CurrentLatency { get; set; }
        }

        /// <summary>
        /// Nested message with fields 1, 2, 5 and 6 laid out as in AttendCustomizeMatch, plus a
        /// varint Tier in field 11. It has no field 99, so a field 99 in the input is skipped.
        /// </summary>
        [global::System.Serializable]
        public class CloseCustomizeMatch
        {
            /// <summary>
            /// Both required references start null.
            /// </summary>
            public CloseCustomizeMatch()
            {
           
            }

            /// <summary>
            /// Whole-stream read. Inside a Request, field 603 is read length-delimited.
            /// </summary>
            public static CloseCustomizeMatch Deserialize(global::System.IO.Stream stream)
            {
                var instance = new CloseCustomizeMatch();
                CloseCustomizeMatch.Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// Reads the varint length and then exactly that many bytes.
            /// </summary>
            public static CloseCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream)
            {
                var instance = new CloseCustomizeMatch();
                CloseCustomizeMatch.DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            /// <summary>
            /// Caller supplies the byte count; the stream must support Position.
            /// </summary>
            public static CloseCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length)
            {
                var instance = new CloseCustomizeMatch();
                CloseCustomizeMatch.DeserializeLength(stream, length, instance);
                return instance;
            }

            /// <summary>
            /// An empty array leaves references null and numbers at zero.
            /// </summary>
            public static CloseCustomizeMatch Deserialize(byte[] buffer)
            {
                var instance = new CloseCustomizeMatch();
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    CloseCustomizeMatch.Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Parses into the given instance.
            /// </summary>
            public static CloseCustomizeMatch Deserialize(byte[] buffer, CloseCustomizeMatch instance)
            {
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    CloseCustomizeMatch.Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Five single-byte keys are matched directly. Every other key, including field 99's
            /// two-byte key, is skipped unless its field number is 0.
            /// </summary>
            public static CloseCustomizeMatch Deserialize(global::System.IO.Stream stream, CloseCustomizeMatch instance)
            {
                while (true)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        break;

                    switch (keyByte)
                    {
                        case 8:
                            instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                            continue;
                        case 18:
                            if (instance.ReceiveGroup == null)
                                instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
                            continue;
                        case 40:
                            instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 50:
                            instance.MatchmakingToken = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                        // 88 is field 11 as a varint, assigned to Tier.
                        case 88:
                            instance.Tier = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                            continue;
                    }

                    // Field 99 is not handled here, so CurrentLatency-style data sent to this
                    // message is dropped by SkipKey.
                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    switch (key.Field)
                    {
                        case 0:
                            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        default:
                            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            break;
                    }
                }

                return instance;
            }

            /// <summary>
            /// Used by Request for field 603 when an instance already exists.
            /// </summary>
            public static CloseCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream, CloseCustomizeMatch instance)
            {
                long length = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                return CloseCustomizeMatch.DeserializeLength(stream, (int)length, instance);
            }

            /// <summary>
            /// Bounded form, with the same field dispatch as the unbounded parser.
            /// </summary>
            public static CloseCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length, CloseCustomizeMatch instance)
            {
                long limit = stream.Position + length;
                while (true)
                {
                    if (stream.Position >= limit)
                    {
                        if (stream.Position == limit)
                            break;
                        else
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                    }

                    // End of stream before the limit throws.
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        throw new global::System.IO.EndOfStreamException();

                    // Must match the unbounded parser's key list.
                    switch (keyByte)
                    {
                        case 8:
                            instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                            continue;
                        case 18:
                            if (instance.ReceiveGroup == null)
                                instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
                            continue;
                        case 40:
                            instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 50:
                            instance.MatchmakingToken = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                        case 88:
                            instance.Tier = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                            continue;
                    }

                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    switch (key.Field)
                    {
                        case 0:
                            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        default:
                            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            break;
                    }
                }

                return instance;
            }

            /// <summary>
            /// Writes fields in the order 1, 2, 5, 6, 11. Fields 1 and 2 are already in the stream
            /// when a null MatchmakingToken throws, and a null ReceiveGroup throws after field 1.
            /// </summary>
            public static void Serialize(global::System.IO.Stream stream, CloseCustomizeMatch instance)
            {
                var msTemp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
                /*battleModeType*/
                {
                    stream.WriteByte((byte)8);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.BattleModeType);
                }

                if (instance.ReceiveGroup == null)
                    throw new global::System.ArgumentNullException("ReceiveGroup", "Required by proto specification.");
                // Writes key 18, then the prefix and body staged in msTemp.
                stream.WriteByte((byte)18);
                msTemp.SetLength(0);
                GroupInfo.Serialize(msTemp, instance.ReceiveGroup);
                uint reqLength = (uint)msTemp.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, reqLength);
                stream.Write(msTemp.GetBuffer(), 0, (int)reqLength);
                /*sequence*/
                {
                    // Sequence is always written, as a 64-bit varint.
                    stream.WriteByte((byte)40);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Sequence);
                }

                // A required string: null throws, and an empty string is written with length 0.
                if (instance.MatchmakingToken == null)
                    throw new global::System.ArgumentNullException("MatchmakingToken", "Required by proto specification.");
                stream.WriteByte((byte)50);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.MatchmakingToken));
                /*tier*/
                {
                    // Tier under key 88, written last.
                    stream.WriteByte((byte)88);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.Tier);
                }

                global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msTemp);
            }

            /// <summary>
            /// Returns the encoded bytes without a prefix.
            /// </summary>
            public static byte[] SerializeToBytes(CloseCustomizeMatch instance)
            {
                using (var ms = new global::System.IO.MemoryStream())
                {
                    CloseCustomizeMatch.Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            /// <summary>
            /// Writes the varint byte count and then the body.
            /// </summary>
            public static void SerializeLengthDelimited(global::System.IO.Stream stream, CloseCustomizeMatch instance)
            {
                byte[] data = CloseCustomizeMatch.SerializeToBytes(instance);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }
            /// <summary>
            /// Field 1, always serialized.
            /// </summary>
            public uint BattleModeType { get; set; }
            /// <summary>
            /// Field 2 and required.
            /// </summary>
            public GroupInfo ReceiveGroup { get; set; }
            /// <summary>
            /// Field 5, always serialized.
            /// </summary>
            public ulong Sequence { get; set; }
            /// <summary>
            /// Field 6 and required.
            /// </summary>
            public string MatchmakingToken { get; set; }
            /// <summary>
            /// Field 11, always serialized.
            /// </summary>
            public uint Tier { get; set; }
        }

        /// <summary>
        /// Nested message with fields 1, 2, 5 and 6 only, laid out as in AttendCustomizeMatch but
        /// without a latency field.
        /// </summary>
        [global::System.Serializable]
        public class RejectCustomizeMatch
        {
            /// <summary>
            /// Both required references start null.
            /// </summary>
            public RejectCustomizeMatch()
            {
            }

            /// <summary>
            /// Whole-stream read. Inside a Request, field 604 is read length-delimited.
            /// </summary>
            public static RejectCustomizeMatch Deserialize(global::System.IO.Stream stream)
            {
                var instance = new RejectCustomizeMatch();
                RejectCustomizeMatch.Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// Reads the varint length and then exactly that many bytes.
            /// </summary>
            public static RejectCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream)
            {
                var instance = new RejectCustomizeMatch();
                RejectCustomizeMatch.DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            /// <summary>
            /// Caller supplies the byte count; the stream must support Position.
            /// </summary>
            public static RejectCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length)
            {
                var instance = new RejectCustomizeMatch();
                RejectCustomizeMatch.DeserializeLength(stream, length, instance);
                return instance;
            }

            /// <summary>
            /// An empty array leaves references null and numbers at zero.
            /// </summary>
            public static RejectCustomizeMatch Deserialize(byte[] buffer)
            {
                var instance = new RejectCustomizeMatch();
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    RejectCustomizeMatch.Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Parses into the given instance.
            /// </summary>
            public static RejectCustomizeMatch Deserialize(byte[] buffer, RejectCustomizeMatch instance)
            {
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    RejectCustomizeMatch.Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Keys 8, 18, 40 and 50 are matched directly, and everything else is skipped unless
            /// its field number is 0.
            /// </summary>
            public static RejectCustomizeMatch Deserialize(global::System.IO.Stream stream, RejectCustomizeMatch instance)
            {
                while (true)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        break;

                    switch (keyByte)
                    {
                        case 8:
                            instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                            continue;
                        // Field 2, with GroupInfo merged into ReceiveGroup when it is already set.
                        case 18:
                            if (instance.ReceiveGroup == null)
                                instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
                            continue;
                        case 40:
                            instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 50:
                            instance.MatchmakingToken = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                    }

                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    switch (key.Field)
                    {
                        case 0:
                            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        default:
                            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            break;
                    }
                }

                return instance;
            }

            /// <summary>
            /// Used by Request for field 604 when an instance already exists.
            /// </summary>
            public static RejectCustomizeMatch DeserializeLengthDelimited(global::System.IO.Stream stream, RejectCustomizeMatch instance)
            {
                long length = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                return RejectCustomizeMatch.DeserializeLength(stream, (int)length, instance);
            }

            /// <summary>
            /// Bounded form, with the same field dispatch as the unbounded parser.
            /// </summary>
            public static RejectCustomizeMatch DeserializeLength(global::System.IO.Stream stream, int length, RejectCustomizeMatch instance)
            {
                long limit = stream.Position + length;
                while (true)
                {
                    if (stream.Position >= limit)
                    {
                        if (stream.Position == limit)
                            break;
                        else
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                    }

                    // End of stream before the limit throws.
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        throw new global::System.IO.EndOfStreamException();

                    switch (keyByte)
                    {
                        case 8:
                            instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                            continue;
                        case 18:
                            if (instance.ReceiveGroup == null)
                                instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
                            continue;
                        case 40:
                            instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 50:
                            instance.MatchmakingToken = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                    }

                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    switch (key.Field)
                    {
                        case 0:
                            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        default:
                            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            break;
                    }
                }

                return instance;
            }

            /// <summary>
            /// Writes fields in the order 1, 2, 5, 6. As in the other customize messages, a
            /// required-field exception can come after earlier fields have reached the stream.
            /// </summary>
            public static void Serialize(global::System.IO.Stream stream, RejectCustomizeMatch instance)
            {
                var msTemp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
                /*battleModeType*/
                {
                    stream.WriteByte((byte)8);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)instance.BattleModeType);
                }

                if (instance.ReceiveGroup == null)
                    throw new global::System.ArgumentNullException("ReceiveGroup", "Required by proto specification.");
                // Key 18, then the GroupInfo prefix and body staged in msTemp.
                stream.WriteByte((byte)18);
                msTemp.SetLength(0);
                GroupInfo.Serialize(msTemp, instance.ReceiveGroup);
                uint reqLength = (uint)msTemp.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, reqLength);
                stream.Write(msTemp.GetBuffer(), 0, (int)reqLength);
                /*sequence*/
                {
                    stream.WriteByte((byte)40);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Sequence);
                }

                // A required string: null throws, and an empty string is written as key 50 with a
                // zero length.
                if (instance.MatchmakingToken == null)
                    throw new global::System.ArgumentNullException("MatchmakingToken", "Required by proto specification.");
                stream.WriteByte((byte)50);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.MatchmakingToken));

                global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msTemp);
            }

            /// <summary>
            /// Returns the encoded bytes without a prefix.
            /// </summary>
            public static byte[] SerializeToBytes(RejectCustomizeMatch instance)
            {
                using (var ms = new global::System.IO.MemoryStream())
                {
                    RejectCustomizeMatch.Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            /// <summary>
            /// Writes the varint byte count and then the body.
            /// </summary>
            public static void SerializeLengthDelimited(global::System.IO.Stream stream, RejectCustomizeMatch instance)
            {
                byte[] data = RejectCustomizeMatch.SerializeToBytes(instance);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }
            /// <summary>
            /// Field 1, always serialized.
            /// </summary>
            public uint BattleModeType { get; set; }
            /// <summary>
            /// Field 2 and required.
            /// </summary>
            public GroupInfo ReceiveGroup { get; set; }
            /// <summary>
            /// Field 5, always serialized.
            /// </summary>
            public ulong Sequence { get; set; }
            /// <summary>
            /// Field 6 and required.
            /// </summary>
            public string MatchmakingToken { get; set; }
        }

        /// <summary>
        /// Nested message holding one signed 64-bit value in field 1, sent as a plain varint rather
        /// than zigzag-encoded.
        /// </summary>
        [global::System.Serializable]
        public class Latency
        {
            /// <summary>
            /// SendTime starts at zero, which serializes as the two bytes 8 and 0.
            /// </summary>
            public Latency()
            {
            }

            /// <summary>
            /// Whole-stream read. Inside a Request, field 1000 is read length-delimited.
            /// </summary>
            public static Latency Deserialize(global::System.IO.Stream stream)
            {
                var instance = new Latency();
                Latency.Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// Reads the varint length and then exactly that many bytes.
            /// </summary>
            public static Latency DeserializeLengthDelimited(global::System.IO.Stream stream)
            {
                var instance = new Latency();
                Latency.DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            /// <summary>
            /// Caller supplies the byte count; the stream must support Position.
            /// </summary>
            public static Latency DeserializeLength(global::System.IO.Stream stream, int length)
            {
                var instance = new Latency();
                Latency.DeserializeLength(stream, length, instance);
                return instance;
            }

            /// <summary>
            /// An empty array yields SendTime zero.
            /// </summary>
            public static Latency Deserialize(byte[] buffer)
            {
                var instance = new Latency();
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    Latency.Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Parses into the given instance.
            /// </summary>
            public static Latency Deserialize(byte[] buffer, Latency instance)
            {
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    Latency.Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Only key byte 8 is recognised; any other key is skipped unless its field number is
            /// 0.
            /// </summary>
            public static Latency Deserialize(global::System.IO.Stream stream, Latency instance)
            {
                while (true)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        break;

                    if (keyByte == 8)
                    {
                        // The varint is read as a ulong and reinterpreted as a long, so a negative
                        // value survives the round trip. For example, -1 is sent as
                        // 18446744073709551615 and casts back to -1.
                        instance.SendTime = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }

                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    switch (key.Field)
                    {
                        case 0:
                            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        default:
                            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            break;
                    }
                }

                return instance;
            }

            /// <summary>
            /// Used by Request for field 1000 when LatencyField is already set.
            /// </summary>
            public static Latency DeserializeLengthDelimited(global::System.IO.Stream stream, Latency instance)
            {
                long length = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                return Latency.DeserializeLength(stream, (int)length, instance);
            }

            /// <summary>
            /// Bounded form, with the same field handling as the unbounded parser.
            /// </summary>
            public static Latency DeserializeLength(global::System.IO.Stream stream, int length, Latency instance)
            {
                long limit = stream.Position + length;
                while (true)
                {
                    if (stream.Position >= limit)
                    {
                        if (stream.Position == limit)
                            break;
                        else
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                    }

                    // End of stream before the limit throws.
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        throw new global::System.IO.EndOfStreamException();

                    // Same key-8 handling as the unbounded parser, with the same signed
                    // reinterpretation.
                    if (keyByte == 8)
                    {
                        instance.SendTime = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }

                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    switch (key.Field)
                    {
                        case 0:
                            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        default:
                            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            break;
                    }
                }

                return instance;
            }

            /// <summary>
            /// Writes key 8 and SendTime as a varint.
            /// </summary>
            public static void Serialize(global::System.IO.Stream stream, Latency instance)
            {
                var msTemp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
                /*sendTime*/
                {
                    stream.WriteByte((byte)8);
                    // The cast keeps all 64 bits, so any negative SendTime is written as a
                    // ten-byte varint, while small positive values take one to a few bytes.
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.SendTime);
                }

                global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msTemp);
            }

            /// <summary>
            /// Returns the encoded bytes without a prefix.
            /// </summary>
            public static byte[] SerializeToBytes(Latency instance)
            {
                using (var ms = new global::System.IO.MemoryStream())
                {
                    Latency.Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            /// <summary>
            /// Writes the varint byte count and then the body; a zero SendTime gives 2, 8, 0.
            /// </summary>
            public static void SerializeLengthDelimited(global::System.IO.Stream stream, Latency instance)
            {
                byte[] data = Latency.SerializeToBytes(instance);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }
            /// <summary>
            /// Field 1, always serialized, including when it is zero or negative.
            /// </summary>
            public long SendTime { get; set; }
        }

    }
}
