/*
 * Reads and writes matchmaking response messages in the protocol buffers wire format, using the
 * SilentOrbit ProtocolParser helpers for varints, keys and strings. Response is the outer
 * envelope: it always carries a PacketType in field 1 and holds at most one instance of each of
 * eight nested message kinds, each under its own field number and written with a length prefix.
 * Every type offers the same family of static methods: Deserialize reads until the stream ends,
 * DeserializeLengthDelimited reads a varint length and hands off to DeserializeLength, which reads
 * exactly that many bytes, and Serialize writes the fields in ascending field order. A nested
 * message is serialized into a scratch MemoryStream popped from ProtocolParser.Stack, so its
 * length can be written before its bytes, and the stream is pushed back at the end. Join refers
 * back to Response through its list of records, so reading and writing can recurse through these
 * types.
 */
using SilentOrbit.ProtocolBuffers;
using System;
using System.IO;
namespace MatchmakingProtocol
{
	[global::System.Serializable]
	public partial class Response
	{
		/// <summary>
		/// Leaves PacketType at the enum's zero value and every nested message property null; the
		/// static Deserialize overloads start from this empty state and fill in only the fields
		/// they find.
		/// </summary>
		public Response() {}
		
		/// <summary>
		/// Treats the whole remaining stream as one message with no length prefix, so it only suits
		/// a stream that holds exactly this message; anything after it would be parsed as more
		/// fields of the same Response.
		/// </summary>
		public static Response Deserialize(Stream stream)
		{
			var instance = new Response();
			Deserialize(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// Counterpart of SerializeLengthDelimited: reads a varint length first and then exactly
		/// that many bytes, leaving the stream positioned at whatever follows, which makes it the
		/// overload for several messages sent back to back.
		/// </summary>
		public static Response DeserializeLengthDelimited(Stream stream)
		{
			Response instance = new Response();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// For callers that already know the byte count; the stream must support Position because
		/// the bounded reader computes an absolute stop position from it.
		/// </summary>
		public static Response DeserializeLength(Stream stream, int length)
		{
			Response instance = new Response();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		/// <summary>
		/// Wraps the array in a MemoryStream and reads it to the end, so the array must contain one
		/// whole message and nothing else; the stream is disposed before the result is returned.
		/// </summary>
		public static Response Deserialize(byte[] buffer)
		{
			var instance = new Response();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Merges into an existing object instead of creating one: scalar fields found in the
		/// buffer overwrite the current values, nested messages already present are merged into
		/// rather than replaced, and fields absent from the buffer keep whatever the instance held.
		/// </summary>
		public static Response Deserialize(byte[] buffer, Response instance)
		{
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Core unbounded reader. Each pass reads one key, dispatches on the field number and
		/// consumes that field's value, so fields may arrive in any order and a field that appears
		/// twice is applied twice: PacketType ends with the last value, nested messages are merged.
		/// </summary>
		public static Response Deserialize(Stream stream, Response instance)
		{ 
			while(true)
			{
				// ReadByte returns -1 at the end of the stream; for this unbounded overload that
				// is the normal way the message ends, whereas DeserializeLength treats the same
				// result as an error.
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				// Key byte 8 is (1 << 3) | 0, field 1 with varint wire type, which fits in one
				// byte and is handled before any key decoding. The varint is cast straight to the
				// enum, and C# enum casts do not check the value, so a number with no named member
				// is kept as it is.
				if (keyByte == 8) {
					instance.PacketType = (global::MatchmakingProtocol.PacketType)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
					continue;
				}
				
				// ReadKey takes the byte already read and pulls any continuation bytes. All
				// remaining fields here have numbers of 16 or more, so their keys never fit in one
				// byte; field 101 with wire type 2 gives key 810, which arrives as the two varint
				// bytes 170 and 6.
				var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
				switch (key.Field)
				{
					// No protocol buffers field may use number 0, so a zero field number means the
					// reader is out of step with the data, for example after a corrupt length, and
					// continuing would only produce garbage.
					case 0: throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					
				default:
						// Fields this class does not know are skipped according to their wire
						// type, so a sender that adds fields does not break this reader; the value
						// is discarded and Serialize will not write it back.
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
						case 101:
							if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
								break;
							// If JoinField already exists, for instance when merging through the
							// instance overloads or when field 101 appears twice, the new bytes
							// are merged into it, which appends to its MatchmakingRecordList
							// instead of replacing the list.
							if (instance.JoinField == null)
								instance.JoinField = global::MatchmakingProtocol.Response.Join.DeserializeLengthDelimited (stream);
							else
								global::MatchmakingProtocol.Response.Join.DeserializeLengthDelimited (stream, instance.JoinField);
							continue;
						// Fields 501 and 502 follow the same pattern as 101: length-delimited
						// only, a new object when the property is null, a merge when it is not.
						case 501:
							if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
								break;
							if (instance.RequestOfficialMatchField == null)
								instance.RequestOfficialMatchField = global::MatchmakingProtocol.Response.RequestOfficialMatch.DeserializeLengthDelimited (stream);
							else
								global::MatchmakingProtocol.Response.RequestOfficialMatch.DeserializeLengthDelimited (stream, instance.RequestOfficialMatchField);
							continue;
						// A second occurrence of field 502 merges into the object created by the
						// first rather than starting over.
						case 502:
							if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
								break;
							if (instance.CancelOfficialMatchField == null)
								instance.CancelOfficialMatchField = global::MatchmakingProtocol.Response.CancelOfficialMatch.DeserializeLengthDelimited (stream);
							else
								global::MatchmakingProtocol.Response.CancelOfficialMatch.DeserializeLengthDelimited (stream, instance.CancelOfficialMatchField);
							continue;
						// Fields 601, 602, 603 and 605 follow the same pattern. Field 604 has no
						// case, so such a key falls to default and its value is skipped.
						case 601:
							if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
								break;
							if (instance.OpenCustomizeMatchField == null)
								instance.OpenCustomizeMatchField = global::MatchmakingProtocol.Response.OpenCustomizeMatch.DeserializeLengthDelimited (stream);
							else
								global::MatchmakingProtocol.Response.OpenCustomizeMatch.DeserializeLengthDelimited (stream, instance.OpenCustomizeMatchField);
							continue;
						case 602:
							if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
								break;
							if (instance.AttendCustomizeMatchField == null)
								instance.AttendCustomizeMatchField = global::MatchmakingProtocol.Response.AttendCustomizeMatch.DeserializeLengthDelimited (stream);
							else
								global::MatchmakingProtocol.Response.AttendCustomizeMatch.DeserializeLengthDelimited (stream, instance.AttendCustomizeMatchField);
							continue;
						case 603:
							if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
								break;
							if (instance.CloseCustomizeMatchField == null)
								instance.CloseCustomizeMatchField = global::MatchmakingProtocol.Response.CloseCustomizeMatch.DeserializeLengthDelimited (stream);
							else
								global::MatchmakingProtocol.Response.CloseCustomizeMatch.DeserializeLengthDelimited (stream, instance.CloseCustomizeMatchField);
							continue;
						case 605:
							if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
								break;
							if (instance.SuccessMatchmakingField == null)
								instance.SuccessMatchmakingField = global::MatchmakingProtocol.Response.SuccessMatchmaking.DeserializeLengthDelimited (stream);
							else
								global::MatchmakingProtocol.Response.SuccessMatchmaking.DeserializeLengthDelimited (stream, instance.SuccessMatchmakingField);
							continue;
						// Field 1000 is the highest number in this message; its key 8002 takes the
						// two bytes 194 and 62, matching what Serialize writes.
						case 1000:
							if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
								break;
							if (instance.LatencyField == null)
								instance.LatencyField = global::MatchmakingProtocol.Response.Latency.DeserializeLengthDelimited (stream);
							else
								global::MatchmakingProtocol.Response.Latency.DeserializeLengthDelimited (stream, instance.LatencyField);
							continue;
				}
			}
			

			// Reached only when ReadByte reports the end of the stream at a field boundary;
			// nothing checks that any particular field was seen, so missing fields keep their
			// prior values.
			return instance;
		}

		/// <summary>
		/// Reads the varint length prefix and delegates. The cast to int means a prefix above
		/// int.MaxValue becomes negative; DeserializeLength then computes a limit before the
		/// current position, skips its loop, and throws because Position does not equal that limit.
		/// </summary>
		public static Response DeserializeLengthDelimited(Stream stream, Response instance)
		{
			long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			return DeserializeLength(stream, (int)length, instance);
		}

		/// <summary>
		/// Bounded reader: consumes exactly length bytes from the current position. The field
		/// dispatch below duplicates the one in the unbounded Deserialize, so any change to a
		/// field's handling must be made in both loops.
		/// </summary>
		public static Response DeserializeLength(Stream stream, int length, Response instance)
		{ 
			// limit is an absolute position, so the stream must report Position; nested reads
			// advance the same stream and are measured against the same limit.
			long limit = stream.Position + length;
			while(stream.Position < limit)
			{
				// Inside the declared length, running out of data means the message was cut short,
				// so this throws EndOfStreamException instead of returning a partly filled
				// instance.
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				
				// Same fast path for field 1 as the unbounded reader; PacketType may be set
				// several times and keeps the last value.
				if (keyByte == 8) {
					instance.PacketType = (global::MatchmakingProtocol.PacketType)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
					continue;
				}
				
				// Multi-byte keys for fields 101 to 1000 are completed here; a nested message read
				// below is bounded by its own length prefix and must also finish within this
				// limit.
				var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
				switch (key.Field)
				{
					case 0: throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					
				default:
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
						case 101:
							if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
								break;
							if (instance.JoinField == null)
								instance.JoinField = global::MatchmakingProtocol.Response.Join.DeserializeLengthDelimited (stream);
							else
								global::MatchmakingProtocol.Response.Join.DeserializeLengthDelimited (stream, instance.JoinField);
							continue;
						case 501:
							if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
								break;
							if (instance.RequestOfficialMatchField == null)
								instance.RequestOfficialMatchField = global::MatchmakingProtocol.Response.RequestOfficialMatch.DeserializeLengthDelimited (stream);
							else
								global::MatchmakingProtocol.Response.RequestOfficialMatch.DeserializeLengthDelimited (stream, instance.RequestOfficialMatchField);
							continue;
						case 502:
							if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
								break;
							if (instance.CancelOfficialMatchField == null)
								instance.CancelOfficialMatchField = global::MatchmakingProtocol.Response.CancelOfficialMatch.DeserializeLengthDelimited (stream);
							else
								global::MatchmakingProtocol.Response.CancelOfficialMatch.DeserializeLengthDelimited (stream, instance.CancelOfficialMatchField);
							continue;
						case 601:
							if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
								break;
							if (instance.OpenCustomizeMatchField == null)
								instance.OpenCustomizeMatchField = global::MatchmakingProtocol.Response.OpenCustomizeMatch.DeserializeLengthDelimited (stream);
							else
								global::MatchmakingProtocol.Response.OpenCustomizeMatch.DeserializeLengthDelimited (stream, instance.OpenCustomizeMatchField);
							continue;
						case 602:
							if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
								break;
							if (instance.AttendCustomizeMatchField == null)
								instance.AttendCustomizeMatchField = global::MatchmakingProtocol.Response.AttendCustomizeMatch.DeserializeLengthDelimited (stream);
							else
								global::MatchmakingProtocol.Response.AttendCustomizeMatch.DeserializeLengthDelimited (stream, instance.AttendCustomizeMatchField);
							continue;
						case 603:
							if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
								break;
							if (instance.CloseCustomizeMatchField == null)
								instance.CloseCustomizeMatchField = global::MatchmakingProtocol.Response.CloseCustomizeMatch.DeserializeLengthDelimited (stream);
							else
								global::MatchmakingProtocol.Response.CloseCustomizeMatch.DeserializeLengthDelimited (stream, instance.CloseCustomizeMatchField);
							continue;
						case 605:
							if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
								break;
							if (instance.SuccessMatchmakingField == null)
								instance.SuccessMatchmakingField = global::MatchmakingProtocol.Response.SuccessMatchmaking.DeserializeLengthDelimited (stream);
							else
								global::MatchmakingProtocol.Response.SuccessMatchmaking.DeserializeLengthDelimited (stream, instance.SuccessMatchmakingField);
							continue;
						case 1000:
							if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
								break;
							if (instance.LatencyField == null)
								instance.LatencyField = global::MatchmakingProtocol.Response.Latency.DeserializeLengthDelimited (stream);
							else
								global::MatchmakingProtocol.Response.Latency.DeserializeLengthDelimited (stream, instance.LatencyField);
							continue;
				}
			}
			
			// The loop can only stop past the limit when the last field's value crossed it. For
			// example, length 5 read at position 10 gives limit 15; if the final nested message
			// ends at 17, the loop exits and this throws instead of quietly consuming bytes of the
			// next message.
			if (stream.Position != limit)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
		

			return instance;
		}
		
        /// <summary>
        /// Writes PacketType unconditionally and each nested message only when its property is not
        /// null, in ascending field order. Each nested message is first serialized into a scratch
        /// buffer because its length prefix must come before its bytes and is not known until it
        /// has been produced.
        /// </summary>
        public static void Serialize(Stream stream, Response instance)
		{
			// Scratch buffer from the library's shared stack. Nested Serialize calls, such as Join
			// writing its Response records, pop their own buffer the same way, and this one is
			// pushed back on the last line.
			var msField_ms = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			// Field 1 has no null check and is always written, even when PacketType is the zero
			// value; key 8 followed by a varint of 0 costs two bytes.
			stream.WriteByte(8);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.PacketType);
            // Null means absent: the field is left out of the output entirely, and a reader will
            // leave the corresponding property null.
            if (instance.JoinField != null)
            {
                // Two-byte varint key for field 101, wire type 2: (101 << 3) | 2 = 810; the low
                // seven bits 42 with the continuation bit set give 170, and 810 >> 7 gives 6.
                stream.WriteByte(170);
                stream.WriteByte(6);
                // The scratch buffer is reused for every nested field, so it is truncated before
                // each one; without this the previous message's bytes would be counted and written
                // again.
                msField_ms.SetLength(0);
                global::MatchmakingProtocol.Response.Join.Serialize(msField_ms, instance.JoinField);
                // The length is taken after the nested Serialize has finished, so it covers the
                // whole nested message including anything that message nested in turn.
                uint keySize_JoinField = (uint)msField_ms.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keySize_JoinField);
                // GetBuffer exposes the stream's underlying array, which can be longer than the
                // data written, so only the first keySize bytes are copied; this avoids the extra
                // copy that ToArray would make.
                stream.Write(msField_ms.GetBuffer(), 0, (int)keySize_JoinField);
            }
            if (instance.RequestOfficialMatchField != null)
            {
                // Field 501: (501 << 3) | 2 = 4010, low bits 42 | 128 = 170, then 4010 >> 7 = 31.
                stream.WriteByte(170);
                stream.WriteByte(31);
                msField_ms.SetLength(0);
                global::MatchmakingProtocol.Response.RequestOfficialMatch.Serialize(msField_ms, instance.RequestOfficialMatchField);
                uint keySize_RequestOfficialMatchField = (uint)msField_ms.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keySize_RequestOfficialMatchField);
                stream.Write(msField_ms.GetBuffer(), 0, (int)keySize_RequestOfficialMatchField);
            }
            if (instance.CancelOfficialMatchField != null)
            {
                // Field 502: 4018, low bits 50 | 128 = 178, high part 31.
                stream.WriteByte(178);
                stream.WriteByte(31);
                msField_ms.SetLength(0);
                global::MatchmakingProtocol.Response.CancelOfficialMatch.Serialize(msField_ms, instance.CancelOfficialMatchField);
                uint keySize_CancelOfficialMatchField = (uint)msField_ms.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keySize_CancelOfficialMatchField);
                stream.Write(msField_ms.GetBuffer(), 0, (int)keySize_CancelOfficialMatchField);
            }
            if (instance.OpenCustomizeMatchField != null)
            {
                // Field 601: 4810, low bits 74 | 128 = 202, high part 37. Fields 602, 603 and 605
                // below differ only in the first byte: 210, 218 and 234.
                stream.WriteByte(202);
                stream.WriteByte(37);
                msField_ms.SetLength(0);
                global::MatchmakingProtocol.Response.OpenCustomizeMatch.Serialize(msField_ms, instance.OpenCustomizeMatchField);
                uint keySize_OpenCustomizeMatchField = (uint)msField_ms.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keySize_OpenCustomizeMatchField);
                stream.Write(msField_ms.GetBuffer(), 0, (int)keySize_OpenCustomizeMatchField);
            }
            if (instance.AttendCustomizeMatchField != null)
            {
                stream.WriteByte(210);
                stream.WriteByte(37);
                msField_ms.SetLength(0);
                global::MatchmakingProtocol.Response.AttendCustomizeMatch.Serialize(msField_ms, instance.AttendCustomizeMatchField);
                uint keySize_AttendCustomizeMatchField = (uint)msField_ms.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keySize_AttendCustomizeMatchField);
                stream.Write(msField_ms.GetBuffer(), 0, (int)keySize_AttendCustomizeMatchField);
            }
            if (instance.CloseCustomizeMatchField != null)
            {
                stream.WriteByte(218);
                stream.WriteByte(37);
                msField_ms.SetLength(0);
                global::MatchmakingProtocol.Response.CloseCustomizeMatch.Serialize(msField_ms, instance.CloseCustomizeMatchField);
                uint keySize_CloseCustomizeMatchField = (uint)msField_ms.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keySize_CloseCustomizeMatchField);
                stream.Write(msField_ms.GetBuffer(), 0, (int)keySize_CloseCustomizeMatchField);
            }
            if (instance.SuccessMatchmakingField != null)
            {
                stream.WriteByte(234);
                stream.WriteByte(37);
                msField_ms.SetLength(0);
                global::MatchmakingProtocol.Response.SuccessMatchmaking.Serialize(msField_ms, instance.SuccessMatchmakingField);
                uint keySize_SuccessMatchmakingField = (uint)msField_ms.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keySize_SuccessMatchmakingField);
                stream.Write(msField_ms.GetBuffer(), 0, (int)keySize_SuccessMatchmakingField);
            }
            if (instance.LatencyField != null)
            {
                // Field 1000: 8002, low bits 66 | 128 = 194, high part 62; two key bytes suffice
                // for any field number up to 2047.
                stream.WriteByte(194);
                stream.WriteByte(62);
                msField_ms.SetLength(0);
                global::MatchmakingProtocol.Response.Latency.Serialize(msField_ms, instance.LatencyField);
                uint keySize_LatencyField = (uint)msField_ms.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keySize_LatencyField);
                stream.Write(msField_ms.GetBuffer(), 0, (int)keySize_LatencyField);
            }
			// Returns the scratch buffer to the shared stack after every field has been written.
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField_ms);
		}
		
		/// <summary>
		/// Serializes into a fresh MemoryStream and returns ToArray, an array of exactly the
		/// written bytes with no length prefix; the result is what Deserialize(byte[]) expects.
		/// </summary>
		public static byte[] SerializeToBytes(Response instance)
		{
			using (var ms = new MemoryStream())
			{
				Response.Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// The whole message is serialized to an array first because the varint length must precede
		/// it; the output is the length followed by the bytes, which DeserializeLengthDelimited
		/// reads back.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, Response instance)
		{
			byte[] buffer = Response.SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
		
		/// <summary>
		/// Always present on the wire; a reader that sees no field 1 leaves it at the enum's zero
		/// value.
		/// </summary>
		public global::MatchmakingProtocol.PacketType PacketType { get; set; }
		/// <summary>
		/// Each nested property from here on is optional; null means the field was absent on read
		/// and is skipped on write. Several can be set at the same time, and every non-null one is
		/// written.
		/// </summary>
		public global::MatchmakingProtocol.Response.Join JoinField { get; set; }
		public global::MatchmakingProtocol.Response.RequestOfficialMatch RequestOfficialMatchField { get; set; }
		public global::MatchmakingProtocol.Response.CancelOfficialMatch CancelOfficialMatchField { get; set; }
		public global::MatchmakingProtocol.Response.OpenCustomizeMatch OpenCustomizeMatchField { get; set; }
		public global::MatchmakingProtocol.Response.AttendCustomizeMatch AttendCustomizeMatchField { get; set; }
		public global::MatchmakingProtocol.Response.CloseCustomizeMatch CloseCustomizeMatchField { get; set; }
		public global::MatchmakingProtocol.Response.SuccessMatchmaking SuccessMatchmakingField { get; set; }
		public global::MatchmakingProtocol.Response.Latency LatencyField { get; set; }
	}
	
	
	public partial class Response
	{
		[global::System.Serializable]
		public partial class Join
		{
			/// <summary>
			/// MatchmakingRecordList stays null until one of the Deserialize overloads runs, which
			/// replaces null with an empty list; a Join built by hand must have JoinGroup set
			/// before Serialize.
			/// </summary>
			public Join() {}
			
			public static global::MatchmakingProtocol.Response.Join Deserialize(Stream stream)
			{
				var instance = new Response.Join();
				Deserialize(stream, instance);
				return instance;
			}
			
			/// <summary>
			/// Reads a varint length and exactly that many bytes; this is the form Response uses
			/// for field 101 and the form SerializeLengthDelimited writes.
			/// </summary>
			public static global::MatchmakingProtocol.Response.Join DeserializeLengthDelimited(Stream stream)
			{
				Response.Join instance = new Response.Join();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}
			
			public static global::MatchmakingProtocol.Response.Join DeserializeLength(Stream stream, int length)
			{
				Response.Join instance = new Response.Join();
				DeserializeLength(stream, length, instance);
				return instance;
			}
			
			public static global::MatchmakingProtocol.Response.Join Deserialize(byte[] buffer)
			{
				var instance = new Response.Join();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
		
			/// <summary>
			/// Merges into the given Join; records in the buffer are appended to any already in its
			/// list.
			/// </summary>
			public static global::MatchmakingProtocol.Response.Join Deserialize(byte[] buffer, global::MatchmakingProtocol.Response.Join instance)
			{
				using(var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
			
			/// <summary>
			/// Unbounded reader for Join. Because the list is created before the loop, a successful
			/// read always yields a non-null MatchmakingRecordList, empty when no field 9 was
			/// present.
			/// </summary>
			public static global::MatchmakingProtocol.Response.Join Deserialize(Stream stream, global::MatchmakingProtocol.Response.Join instance)
			{
				// Only a null list is replaced; when merging into an instance that already has
				// records, new records are appended and existing ones are kept.
				if(instance.MatchmakingRecordList == null)
					instance.MatchmakingRecordList = new global::System.Collections.Generic.List<global::MatchmakingProtocol.Response>();
				while(true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					
					// Both known keys fit in one byte, so they are matched on the raw byte; the
					// byte also fixes the wire type, so field 2 or 9 sent with another wire type
					// does not match here and is skipped by the generic path.
					switch (keyByte)
					{
						// 18 = (2 << 3) | 2: field 2, length-delimited, read as a GroupInfo and
						// merged into an existing JoinGroup if one is already set.
						case 18:
							if (instance.JoinGroup == null)
								instance.JoinGroup = global::MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								global::MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.JoinGroup);
							continue;
						// 74 = (9 << 3) | 2: each occurrence adds one Response to the list, in
						// arrival order. The record is a full Response, so it can itself contain a
						// JoinField and the read recurses.
						case 74:
							instance.MatchmakingRecordList.Add(global::MatchmakingProtocol.Response.DeserializeLengthDelimited(stream));
							continue;
					}
				
					// Any other key byte, including the first byte of a multi-byte key, is decoded
					// here and its value skipped; field 0 is rejected.
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0: throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						default:
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
									
					}
				}
				
	
				return instance;
			}

			/// <summary>
			/// The list is ensured here and again in DeserializeLength; the second check finds it
			/// already set.
			/// </summary>
			public static global::MatchmakingProtocol.Response.Join DeserializeLengthDelimited(Stream stream, global::MatchmakingProtocol.Response.Join instance)
			{
				if(instance.MatchmakingRecordList == null)
					instance.MatchmakingRecordList = new global::System.Collections.Generic.List<global::MatchmakingProtocol.Response>();
				long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				return DeserializeLength(stream, (int)length, instance);
			}

			/// <summary>
			/// Bounded reader for Join with the same dispatch as the unbounded one; both loops must
			/// be changed together.
			/// </summary>
			public static global::MatchmakingProtocol.Response.Join DeserializeLength(Stream stream, int length, global::MatchmakingProtocol.Response.Join instance)
			{
				if(instance.MatchmakingRecordList == null)
					instance.MatchmakingRecordList = new global::System.Collections.Generic.List<global::MatchmakingProtocol.Response>();
				// Nested records are read with DeserializeLengthDelimited, so each one checks its
				// own length while this loop checks the overall limit.
				long limit = stream.Position + length;
				while(stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					
					switch (keyByte)
					{
						case 18:
							if (instance.JoinGroup == null)
								instance.JoinGroup = global::MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								global::MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.JoinGroup);
							continue;
						case 74:
							instance.MatchmakingRecordList.Add(global::MatchmakingProtocol.Response.DeserializeLengthDelimited(stream));
							continue;
					}
				
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0: throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						default:
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
									
					}
				}
				
				// A nested record or group whose value extends past this Join's declared length
				// ends up here as a ProtocolBufferException.
				if (stream.Position != limit)
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
	
				return instance;
			}
			
			
			/// <summary>
			/// Writes JoinGroup, which is required, then each record. The null check comes before
			/// the first WriteByte, so a missing JoinGroup raises ArgumentNullException before any
			/// byte reaches the stream.
			/// </summary>
			public static void Serialize(Stream stream, global::MatchmakingProtocol.Response.Join instance)
			{
				var msField_ms = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
				if (instance.JoinGroup == null)
					throw new global::System.ArgumentNullException("JoinGroup", "Required by proto specification.");
				// Key 18 marks field 2 as length-delimited; the GroupInfo bytes follow their
				// varint length.
				stream.WriteByte(18);
				msField_ms.SetLength(0);
				global::MatchmakingProtocol.GroupInfo.Serialize(msField_ms, instance.JoinGroup);
				uint keySize_JoinGroup_ = (uint)msField_ms.Length;
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keySize_JoinGroup_);
				stream.Write(msField_ms.GetBuffer(), 0, (int)keySize_JoinGroup_);
				// A null or empty list writes nothing, and a reader turns either into an empty
				// list, so the two cannot be told apart after a round trip.
				if (instance.MatchmakingRecordList != null)
				{
					foreach (var elem_ms in instance.MatchmakingRecordList)
					{
						// Every element gets its own key 74 and length prefix; records are not
						// packed together. Elements are written in list order, which is the order
						// a reader adds them back.
						stream.WriteByte(74);
						msField_ms.SetLength(0);
						// Response.Serialize pops its own scratch buffer rather than using
						// msField_ms, which is truncated before each element and then holds
						// exactly one record.
						global::MatchmakingProtocol.Response.Serialize(msField_ms, elem_ms);
						uint keySize_MatchmakingRecordList_ = (uint)msField_ms.Length;
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keySize_MatchmakingRecordList_);
						stream.Write(msField_ms.GetBuffer(), 0, (int)keySize_MatchmakingRecordList_);
					}
				}
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField_ms);
			}
			
			
			/// <summary>
			/// Fresh stream and ToArray give exactly the Join's bytes without a length prefix.
			/// </summary>
			public static byte[] SerializeToBytes(global::MatchmakingProtocol.Response.Join instance)
			{
				using (var ms = new MemoryStream())
				{
					Response.Join.Serialize(ms, instance);
					return ms.ToArray();
				}
			}
			
			/// <summary>
			/// Buffers the whole Join to learn its length, then writes the varint length and the
			/// bytes.
			/// </summary>
			public static void SerializeLengthDelimited(Stream stream, global::MatchmakingProtocol.Response.Join instance)
			{
				byte[] buffer = Response.Join.SerializeToBytes(instance);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		
			/// <summary>
			/// Required on write: Serialize throws ArgumentNullException when it is null.
			/// </summary>
			public global::MatchmakingProtocol.GroupInfo JoinGroup { get; set; }
			/// <summary>
			/// Records are complete Response envelopes, each with its own PacketType and nested
			/// fields.
			/// </summary>
			public global::System.Collections.Generic.List<global::MatchmakingProtocol.Response> MatchmakingRecordList { get; set; }
		}
		
		[global::System.Serializable]
		public partial class RequestOfficialMatch
		{
			/// <summary>
			/// Both fields are plain uint values, so a new instance serializes as two zero fields
			/// rather than an empty message.
			/// </summary>
			public RequestOfficialMatch() {}
			
			public static global::MatchmakingProtocol.Response.RequestOfficialMatch Deserialize(Stream stream)
			{
				var instance = new Response.RequestOfficialMatch();
				Deserialize(stream, instance);
				return instance;
			}
			
			/// <summary>
			/// Used by Response to read field 501.
			/// </summary>
			public static global::MatchmakingProtocol.Response.RequestOfficialMatch DeserializeLengthDelimited(Stream stream)
			{
				Response.RequestOfficialMatch instance = new Response.RequestOfficialMatch();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}
			
			public static global::MatchmakingProtocol.Response.RequestOfficialMatch DeserializeLength(Stream stream, int length)
			{
				Response.RequestOfficialMatch instance = new Response.RequestOfficialMatch();
				DeserializeLength(stream, length, instance);
				return instance;
			}
			
			public static global::MatchmakingProtocol.Response.RequestOfficialMatch Deserialize(byte[] buffer)
			{
				var instance = new Response.RequestOfficialMatch();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
		
			public static global::MatchmakingProtocol.Response.RequestOfficialMatch Deserialize(byte[] buffer, global::MatchmakingProtocol.Response.RequestOfficialMatch instance)
			{
				using(var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
			
			/// <summary>
			/// Reads BattleModeType from field 1 and WaitingTime from field 6 until the stream
			/// ends; all other fields, including numbers 2 to 5, are skipped.
			/// </summary>
			public static global::MatchmakingProtocol.Response.RequestOfficialMatch Deserialize(Stream stream, global::MatchmakingProtocol.Response.RequestOfficialMatch instance)
			{
				while(true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					
					switch (keyByte)
					{
						// 8 = (1 << 3) | 0, field 1 varint.
						case 8:
							instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
							continue;
						// 48 = (6 << 3) | 0, field 6 varint; a repeated occurrence overwrites the
						// earlier value.
						case 48:
							instance.WaitingTime = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
							continue;
					}
				
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0: throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						default:
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
									
					}
				}
				
	
				return instance;
			}

			public static global::MatchmakingProtocol.Response.RequestOfficialMatch DeserializeLengthDelimited(Stream stream, global::MatchmakingProtocol.Response.RequestOfficialMatch instance)
			{
				long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				return DeserializeLength(stream, (int)length, instance);
			}

			/// <summary>
			/// Bounded counterpart; the same two keys are recognised and the same limit and
			/// end-of-stream checks apply as in Response.DeserializeLength.
			/// </summary>
			public static global::MatchmakingProtocol.Response.RequestOfficialMatch DeserializeLength(Stream stream, int length, global::MatchmakingProtocol.Response.RequestOfficialMatch instance)
			{
				long limit = stream.Position + length;
				while(stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
							continue;
						case 48:
							instance.WaitingTime = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
							continue;
					}
				
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0: throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						default:
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
									
					}
				}
				
				if (stream.Position != limit)
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
	
				return instance;
			}
			
			
			/// <summary>
			/// Both fields are always written, zeros included, so the output is never shorter than
			/// four bytes: two key bytes and two one-byte varints.
			/// </summary>
			public static void Serialize(Stream stream, global::MatchmakingProtocol.Response.RequestOfficialMatch instance)
			{
				var msField_ms = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
				stream.WriteByte(8);
				// uint values are written as varints: 300 becomes the bytes 172 and 2, since 300 &
				// 127 = 44, plus the continuation bit 128 gives 172, and 300 >> 7 = 2.
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.BattleModeType);
				stream.WriteByte(48);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.WaitingTime);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField_ms);
			}
			
			
			public static byte[] SerializeToBytes(global::MatchmakingProtocol.Response.RequestOfficialMatch instance)
			{
				using (var ms = new MemoryStream())
				{
					Response.RequestOfficialMatch.Serialize(ms, instance);
					return ms.ToArray();
				}
			}
			
			public static void SerializeLengthDelimited(Stream stream, global::MatchmakingProtocol.Response.RequestOfficialMatch instance)
			{
				byte[] buffer = Response.RequestOfficialMatch.SerializeToBytes(instance);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		
			public uint BattleModeType { get; set; }
            public uint WaitingTime { get; set; }
		}
		
		[global::System.Serializable]
		public partial class CancelOfficialMatch
		{
			/// <summary>
			/// CancelOfficialMatch carries only BattleModeType in field 1.
			/// </summary>
			public CancelOfficialMatch() {}
			
			public static global::MatchmakingProtocol.Response.CancelOfficialMatch Deserialize(Stream stream)
			{
				var instance = new Response.CancelOfficialMatch();
				Deserialize(stream, instance);
				return instance;
			}
			
			/// <summary>
			/// Used by Response to read field 502.
			/// </summary>
			public static global::MatchmakingProtocol.Response.CancelOfficialMatch DeserializeLengthDelimited(Stream stream)
			{
				Response.CancelOfficialMatch instance = new Response.CancelOfficialMatch();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}
			
			public static global::MatchmakingProtocol.Response.CancelOfficialMatch DeserializeLength(Stream stream, int length)
			{
				Response.CancelOfficialMatch instance = new Response.CancelOfficialMatch();
				DeserializeLength(stream, length, instance);
				return instance;
			}
			
			public static global::MatchmakingProtocol.Response.CancelOfficialMatch Deserialize(byte[] buffer)
			{
				var instance = new Response.CancelOfficialMatch();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
		
			public static global::MatchmakingProtocol.Response.CancelOfficialMatch Deserialize(byte[] buffer, global::MatchmakingProtocol.Response.CancelOfficialMatch instance)
			{
				using(var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
			
			/// <summary>
			/// Only key byte 8 is recognised; every other field is skipped, and the loop ends at
			/// the end of the stream.
			/// </summary>
			public static global::MatchmakingProtocol.Response.CancelOfficialMatch Deserialize(Stream stream, global::MatchmakingProtocol.Response.CancelOfficialMatch instance)
			{
				while(true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					
					if (keyByte == 8) {
						instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					}
				
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0: throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						default:
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
									
					}
				}
				
	
				return instance;
			}

			public static global::MatchmakingProtocol.Response.CancelOfficialMatch DeserializeLengthDelimited(Stream stream, global::MatchmakingProtocol.Response.CancelOfficialMatch instance)
			{
				long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				return DeserializeLength(stream, (int)length, instance);
			}

			/// <summary>
			/// Bounded version with the same single-field dispatch.
			/// </summary>
			public static global::MatchmakingProtocol.Response.CancelOfficialMatch DeserializeLength(Stream stream, int length, global::MatchmakingProtocol.Response.CancelOfficialMatch instance)
			{
				long limit = stream.Position + length;
				while(stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					
					if (keyByte == 8) {
						instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					}
				
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0: throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						default:
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
									
					}
				}
				
				if (stream.Position != limit)
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
	
				return instance;
			}
			
			
			/// <summary>
			/// Writes key 8 and the varint BattleModeType, two bytes at minimum.
			/// </summary>
			public static void Serialize(Stream stream, global::MatchmakingProtocol.Response.CancelOfficialMatch instance)
			{
				var msField_ms = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
				stream.WriteByte(8);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.BattleModeType);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField_ms);
			}
			
			
			public static byte[] SerializeToBytes(global::MatchmakingProtocol.Response.CancelOfficialMatch instance)
			{
				using (var ms = new MemoryStream())
				{
					Response.CancelOfficialMatch.Serialize(ms, instance);
					return ms.ToArray();
				}
			}
			
			public static void SerializeLengthDelimited(Stream stream, global::MatchmakingProtocol.Response.CancelOfficialMatch instance)
			{
				byte[] buffer = Response.CancelOfficialMatch.SerializeToBytes(instance);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		
			/// <summary>
			/// Written even when zero.
			/// </summary>
			public uint BattleModeType { get; set; }
		}
		
		[global::System.Serializable]
		public partial class OpenCustomizeMatch
		{
			/// <summary>
			/// OpenCustomizeMatch has ten fields numbered 1, 2, 3, 5, 6, 7, 8, 9, 11 and 12;
			/// Serialize requires ReceiveGroup and OpenUserNick and treats Message and
			/// MatchmakingToken as optional.
			/// </summary>
			public OpenCustomizeMatch() {}
			
			public static global::MatchmakingProtocol.Response.OpenCustomizeMatch Deserialize(Stream stream)
			{
				var instance = new Response.OpenCustomizeMatch();
				Deserialize(stream, instance);
				return instance;
			}
			
			/// <summary>
			/// Used by Response to read field 601.
			/// </summary>
			public static global::MatchmakingProtocol.Response.OpenCustomizeMatch DeserializeLengthDelimited(Stream stream)
			{
				Response.OpenCustomizeMatch instance = new Response.OpenCustomizeMatch();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}
			
			public static global::MatchmakingProtocol.Response.OpenCustomizeMatch DeserializeLength(Stream stream, int length)
			{
				Response.OpenCustomizeMatch instance = new Response.OpenCustomizeMatch();
				DeserializeLength(stream, length, instance);
				return instance;
			}
			
			public static global::MatchmakingProtocol.Response.OpenCustomizeMatch Deserialize(byte[] buffer)
			{
				var instance = new Response.OpenCustomizeMatch();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
		
			public static global::MatchmakingProtocol.Response.OpenCustomizeMatch Deserialize(byte[] buffer, global::MatchmakingProtocol.Response.OpenCustomizeMatch instance)
			{
				using(var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
			
			/// <summary>
			/// Unbounded reader matching each known key byte directly, because every field number
			/// here is below 16 and every key fits in one byte.
			/// </summary>
			public static global::MatchmakingProtocol.Response.OpenCustomizeMatch Deserialize(Stream stream, global::MatchmakingProtocol.Response.OpenCustomizeMatch instance)
			{
				while(true)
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
								instance.ReceiveGroup = global::MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								global::MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						// 26 = (3 << 3) | 2: Message is a length-prefixed string read by
						// ReadString.
						case 26:
							instance.Message = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						// 40 = (5 << 3) | 0 and 48 = (6 << 3) | 0 are 64-bit varints for Sequence
						// and OpenUserNo.
						case 40:
							instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 48:
							instance.OpenUserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						// 58 is field 7 as a string, 64 field 8 as a varint and 74 field 9 as a
						// string.
						case 58:
							instance.OpenUserNick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 64:
							instance.EntryUserCount = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
							continue;
						case 74:
							instance.MatchmakingToken = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						// 88 = (11 << 3) | 0 for Tier and 96 = (12 << 3) | 0 for SenderUserNo;
						// field 10 has no case and is skipped.
						case 88:
							instance.Tier = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
							continue;
						case 96:
							instance.SenderUserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
					}
				
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0: throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						default:
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
									
					}
				}
				
	
				return instance;
			}

			public static global::MatchmakingProtocol.Response.OpenCustomizeMatch DeserializeLengthDelimited(Stream stream, global::MatchmakingProtocol.Response.OpenCustomizeMatch instance)
			{
				long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				return DeserializeLength(stream, (int)length, instance);
			}

			/// <summary>
			/// Bounded reader; its switch must list the same keys as the unbounded Deserialize
			/// above.
			/// </summary>
			public static global::MatchmakingProtocol.Response.OpenCustomizeMatch DeserializeLength(Stream stream, int length, global::MatchmakingProtocol.Response.OpenCustomizeMatch instance)
			{
				long limit = stream.Position + length;
				while(stream.Position < limit)
				{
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
								instance.ReceiveGroup = global::MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								global::MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 26:
							instance.Message = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 40:
							instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 48:
							instance.OpenUserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 58:
							instance.OpenUserNick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 64:
							instance.EntryUserCount = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
							continue;
						case 74:
							instance.MatchmakingToken = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 88:
							instance.Tier = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
							continue;
						case 96:
							instance.SenderUserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
					}
				
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0: throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						default:
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
									
					}
				}
				
				if (stream.Position != limit)
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
	
				return instance;
			}
			
			
			/// <summary>
			/// Writes all ten fields in ascending order. Numeric fields are always written; strings
			/// and ReceiveGroup depend on the null checks below.
			/// </summary>
			public static void Serialize(Stream stream, global::MatchmakingProtocol.Response.OpenCustomizeMatch instance)
			{
				var msField_ms = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
				stream.WriteByte(8);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.BattleModeType);
				// Required: the exception leaves the key and value of BattleModeType already
				// written to stream. Through SerializeToBytes that stream is discarded; a caller
				// writing straight to a longer-lived stream is left with a partial message.
				if (instance.ReceiveGroup == null)
					throw new global::System.ArgumentNullException("ReceiveGroup", "Required by proto specification.");
				stream.WriteByte(18);
				msField_ms.SetLength(0);
				global::MatchmakingProtocol.GroupInfo.Serialize(msField_ms, instance.ReceiveGroup);
				uint keySize_ReceiveGroup_ = (uint)msField_ms.Length;
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keySize_ReceiveGroup_);
				stream.Write(msField_ms.GetBuffer(), 0, (int)keySize_ReceiveGroup_);
				// Optional: a null Message writes no field 3 at all, and a reader then leaves
				// Message null.
				if (instance.Message != null)
				{
					stream.WriteByte(26);
					// Strings are encoded as UTF-8 and written as length-prefixed bytes, the form
					// ReadString reads back.
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Message));
				}
				// Sequence and OpenUserNo are 64-bit varints and are written even when zero.
				stream.WriteByte(40);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.Sequence);
				stream.WriteByte(48);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.OpenUserNo);
				// Required, unlike Message and MatchmakingToken; by this point fields 1, 2, 5 and
				// 6, and field 3 when Message is set, are already in the stream.
				if (instance.OpenUserNick == null)
					throw new global::System.ArgumentNullException("OpenUserNick", "Required by proto specification.");
				stream.WriteByte(58);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.OpenUserNick));
				stream.WriteByte(64);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.EntryUserCount);
				// Optional here, although AttendCustomizeMatch and CloseCustomizeMatch require
				// their MatchmakingToken.
				if (instance.MatchmakingToken != null)
				{
					stream.WriteByte(74);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.MatchmakingToken));
				}
				// Tier and SenderUserNo follow the strings; their keys 88 and 96 skip field 10,
				// which this message never writes.
				stream.WriteByte(88);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.Tier);
				stream.WriteByte(96);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.SenderUserNo);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField_ms);
			}
			
			
			public static byte[] SerializeToBytes(global::MatchmakingProtocol.Response.OpenCustomizeMatch instance)
			{
				using (var ms = new MemoryStream())
				{
					Response.OpenCustomizeMatch.Serialize(ms, instance);
					return ms.ToArray();
				}
			}
			
			public static void SerializeLengthDelimited(Stream stream, global::MatchmakingProtocol.Response.OpenCustomizeMatch instance)
			{
				byte[] buffer = Response.OpenCustomizeMatch.SerializeToBytes(instance);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		
			public uint BattleModeType { get; set; }
			/// <summary>
			/// Required on write; merged into on read when already set.
			/// </summary>
			public global::MatchmakingProtocol.GroupInfo ReceiveGroup { get; set; }
			/// <summary>
			/// Optional; null when field 3 was absent.
			/// </summary>
			public string Message { get; set; }
			public ulong Sequence { get; set; }
			public ulong OpenUserNo { get; set; }
			public string OpenUserNick { get; set; }
			public uint EntryUserCount { get; set; }
			public string MatchmakingToken { get; set; }
			public uint Tier { get; set; }
			public ulong SenderUserNo { get; set; }
		}
		
		[global::System.Serializable]
		public partial class AttendCustomizeMatch
		{
			/// <summary>
			/// AttendCustomizeMatch uses the same field numbers as OpenCustomizeMatch for the
			/// fields they share but has no Message or Tier.
			/// </summary>
			public AttendCustomizeMatch() {}
			
			public static global::MatchmakingProtocol.Response.AttendCustomizeMatch Deserialize(Stream stream)
			{
				var instance = new Response.AttendCustomizeMatch();
				Deserialize(stream, instance);
				return instance;
			}
			
			/// <summary>
			/// Used by Response to read field 602.
			/// </summary>
			public static global::MatchmakingProtocol.Response.AttendCustomizeMatch DeserializeLengthDelimited(Stream stream)
			{
				Response.AttendCustomizeMatch instance = new Response.AttendCustomizeMatch();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}
			
			public static global::MatchmakingProtocol.Response.AttendCustomizeMatch DeserializeLength(Stream stream, int length)
			{
				Response.AttendCustomizeMatch instance = new Response.AttendCustomizeMatch();
				DeserializeLength(stream, length, instance);
				return instance;
			}
			
			public static global::MatchmakingProtocol.Response.AttendCustomizeMatch Deserialize(byte[] buffer)
			{
				var instance = new Response.AttendCustomizeMatch();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
		
			public static global::MatchmakingProtocol.Response.AttendCustomizeMatch Deserialize(byte[] buffer, global::MatchmakingProtocol.Response.AttendCustomizeMatch instance)
			{
				using(var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
			
			/// <summary>
			/// Unbounded reader; every key is a single byte because all field numbers stay below
			/// 16.
			/// </summary>
			public static global::MatchmakingProtocol.Response.AttendCustomizeMatch Deserialize(Stream stream, global::MatchmakingProtocol.Response.AttendCustomizeMatch instance)
			{
				while(true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					
					// Keys 26 and 88, which OpenCustomizeMatch uses for Message and Tier, have no
					// case here, so such fields are skipped.
					switch (keyByte)
					{
						case 8:
							instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
							continue;
						case 18:
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = global::MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								global::MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 40:
							instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 48:
							instance.OpenUserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 58:
							instance.OpenUserNick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 64:
							instance.EntryUserCount = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
							continue;
						case 74:
							instance.MatchmakingToken = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 96:
							instance.SenderUserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
					}
				
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0: throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						default:
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
									
					}
				}
				
	
				return instance;
			}

			public static global::MatchmakingProtocol.Response.AttendCustomizeMatch DeserializeLengthDelimited(Stream stream, global::MatchmakingProtocol.Response.AttendCustomizeMatch instance)
			{
				long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				return DeserializeLength(stream, (int)length, instance);
			}

			/// <summary>
			/// Bounded reader with the same eight keys as the unbounded one.
			/// </summary>
			public static global::MatchmakingProtocol.Response.AttendCustomizeMatch DeserializeLength(Stream stream, int length, global::MatchmakingProtocol.Response.AttendCustomizeMatch instance)
			{
				long limit = stream.Position + length;
				while(stream.Position < limit)
				{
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
								instance.ReceiveGroup = global::MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								global::MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 40:
							instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 48:
							instance.OpenUserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 58:
							instance.OpenUserNick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 64:
							instance.EntryUserCount = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
							continue;
						case 74:
							instance.MatchmakingToken = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 96:
							instance.SenderUserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
					}
				
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0: throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						default:
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
									
					}
				}
				
				if (stream.Position != limit)
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
	
				return instance;
			}
			
			
			/// <summary>
			/// Three required references are checked as they are reached: ReceiveGroup,
			/// OpenUserNick and MatchmakingToken. Each check comes after the preceding fields are
			/// written, so a failure leaves a prefix of the message in the stream.
			/// </summary>
			public static void Serialize(Stream stream, global::MatchmakingProtocol.Response.AttendCustomizeMatch instance)
			{
				var msField_ms = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
				stream.WriteByte(8);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.BattleModeType);
				if (instance.ReceiveGroup == null)
					throw new global::System.ArgumentNullException("ReceiveGroup", "Required by proto specification.");
				stream.WriteByte(18);
				msField_ms.SetLength(0);
				global::MatchmakingProtocol.GroupInfo.Serialize(msField_ms, instance.ReceiveGroup);
				uint keySize_ReceiveGroup_ = (uint)msField_ms.Length;
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keySize_ReceiveGroup_);
				stream.Write(msField_ms.GetBuffer(), 0, (int)keySize_ReceiveGroup_);
				// Sequence and OpenUserNo keep keys 40 and 48, the same as in OpenCustomizeMatch.
				stream.WriteByte(40);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.Sequence);
				stream.WriteByte(48);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.OpenUserNo);
				if (instance.OpenUserNick == null)
					throw new global::System.ArgumentNullException("OpenUserNick", "Required by proto specification.");
				stream.WriteByte(58);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.OpenUserNick));
				stream.WriteByte(64);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.EntryUserCount);
				// Required here; OpenCustomizeMatch writes the same field 9 only when it is not
				// null.
				if (instance.MatchmakingToken == null)
					throw new global::System.ArgumentNullException("MatchmakingToken", "Required by proto specification.");
				stream.WriteByte(74);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.MatchmakingToken));
				stream.WriteByte(96);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.SenderUserNo);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField_ms);
			}
			
			
			public static byte[] SerializeToBytes(global::MatchmakingProtocol.Response.AttendCustomizeMatch instance)
			{
				using (var ms = new MemoryStream())
				{
					Response.AttendCustomizeMatch.Serialize(ms, instance);
					return ms.ToArray();
				}
			}
			
			public static void SerializeLengthDelimited(Stream stream, global::MatchmakingProtocol.Response.AttendCustomizeMatch instance)
			{
				byte[] buffer = Response.AttendCustomizeMatch.SerializeToBytes(instance);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		
			public uint BattleModeType { get; set; }
			public global::MatchmakingProtocol.GroupInfo ReceiveGroup { get; set; }
			public ulong Sequence { get; set; }
			public ulong OpenUserNo { get; set; }
			public string OpenUserNick { get; set; }
			public uint EntryUserCount { get; set; }
			public string MatchmakingToken { get; set; }
			public ulong SenderUserNo { get; set; }
		}
		
		[global::System.Serializable]
		public partial class CloseCustomizeMatch
		{
			/// <summary>
			/// CloseCustomizeMatch stores MatchmakingToken under field 6, not field 9 as in the
			/// open and attend messages, so its key byte is 50.
			/// </summary>
			public CloseCustomizeMatch() {}
			
			public static global::MatchmakingProtocol.Response.CloseCustomizeMatch Deserialize(Stream stream)
			{
				var instance = new Response.CloseCustomizeMatch();
				Deserialize(stream, instance);
				return instance;
			}
			
			/// <summary>
			/// Used by Response to read field 603.
			/// </summary>
			public static global::MatchmakingProtocol.Response.CloseCustomizeMatch DeserializeLengthDelimited(Stream stream)
			{
				Response.CloseCustomizeMatch instance = new Response.CloseCustomizeMatch();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}
			
			public static global::MatchmakingProtocol.Response.CloseCustomizeMatch DeserializeLength(Stream stream, int length)
			{
				Response.CloseCustomizeMatch instance = new Response.CloseCustomizeMatch();
				DeserializeLength(stream, length, instance);
				return instance;
			}
			
			public static global::MatchmakingProtocol.Response.CloseCustomizeMatch Deserialize(byte[] buffer)
			{
				var instance = new Response.CloseCustomizeMatch();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
		
			public static global::MatchmakingProtocol.Response.CloseCustomizeMatch Deserialize(byte[] buffer, global::MatchmakingProtocol.Response.CloseCustomizeMatch instance)
			{
				using(var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
			
			/// <summary>
			/// Unbounded reader for five single-byte keys; the loop ends at the end of the stream.
			/// </summary>
			public static global::MatchmakingProtocol.Response.CloseCustomizeMatch Deserialize(Stream stream, global::MatchmakingProtocol.Response.CloseCustomizeMatch instance)
			{
				while(true)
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
								instance.ReceiveGroup = global::MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								global::MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 40:
							instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						// 50 = (6 << 3) | 2, field 6 length-delimited; in the open and attend
						// messages field 6 is the varint OpenUserNo with key 48.
						case 50:
							instance.MatchmakingToken = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 88:
							instance.Tier = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
							continue;
					}
				
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0: throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						default:
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
									
					}
				}
				
	
				return instance;
			}

			public static global::MatchmakingProtocol.Response.CloseCustomizeMatch DeserializeLengthDelimited(Stream stream, global::MatchmakingProtocol.Response.CloseCustomizeMatch instance)
			{
				long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				return DeserializeLength(stream, (int)length, instance);
			}

			/// <summary>
			/// Bounded reader; keys 8, 18, 40, 50 and 88 must stay identical to the unbounded loop.
			/// </summary>
			public static global::MatchmakingProtocol.Response.CloseCustomizeMatch DeserializeLength(Stream stream, int length, global::MatchmakingProtocol.Response.CloseCustomizeMatch instance)
			{
				long limit = stream.Position + length;
				while(stream.Position < limit)
				{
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
								instance.ReceiveGroup = global::MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								global::MatchmakingProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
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
				
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0: throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						default:
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
									
					}
				}
				
				if (stream.Position != limit)
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
	
				return instance;
			}
			
			
			/// <summary>
			/// ReceiveGroup and MatchmakingToken are required; BattleModeType, Sequence and Tier
			/// are always written.
			/// </summary>
			public static void Serialize(Stream stream, global::MatchmakingProtocol.Response.CloseCustomizeMatch instance)
			{
				var msField_ms = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
				stream.WriteByte(8);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.BattleModeType);
				if (instance.ReceiveGroup == null)
					throw new global::System.ArgumentNullException("ReceiveGroup", "Required by proto specification.");
				stream.WriteByte(18);
				msField_ms.SetLength(0);
				global::MatchmakingProtocol.GroupInfo.Serialize(msField_ms, instance.ReceiveGroup);
				uint keySize_ReceiveGroup_ = (uint)msField_ms.Length;
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keySize_ReceiveGroup_);
				stream.Write(msField_ms.GetBuffer(), 0, (int)keySize_ReceiveGroup_);
				// Sequence uses key 40 here as in the other custom-match messages; only
				// MatchmakingToken moved to field 6.
				stream.WriteByte(40);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.Sequence);
				if (instance.MatchmakingToken == null)
					throw new global::System.ArgumentNullException("MatchmakingToken", "Required by proto specification.");
				stream.WriteByte(50);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.MatchmakingToken));
				// Tier is written last, as field 11 with key 88, the same number
				// OpenCustomizeMatch uses.
				stream.WriteByte(88);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.Tier);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField_ms);
			}
			
			
			public static byte[] SerializeToBytes(global::MatchmakingProtocol.Response.CloseCustomizeMatch instance)
			{
				using (var ms = new MemoryStream())
				{
					Response.CloseCustomizeMatch.Serialize(ms, instance);
					return ms.ToArray();
				}
			}
			
			public static void SerializeLengthDelimited(Stream stream, global::MatchmakingProtocol.Response.CloseCustomizeMatch instance)
			{
				byte[] buffer = Response.CloseCustomizeMatch.SerializeToBytes(instance);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		
			public uint BattleModeType { get; set; }
			public global::MatchmakingProtocol.GroupInfo ReceiveGroup { get; set; }
			public ulong Sequence { get; set; }
			public string MatchmakingToken { get; set; }
			public uint Tier { get; set; }
		}
		
		[global::System.Serializable]
		public partial class SuccessMatchmaking
		{
			/// <summary>
			/// SuccessMatchmaking has fields 1, 5, 11, 12 and 13; PvpHost is required on write and
			/// PvpAuthToken optional.
			/// </summary>
			public SuccessMatchmaking() {}
			
			public static global::MatchmakingProtocol.Response.SuccessMatchmaking Deserialize(Stream stream)
			{
				var instance = new Response.SuccessMatchmaking();
				Deserialize(stream, instance);
				return instance;
			}
			
			/// <summary>
			/// Used by Response to read field 605.
			/// </summary>
			public static global::MatchmakingProtocol.Response.SuccessMatchmaking DeserializeLengthDelimited(Stream stream)
			{
				Response.SuccessMatchmaking instance = new Response.SuccessMatchmaking();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}
			
			public static global::MatchmakingProtocol.Response.SuccessMatchmaking DeserializeLength(Stream stream, int length)
			{
				Response.SuccessMatchmaking instance = new Response.SuccessMatchmaking();
				DeserializeLength(stream, length, instance);
				return instance;
			}
			
			public static global::MatchmakingProtocol.Response.SuccessMatchmaking Deserialize(byte[] buffer)
			{
				var instance = new Response.SuccessMatchmaking();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
		
			public static global::MatchmakingProtocol.Response.SuccessMatchmaking Deserialize(byte[] buffer, global::MatchmakingProtocol.Response.SuccessMatchmaking instance)
			{
				using(var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
			
			/// <summary>
			/// Unbounded reader for the five fields; strings are read with ReadString and assigned,
			/// so a repeated string field replaces the earlier value.
			/// </summary>
			public static global::MatchmakingProtocol.Response.SuccessMatchmaking Deserialize(Stream stream, global::MatchmakingProtocol.Response.SuccessMatchmaking instance)
			{
				while(true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					
					switch (keyByte)
					{
						case 8:
							instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
							continue;
						case 40:
							instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						// 90 = (11 << 3) | 2: PvpHost as a string.
						case 90:
							instance.PvpHost = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						// 96 = (12 << 3) | 0: PvpPort as a varint; the uint has no range check, so
						// values above 65535 are stored as received.
						case 96:
							instance.PvpPort = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
							continue;
						// 106 = (13 << 3) | 2: PvpAuthToken as a string; left null when absent.
						case 106:
							instance.PvpAuthToken = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
					}
				
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0: throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						default:
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
									
					}
				}
				
	
				return instance;
			}

			public static global::MatchmakingProtocol.Response.SuccessMatchmaking DeserializeLengthDelimited(Stream stream, global::MatchmakingProtocol.Response.SuccessMatchmaking instance)
			{
				long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				return DeserializeLength(stream, (int)length, instance);
			}

			/// <summary>
			/// Bounded reader sharing the unbounded loop's five keys.
			/// </summary>
			public static global::MatchmakingProtocol.Response.SuccessMatchmaking DeserializeLength(Stream stream, int length, global::MatchmakingProtocol.Response.SuccessMatchmaking instance)
			{
				long limit = stream.Position + length;
				while(stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.BattleModeType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
							continue;
						case 40:
							instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 90:
							instance.PvpHost = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 96:
							instance.PvpPort = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
							continue;
						case 106:
							instance.PvpAuthToken = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
					}
				
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0: throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						default:
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
									
					}
				}
				
				if (stream.Position != limit)
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
	
				return instance;
			}
			
			
			/// <summary>
			/// Writes BattleModeType and Sequence, then checks PvpHost; when it is null those two
			/// fields are already in the stream when the exception is raised.
			/// </summary>
			public static void Serialize(Stream stream, global::MatchmakingProtocol.Response.SuccessMatchmaking instance)
			{
				var msField_ms = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
				stream.WriteByte(8);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.BattleModeType);
				// Key 40 puts Sequence in field 5, as in the custom-match messages.
				stream.WriteByte(40);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.Sequence);
				if (instance.PvpHost == null)
					throw new global::System.ArgumentNullException("PvpHost", "Required by proto specification.");
				stream.WriteByte(90);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.PvpHost));
				stream.WriteByte(96);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instance.PvpPort);
				// A null PvpAuthToken produces no field 13; a reader leaves it null.
				if (instance.PvpAuthToken != null)
				{
					stream.WriteByte(106);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.PvpAuthToken));
				}
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField_ms);
			}
			
			
			public static byte[] SerializeToBytes(global::MatchmakingProtocol.Response.SuccessMatchmaking instance)
			{
				using (var ms = new MemoryStream())
				{
					Response.SuccessMatchmaking.Serialize(ms, instance);
					return ms.ToArray();
				}
			}
			
			public static void SerializeLengthDelimited(Stream stream, global::MatchmakingProtocol.Response.SuccessMatchmaking instance)
			{
				byte[] buffer = Response.SuccessMatchmaking.SerializeToBytes(instance);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		
			public uint BattleModeType { get; set; }
			public ulong Sequence { get; set; }
			/// <summary>
			/// Required on write.
			/// </summary>
			public string PvpHost { get; set; }
			public uint PvpPort { get; set; }
			public string PvpAuthToken { get; set; }
		}
		
		[global::System.Serializable]
		public partial class Latency
		{
			/// <summary>
			/// Latency carries one signed 64-bit value, SendTime, in field 1.
			/// </summary>
			public Latency() {}
			
			public static global::MatchmakingProtocol.Response.Latency Deserialize(Stream stream)
			{
				var instance = new Response.Latency();
				Deserialize(stream, instance);
				return instance;
			}
			
			/// <summary>
			/// Used by Response to read field 1000.
			/// </summary>
			public static global::MatchmakingProtocol.Response.Latency DeserializeLengthDelimited(Stream stream)
			{
				Response.Latency instance = new Response.Latency();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}
			
			public static global::MatchmakingProtocol.Response.Latency DeserializeLength(Stream stream, int length)
			{
				Response.Latency instance = new Response.Latency();
				DeserializeLength(stream, length, instance);
				return instance;
			}
			
			public static global::MatchmakingProtocol.Response.Latency Deserialize(byte[] buffer)
			{
				var instance = new Response.Latency();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
		
			public static global::MatchmakingProtocol.Response.Latency Deserialize(byte[] buffer, global::MatchmakingProtocol.Response.Latency instance)
			{
				using(var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
			
			public static global::MatchmakingProtocol.Response.Latency Deserialize(Stream stream, global::MatchmakingProtocol.Response.Latency instance)
			{
				while(true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					
					// Key byte 8, field 1 varint. The unsigned value is cast back to long, so the
					// bit pattern written by Serialize round-trips, negative numbers included.
					if (keyByte == 8) {
						instance.SendTime = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					}
				
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0: throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						default:
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
									
					}
				}
				
	
				return instance;
			}

			public static global::MatchmakingProtocol.Response.Latency DeserializeLengthDelimited(Stream stream, global::MatchmakingProtocol.Response.Latency instance)
			{
				long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				return DeserializeLength(stream, (int)length, instance);
			}

			/// <summary>
			/// Bounded version; the same cast back to long is applied.
			/// </summary>
			public static global::MatchmakingProtocol.Response.Latency DeserializeLength(Stream stream, int length, global::MatchmakingProtocol.Response.Latency instance)
			{
				long limit = stream.Position + length;
				while(stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					
					if (keyByte == 8) {
						instance.SendTime = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					}
				
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0: throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						default:
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
									
					}
				}
				
				if (stream.Position != limit)
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
	
				return instance;
			}
			
			
			public static void Serialize(Stream stream, global::MatchmakingProtocol.Response.Latency instance)
			{
				var msField_ms = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
				stream.WriteByte(8);
				// Casting to ulong keeps the bit pattern: -1 becomes 18446744073709551615 and
				// needs a ten-byte varint, and the reader's cast back to long restores -1. Small
				// non-negative values stay short.
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.SendTime);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField_ms);
			}
			
			
			public static byte[] SerializeToBytes(global::MatchmakingProtocol.Response.Latency instance)
			{
				using (var ms = new MemoryStream())
				{
					Response.Latency.Serialize(ms, instance);
					return ms.ToArray();
				}
			}
			
			public static void SerializeLengthDelimited(Stream stream, global::MatchmakingProtocol.Response.Latency instance)
			{
				byte[] buffer = Response.Latency.SerializeToBytes(instance);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		
			/// <summary>
			/// Signed in memory, unsigned on the wire; the casts in Serialize and Deserialize
			/// convert between the two.
			/// </summary>
			public long SendTime { get; set; }
		}
		
	}
	
}
