/*
 * Encodes and decodes a request message and its three nested message kinds in the protocol buffers
 * wire format, using the SilentOrbit ProtocolParser helpers for varints, keys and skipping. Each
 * class can bound its input in three ways: read to the end of the stream, read a varint length
 * prefix, or take an explicit length. Every convenience overload creates or wraps an instance and
 * passes it to one of those three loops. Decoding matches common key bytes directly, parses any
 * other key, skips unknown fields, and merges nested messages into a child object that is already
 * set. Encoding writes each field's key and then its value, staging nested messages in a pooled
 * MemoryStream from ProtocolParser.Stack so that their length can be written before their bytes.
 */
using System.IO;

namespace MessageProtocol
{
    /// <summary>
    /// Top-level message with the packet type in field 1 and the Join, Chatting and Latency
    /// messages in fields 101, 201 and 1000. The code does not require that only one nested field
    /// be set, and decoding fills in whichever fields appear.
    /// </summary>
    [global::System.Serializable]
    public class Request
    {

        /// <summary>
        /// Leaves every nested field null and PacketType at its default value, which Serialize
        /// still writes out as field 1.
        /// </summary>
        public Request() {}
        

        /// <summary>
        /// Reads fields until the stream reports its end, so the stream must hold this one message
        /// and nothing after it. Use the length-delimited form when several messages follow one
        /// another.
        /// </summary>
        public static Request Deserialize(Stream stream)
        {
            var instance = new Request();
            Request.Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// Expects a varint byte count before the message body, in the layout that
        /// SerializeLengthDelimited writes.
        /// </summary>
        public static Request DeserializeLengthDelimited(Stream stream)
        {
            var instance = new Request();
            Request.DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        /// <summary>
        /// The caller supplies the byte count instead of a prefix. The stream must support
        /// Position, because the bound is computed from it.
        /// </summary>
        public static Request DeserializeLength(Stream stream, int length)
        {
            var instance = new Request();
            Request.DeserializeLength(stream, length, instance);
            return instance;
        }

        /// <summary>
        /// Wraps the array in a MemoryStream so the whole array decodes as one message. An empty
        /// array yields a new Request with default values and all nested fields null.
        /// </summary>
        public static Request Deserialize(byte[] buffer)
        {
            var instance = new Request();
            using (var ms = new MemoryStream(buffer))
                Request.Deserialize(ms, instance);
            return instance;
        }
        
        /// <summary>
        /// Decodes into a caller-supplied instance. Fields absent from buffer keep their current
        /// values, and nested messages present in buffer merge into the existing children.
        /// </summary>
        public static Request Deserialize(byte[] buffer, Request instance)
        {
            using(var ms = new MemoryStream(buffer))
                Request.Deserialize(ms, instance);
            return instance;
        }
        
        /// <summary>
        /// ReadByte returning -1 is the only normal exit from this loop. The same parse body
        /// appears again in the two bounded variants below, so a change to how one field is handled
        /// has to be made in all three.
        /// </summary>
        public static Request Deserialize(Stream stream, Request instance)
        {
            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;
                
                // Key byte 8 is (1 << 3) | 0, meaning field 1 with the varint wire type. It is the
                // one-byte key for PacketType and is handled here without calling ReadKey.
                if (keyByte == 8)
                {
                    // The varint is read as 64 bits and narrowed to int before the enum cast.
                    // Nothing checks that the result names a defined PacketType member.
                    instance.PacketType = (PacketType)(int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                    continue;
                }
                
                // ReadKey takes the first byte, which has already been consumed, and reads any
                // continuation bytes. Fields 101, 201 and 1000 always need continuation bytes
                // because their keys are above 127.
                var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                switch (key.Field)
                {
                    // Field number 0 is not valid in the wire format, so reaching it means the
                    // stream is misaligned or corrupt.
                    case 0:
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                    // Field 101 is the Join child. An existing JoinField is updated in place, so a
                    // repeated occurrence merges into it instead of replacing it.
                    case 101:
                        if (key.WireType == SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                        {
                            if(instance.JoinField == null)
                                instance.JoinField = Request.Join.DeserializeLengthDelimited(stream);
                            else
                                Request.Join.DeserializeLengthDelimited(stream, instance.JoinField);
                        }
                        break;
                    // Field 201 carries the Chatting child and is merged in the same way as Join.
                    case 201:
                        if (key.WireType == SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                        {
                            if(instance.ChattingField == null)
                                instance.ChattingField = Request.Chatting.DeserializeLengthDelimited(stream);
                            else
                                Request.Chatting.DeserializeLengthDelimited(stream, instance.ChattingField);
                        }
                        break;
                    // Field 1000 carries the Latency child and is merged in the same way.
                    case 1000:
                        if (key.WireType == SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                        {
                            if(instance.LatencyField == null)
                                instance.LatencyField = Request.Latency.DeserializeLengthDelimited(stream);
                            else
                                Request.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
                        }
                        break;
                    // Unknown field numbers are skipped according to their wire type, so extra
                    // fields in the input do not stop decoding.
                    default:
                        SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        break;
                }
            }
            
            
            return instance;
        }
        
        /// <summary>
        /// Reads a varint byte count, then parses fields until Position reaches the position after
        /// the prefix plus that count. For example, a prefix of 5 read from offset 0 leaves
        /// Position at 1, so limit is 6 and the loop stops after six bytes in total.
        /// </summary>
        public static Request DeserializeLengthDelimited(Stream stream, Request instance)
        {
            long limit = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while (stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                // Unlike the unbounded form, running out of bytes before limit is an error,
                // because the prefix promised more data.
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();
                
                if (keyByte == 8)
                {
                    instance.PacketType = (PacketType)(int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                    continue;
                }
                
                var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                switch (key.Field)
                {
                    case 0:
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                    case 101:
                        if (key.WireType == SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                        {
                            if(instance.JoinField == null)
                                instance.JoinField = Request.Join.DeserializeLengthDelimited(stream);
                            else
                                Request.Join.DeserializeLengthDelimited(stream, instance.JoinField);
                        }
                        break;
                    case 201:
                        if (key.WireType == SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                        {
                            if(instance.ChattingField == null)
                                instance.ChattingField = Request.Chatting.DeserializeLengthDelimited(stream);
                            else
                                Request.Chatting.DeserializeLengthDelimited(stream, instance.ChattingField);
                        }
                        break;
                    case 1000:
                        if (key.WireType == SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                        {
                            if(instance.LatencyField == null)
                                instance.LatencyField = Request.Latency.DeserializeLengthDelimited(stream);
                            else
                                Request.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
                        }
                        break;
                    default:
                        SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        break;
                }
            }
            
            // A field whose bytes run past limit leaves Position beyond it. This check rejects
            // that case instead of returning a message that consumed part of whatever follows.
            if (stream.Position != limit)
                throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
            
            return instance;
        }
        
        /// <summary>
        /// Works like the length-delimited form, but the byte count comes from length. A length of
        /// 0 reads nothing and returns instance unchanged.
        /// </summary>
        public static Request DeserializeLength(Stream stream, int length, Request instance)
        {
            long limit = stream.Position + length;
            while (stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();
                
                if (keyByte == 8)
                {
                    instance.PacketType = (PacketType)(int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                    continue;
                }
                
                var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                switch (key.Field)
                {
                    case 0:
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                    case 101:
                        if (key.WireType == SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                        {
                            if(instance.JoinField == null)
                                instance.JoinField = Request.Join.DeserializeLengthDelimited(stream);
                            else
                                Request.Join.DeserializeLengthDelimited(stream, instance.JoinField);
                        }
                        break;
                    case 201:
                        if (key.WireType == SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                        {
                            if(instance.ChattingField == null)
                                instance.ChattingField = Request.Chatting.DeserializeLengthDelimited(stream);
                            else
                                Request.Chatting.DeserializeLengthDelimited(stream, instance.ChattingField);
                        }
                        break;
                    case 1000:
                        if (key.WireType == SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                        {
                            if(instance.LatencyField == null)
                                instance.LatencyField = Request.Latency.DeserializeLengthDelimited(stream);
                            else
                                Request.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
                        }
                        break;
                    default:
                        SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        break;
                }
            }
            
            if (stream.Position != limit)
                throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
            
            return instance;
        }
        
        /// <summary>
        /// Writes fields in number order: PacketType always, then each nested message only when its
        /// property is non-null. Each nested message is first serialized into a scratch stream so
        /// its byte length is known and can be written as a varint ahead of the bytes.
        /// </summary>
        public static void Serialize(Stream stream, Request instance)
        {
            // This stream is borrowed from ProtocolParser.Stack and pushed back at the end. While
            // it is held, the nested Serialize calls borrow their own streams from the same stack.
            var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
            
            // Key 8 is field 1 with the varint type. It is written even when PacketType is at its
            // default, so every encoded Request is at least two bytes long: the key plus one
            // varint byte.
            stream.WriteByte(8);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.PacketType);
            
            if (instance.JoinField != null)
            {
                // The bytes 170, 6 are the varint of key 810, which is (101 << 3) | 2. 810 & 0x7F
                // = 42, setting the continuation bit gives 170, and 810 >> 7 = 6.
                stream.WriteByte(170);
                stream.WriteByte(6);
                // Truncating the reused stream drops any bytes left over from an earlier field or
                // an earlier call.
                msField.SetLength(0);
                Request.Join.Serialize(msField, instance.JoinField);
                var n = (uint)msField.Length;
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, n);
                // GetBuffer returns the stream's internal array, which can be longer than the data
                // written, so only the first n bytes are copied.
                stream.Write(msField.GetBuffer(), 0, (int)n);
            }
            
            if (instance.ChattingField != null)
            {
                // The bytes 202, 12 encode key 1610, which is (201 << 3) | 2. 1610 & 0x7F = 74,
                // adding 128 gives 202, and 1610 >> 7 = 12.
                stream.WriteByte(202);
                stream.WriteByte(12);
                msField.SetLength(0);
                Request.Chatting.Serialize(msField, instance.ChattingField);
                var n = (uint)msField.Length;
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, n);
                stream.Write(msField.GetBuffer(), 0, (int)n);
            }
            
            if (instance.LatencyField != null)
            {
                // The bytes 194, 62 encode key 8002, which is (1000 << 3) | 2. 8002 & 0x7F = 66,
                // adding 128 gives 194, and 8002 >> 7 = 62.
                stream.WriteByte(194);
                stream.WriteByte(62);
                msField.SetLength(0);
                Request.Latency.Serialize(msField, instance.LatencyField);
                var n = (uint)msField.Length;
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, n);
                stream.Write(msField.GetBuffer(), 0, (int)n);
            }
            SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
        }
        
        /// <summary>
        /// Serializes into a fresh MemoryStream, and ToArray copies out exactly the bytes that were
        /// written.
        /// </summary>
        public static byte[] SerializeToBytes(Request instance)
        {
            using(var ms = new MemoryStream())
            {
                Request.Serialize(ms, instance);
                return ms.ToArray();
            }
        }
        
        /// <summary>
        /// Serializes to an array first so the length is known, then writes that length as a varint
        /// prefix followed by the body. A 3-byte body becomes the byte 3 followed by the body,
        /// which is the layout DeserializeLengthDelimited expects.
        /// </summary>
        public static void SerializeLengthDelimited(Stream stream, Request instance)
        {
            byte[] buffer = Request.SerializeToBytes(instance);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
        
        /// <summary>
        /// Carried in field 1. Decoding overwrites it at each occurrence, so the last value in the
        /// stream wins.
        /// </summary>
        public PacketType PacketType {get;set;}
        
        /// <summary>
        /// Field 101. Null means absent, and a null value is not written.
        /// </summary>
        public Request.Join JoinField {get;set;}
        
        /// <summary>
        /// Field 201. Null means absent, and a null value is not written.
        /// </summary>
        public Request.Chatting ChattingField {get;set;}
        
        /// <summary>
        /// Field 1000. Null means absent, and a null value is not written.
        /// </summary>
        public Request.Latency LatencyField {get;set;}
        /// <summary>
        /// Nested message for Request field 101, holding a group (field 2), a sequence number
        /// (field 3) and an auto-assign flag (field 5). Serialize writes all three and requires
        /// JoinGroup to be non-null.
        /// </summary>
        [global::System.Serializable]
        public class Join
        {

            public Join() {}
            
            

            /// <summary>
            /// Reads up to the end of the stream, with the same framing rules as
            /// Request.Deserialize(Stream).
            /// </summary>
            public static Join Deserialize(Stream stream)
            {
                var instance = new Join();
                Request.Join.Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// Expects a varint length prefix before the body.
            /// </summary>
            public static Join DeserializeLengthDelimited(Stream stream)
            {
                var instance = new Join();
                Request.Join.DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            /// <summary>
            /// Bounded by a caller-given byte count instead of a prefix.
            /// </summary>
            public static Join DeserializeLength(Stream stream, int length)
            {
                var instance = new Join();
                Request.Join.DeserializeLength(stream, length, instance);
                return instance;
            }

            /// <summary>
            /// An empty array decodes to a Join whose JoinGroup is null, which Serialize would
            /// reject until it is set.
            /// </summary>
            public static Join Deserialize(byte[] buffer)
            {
                var instance = new Join();
                using (var ms = new MemoryStream(buffer))
                    Request.Join.Deserialize(ms, instance);
                return instance;
            }
            
            /// <summary>
            /// Merges buffer into the given instance, so fields not present in buffer keep their
            /// values.
            /// </summary>
            public static Join Deserialize(byte[] buffer, Join instance)
            {
                using(var ms = new MemoryStream(buffer))
                    Request.Join.Deserialize(ms, instance);
                return instance;
            }
            
            /// <summary>
            /// Matches whole key bytes: 18 is field 2 length-delimited, 24 is field 3 varint, and
            /// 40 is field 5 varint. A known field number sent with another wire type does not
            /// match here, so it falls through to ReadKey and is skipped like an unknown field.
            /// </summary>
            public static Join Deserialize(Stream stream, Request.Join instance)
            {
                while (true)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        break;
                    
                    switch (keyByte)
                    {
                        case 18:
                            // An existing JoinGroup is updated in place, so a second field 2
                            // merges into the first.
                            if(instance.JoinGroup == null)
                                instance.JoinGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.JoinGroup);
                            continue;
                        case 24:
                            // A later field 3 replaces the earlier CurrentSequence value; sequence
                            // numbers are not accumulated.
                            instance.CurrentSequence = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                            continue;
                        case 40:
                            instance.ChannelAutoAssign = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
                            continue;
                    }
                    
                    // Key bytes not matched above are parsed here and then skipped, including the
                    // first byte of a multi-byte key.
                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    if (key.Field == 0)
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                    SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                }
                
                
                return instance;
            }
            
            /// <summary>
            /// Bounded by a varint length prefix. The limit and the end-of-loop overrun check work
            /// as in Request.DeserializeLengthDelimited.
            /// </summary>
            public static Join DeserializeLengthDelimited(Stream stream, Request.Join instance)
            {
                // Widening to long before adding Position keeps a prefix near the top of the uint
                // range from wrapping.
                long limit = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                limit += stream.Position;
                while (stream.Position < limit)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        throw new global::System.IO.EndOfStreamException();
                    
                    switch (keyByte)
                    {
                        case 18:
                            if(instance.JoinGroup == null)
                                instance.JoinGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.JoinGroup);
                            continue;
                        case 24:
                            instance.CurrentSequence = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                            continue;
                        case 40:
                            instance.ChannelAutoAssign = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
                            continue;
                    }
                    
                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    if (key.Field == 0)
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                    SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                }
                
                if (stream.Position != limit)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                
                return instance;
            }
            
            /// <summary>
            /// Bounded by the given length. Bytes past Position plus length are left unread for the
            /// caller.
            /// </summary>
            public static Join DeserializeLength(Stream stream, int length, Request.Join instance)
            {
                long limit = stream.Position + length;
                while (stream.Position < limit)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        throw new global::System.IO.EndOfStreamException();
                    
                    switch (keyByte)
                    {
                        case 18:
                            if(instance.JoinGroup == null)
                                instance.JoinGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.JoinGroup);
                            continue;
                        case 24:
                            instance.CurrentSequence = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                            continue;
                        case 40:
                            instance.ChannelAutoAssign = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
                            continue;
                    }
                    
                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    if (key.Field == 0)
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                    SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                }
                
                if (stream.Position != limit)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                
                return instance;
            }
            
            /// <summary>
            /// Writes fields 2, 3 and 5 in that order. The null check on JoinGroup comes before any
            /// write, so a missing group throws ArgumentNullException with nothing written to
            /// stream.
            /// </summary>
            public static void Serialize(Stream stream, Request.Join instance)
            {
                var msField_JoinGroup = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
                if (instance.JoinGroup == null)
                    throw new global::System.ArgumentNullException("JoinGroup", "Required by proto specification.");
                // 18 is (2 << 3) | 2. The group is staged in the scratch stream so its length can
                // be written before it.
                stream.WriteByte(18);
                msField_JoinGroup.SetLength(0);
                MessageProtocol.GroupInfo.Serialize(msField_JoinGroup, instance.JoinGroup);
                var n = (uint)msField_JoinGroup.Length;
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, n);
                stream.Write(msField_JoinGroup.GetBuffer(), 0, (int)n);
                
                // 24 is (3 << 3) | 0. Fields 3 and 5 are always written, even when they are zero
                // or false.
                stream.WriteByte(24);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.CurrentSequence);
                
                // 40 is (5 << 3) | 0, the varint key for the flag.
                stream.WriteByte(40);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.ChannelAutoAssign);
                SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField_JoinGroup);
            }
            
            public static byte[] SerializeToBytes(Request.Join instance)
            {
                using(var ms = new MemoryStream())
                {
                    Request.Join.Serialize(ms, instance);
                    return ms.ToArray();
                }
            }
            
            public static void SerializeLengthDelimited(Stream stream, Request.Join instance)
            {
                // Serializing to an array first gives the exact body length for the prefix.
                byte[] buffer = Request.Join.SerializeToBytes(instance);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
                stream.Write(buffer, 0, buffer.Length);
            }
            
            /// <summary>
            /// Required for encoding: Serialize throws if it is null.
            /// </summary>
            public GroupInfo JoinGroup {get;set;}
            
            /// <summary>
            /// Field 3 is written on every Serialize, so a value of 0 is sent explicitly rather
            /// than omitted.
            /// </summary>
            public uint CurrentSequence {get;set;}
            
            public bool ChannelAutoAssign {get;set;}
        }
        
        /// <summary>
        /// Nested message for Request field 201, holding the sender (field 1), the target group
        /// (field 2) and the text (field 4). All three are required when encoding.
        /// </summary>
        [global::System.Serializable]
        public class Chatting
        {

            public Chatting() {}
            
            
            

            /// <summary>
            /// Reads up to the end of the stream, so the stream must contain only this message.
            /// </summary>
            public static Chatting Deserialize(Stream stream)
            {
                var instance = new Chatting();
                Request.Chatting.Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// Expects a varint length prefix before the body.
            /// </summary>
            public static Chatting DeserializeLengthDelimited(Stream stream)
            {
                var instance = new Chatting();
                Request.Chatting.DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            public static Chatting DeserializeLength(Stream stream, int length)
            {
                var instance = new Chatting();
                Request.Chatting.DeserializeLength(stream, length, instance);
                return instance;
            }

            /// <summary>
            /// An empty array yields a Chatting with all three required fields null, so it cannot
            /// be serialized until they are set.
            /// </summary>
            public static Chatting Deserialize(byte[] buffer)
            {
                var instance = new Chatting();
                using (var ms = new MemoryStream(buffer))
                    Request.Chatting.Deserialize(ms, instance);
                return instance;
            }
            
            public static Chatting Deserialize(byte[] buffer, Chatting instance)
            {
                using(var ms = new MemoryStream(buffer))
                    Request.Chatting.Deserialize(ms, instance);
                return instance;
            }
            
            /// <summary>
            /// Key bytes 10, 18 and 34 are fields 1, 2 and 4, each length-delimited. Any other wire
            /// type for these numbers reaches the fallback below and is skipped.
            /// </summary>
            public static Chatting Deserialize(Stream stream, Request.Chatting instance)
            {
                while (true)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        break;
                    
                    switch (keyByte)
                    {
                        case 10:
                            // Existing Sender and ReceiveGroup objects are updated in place, so
                            // repeated fields merge instead of replacing them.
                            if(instance.Sender == null)
                                instance.Sender = MessageProtocol.User.DeserializeLengthDelimited(stream);
                            else
                                MessageProtocol.User.DeserializeLengthDelimited(stream, instance.Sender);
                            continue;
                        case 18:
                            if(instance.ReceiveGroup == null)
                                instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
                            continue;
                        case 34:
                            // ReadString reads a length-prefixed string. A repeated field 4
                            // replaces the earlier text rather than appending to it.
                            instance.Message = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                    }
                    
                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    if (key.Field == 0)
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                    SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                }
                
                
                return instance;
            }
            
            /// <summary>
            /// Same parse as the unbounded form, limited by a varint byte count and checked for
            /// overrun at the end.
            /// </summary>
            public static Chatting DeserializeLengthDelimited(Stream stream, Request.Chatting instance)
            {
                long limit = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                limit += stream.Position;
                while (stream.Position < limit)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        throw new global::System.IO.EndOfStreamException();
                    
                    switch (keyByte)
                    {
                        case 10:
                            if(instance.Sender == null)
                                instance.Sender = MessageProtocol.User.DeserializeLengthDelimited(stream);
                            else
                                MessageProtocol.User.DeserializeLengthDelimited(stream, instance.Sender);
                            continue;
                        case 18:
                            if(instance.ReceiveGroup == null)
                                instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
                            continue;
                        case 34:
                            instance.Message = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                    }
                    
                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    if (key.Field == 0)
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                    SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                }
                
                if (stream.Position != limit)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                
                return instance;
            }
            
            /// <summary>
            /// Limited by an explicit length rather than a prefix. The final Position check rejects
            /// a field that runs past it.
            /// </summary>
            public static Chatting DeserializeLength(Stream stream, int length, Request.Chatting instance)
            {
                long limit = stream.Position + length;
                while (stream.Position < limit)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        throw new global::System.IO.EndOfStreamException();
                    
                    switch (keyByte)
                    {
                        case 10:
                            if(instance.Sender == null)
                                instance.Sender = MessageProtocol.User.DeserializeLengthDelimited(stream);
                            else
                                MessageProtocol.User.DeserializeLengthDelimited(stream, instance.Sender);
                            continue;
                        case 18:
                            if(instance.ReceiveGroup == null)
                                instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
                            else
                                MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
                            continue;
                        case 34:
                            instance.Message = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                    }
                    
                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    if (key.Field == 0)
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                    SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                }
                
                if (stream.Position != limit)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                
                return instance;
            }
            
            /// <summary>
            /// Writes Sender, ReceiveGroup and Message in that order, and each is required. The
            /// null checks run between writes, so a null ReceiveGroup or Message throws after the
            /// earlier fields have already reached stream, leaving a partial message there.
            /// </summary>
            public static void Serialize(Stream stream, Request.Chatting instance)
            {
                // One scratch stream serves both nested messages and is truncated before each use.
                var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
                if (instance.Sender == null)
                    throw new global::System.ArgumentNullException("Sender", "Required by proto specification.");
                stream.WriteByte(10);
                msField.SetLength(0);
                MessageProtocol.User.Serialize(msField, instance.Sender);
                // The length is taken before the next SetLength(0) clears the stream for the
                // group.
                var senderLength = (uint)msField.Length;
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, senderLength);
                stream.Write(msField.GetBuffer(), 0, (int)senderLength);
                
                if (instance.ReceiveGroup == null)
                    throw new global::System.ArgumentNullException("ReceiveGroup", "Required by proto specification.");
                stream.WriteByte(18);
                msField.SetLength(0);
                MessageProtocol.GroupInfo.Serialize(msField, instance.ReceiveGroup);
                var groupLength = (uint)msField.Length;
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, groupLength);
                stream.Write(msField.GetBuffer(), 0, (int)groupLength);
                
                if (instance.Message == null)
                    throw new global::System.ArgumentNullException("Message", "Required by proto specification.");
                stream.WriteByte(34);
                // Message is encoded as UTF-8 and written as length-prefixed bytes. "hé" becomes 3
                // bytes, so the prefix counts bytes, not characters.
                var bytes = global::System.Text.Encoding.UTF8.GetBytes(instance.Message);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, bytes);
                SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
            }
            
            public static byte[] SerializeToBytes(Request.Chatting instance)
            {
                using(var ms = new MemoryStream())
                {
                    Request.Chatting.Serialize(ms, instance);
                    return ms.ToArray();
                }
            }
            
            public static void SerializeLengthDelimited(Stream stream, Request.Chatting instance)
            {
                byte[] buffer = Request.Chatting.SerializeToBytes(instance);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
                stream.Write(buffer, 0, buffer.Length);
            }
            
            /// <summary>
            /// Field 1, required when encoding.
            /// </summary>
            public User Sender {get;set;}
            
            /// <summary>
            /// Field 2, required when encoding.
            /// </summary>
            public GroupInfo ReceiveGroup {get;set;}
            
            /// <summary>
            /// Field 4, required when encoding. An empty string is allowed and encodes as a zero
            /// length.
            /// </summary>
            public string Message {get;set;}
        }
        
        /// <summary>
        /// Nested message for Request field 1000, holding a single varint time value in field 1.
        /// </summary>
        [global::System.Serializable]
        public class Latency
        {

            public Latency() {}
            
            

            public static Latency Deserialize(Stream stream)
            {
                var instance = new Latency();
                Request.Latency.Deserialize(stream, instance);
                return instance;
            }

            public static Latency DeserializeLengthDelimited(Stream stream)
            {
                var instance = new Latency();
                Request.Latency.DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            public static Latency DeserializeLength(Stream stream, int length)
            {
                var instance = new Latency();
                Request.Latency.DeserializeLength(stream, length, instance);
                return instance;
            }

            /// <summary>
            /// An empty array yields a Latency with SendTime 0.
            /// </summary>
            public static Latency Deserialize(byte[] buffer)
            {
                var instance = new Latency();
                using (var ms = new MemoryStream(buffer))
                    Request.Latency.Deserialize(ms, instance);
                return instance;
            }
            
            public static Latency Deserialize(byte[] buffer, Latency instance)
            {
                using(var ms = new MemoryStream(buffer))
                    Request.Latency.Deserialize(ms, instance);
                return instance;
            }
            
            /// <summary>
            /// Key 8 is field 1 varint and is read into SendTime. Every other key is parsed and
            /// skipped.
            /// </summary>
            public static Latency Deserialize(Stream stream, Request.Latency instance)
            {
                while (true)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        break;
                    
                    if (keyByte == 8)
                    {
                        // The 64-bit varint is reinterpreted as signed. A SendTime of -1 is
                        // written as ulong 18446744073709551615 and reads back as -1.
                        instance.SendTime = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    
                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    if (key.Field == 0)
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                    SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                }
                
                
                return instance;
            }
            
            /// <summary>
            /// Bounded by a varint length prefix and checked for overrun after the loop, as in the
            /// other message types.
            /// </summary>
            public static Latency DeserializeLengthDelimited(Stream stream, Request.Latency instance)
            {
                long limit = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                limit += stream.Position;
                while (stream.Position < limit)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        throw new global::System.IO.EndOfStreamException();
                    
                    if (keyByte == 8)
                    {
                        instance.SendTime = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    
                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    if (key.Field == 0)
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                    SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                }
                
                if (stream.Position != limit)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                
                return instance;
            }
            
            /// <summary>
            /// Bounded by the given length and checked for overrun after the loop.
            /// </summary>
            public static Latency DeserializeLength(Stream stream, int length, Request.Latency instance)
            {
                long limit = stream.Position + length;
                while (stream.Position < limit)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        throw new global::System.IO.EndOfStreamException();
                    
                    if (keyByte == 8)
                    {
                        instance.SendTime = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    
                    var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    if (key.Field == 0)
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                    SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                }
                
                if (stream.Position != limit)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                
                return instance;
            }
            
            /// <summary>
            /// Writes field 1 every time, including when SendTime is 0, so the body is never empty.
            /// </summary>
            public static void Serialize(Stream stream, Request.Latency instance)
            {
                var msField_SendTime = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
                
                stream.WriteByte(8);
                // Casting to ulong keeps the bit pattern, so a negative value becomes a ten-byte
                // varint (64 bits in 7-bit groups) and comes back unchanged through the long cast
                // when decoded.
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.SendTime);
                SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField_SendTime);
            }
            
            public static byte[] SerializeToBytes(Request.Latency instance)
            {
                using(var ms = new MemoryStream())
                {
                    Request.Latency.Serialize(ms, instance);
                    return ms.ToArray();
                }
            }
            
            public static void SerializeLengthDelimited(Stream stream, Request.Latency instance)
            {
                // The body is built first so its exact size can be written as the prefix.
                byte[] buffer = Request.Latency.SerializeToBytes(instance);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
                stream.Write(buffer, 0, buffer.Length);
            }
            
            /// <summary>
            /// Sent as a plain varint with no zigzag step, so small negative values take ten bytes
            /// on the wire.
            /// </summary>
            public long SendTime {get;set;}
        }
        
    }
}
