/*
 * Encodes and decodes the Chatting, Login, Logout, KingdomJoin and KingdomLeave response messages
 * in the protocol buffers wire format, using the SilentOrbit ProtocolParser helpers. Login,
 * Logout, KingdomJoin and KingdomLeave create or reuse an instance and pass it to one of three
 * readers: one reads to the end of the stream, one stops at a varint length prefix, and one stops
 * at a length the caller gives. The readers dispatch on one-byte keys, hand nested GroupInfo
 * values to GroupInfo's own length-delimited reader, and skip unknown fields. The writers emit
 * fields in ascending field-number order. Each nested message is staged in a MemoryStream borrowed
 * from ProtocolParser.Stack so that its length can be written before its bytes, and the stream is
 * pushed back at the end.
 */
namespace MessageProtocol {

	public partial class Response {

		public partial class Chatting {
			/// <summary>
			/// Writes Sender as field 1, ReceiveGroup as field 2, Message as field 4 and Sequence
			/// as field 5, in that order; no field 3 is written. Each key byte is (field &lt;&lt;
			/// 3) | wire type, so 10 is field 1 with wire type 2 (length-delimited) and 0x28 is
			/// field 5 with wire type 0 (varint). No length prefix is written for the whole
			/// message; SerializeLengthDelimited adds one.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, Response.Chatting instance)
			{
				// Scratch stream borrowed for the nested messages. Both nested fields share it,
				// and the Push at the end returns it to the pool.
				global::System.IO.MemoryStream msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
				// This check runs before anything is written, so a null Sender leaves the target
				// stream untouched.
				if (instance.Sender == null)
					throw new global::System.ArgumentNullException("Sender", "Required by proto specification.");
				stream.WriteByte((byte)10);
				// Reset before use because a pooled stream can still hold bytes from an earlier
				// message.
				msField.SetLength(0);
				User.Serialize(msField, instance.Sender);
				// The nested message is serialized first to learn its length, because the length
				// must come before its bytes on the wire. For example, a 3-byte User goes out as
				// 0A 03 followed by those three bytes.
				uint length = (uint)msField.Length;
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
				// GetBuffer returns the stream's whole internal array, which can be longer than
				// the data, so only the first length bytes are copied.
				stream.Write(msField.GetBuffer(), 0, (int)length);

				// This check runs after field 1 is already on the target stream, so a null
				// ReceiveGroup throws with a partial message written.
				if (instance.ReceiveGroup == null)
					throw new global::System.ArgumentNullException("ReceiveGroup", "Required by proto specification.");
				stream.WriteByte((byte)18);
				// Cleared again so the User bytes from field 1 don't end up in front of the
				// GroupInfo bytes.
				msField.SetLength(0);
				GroupInfo.Serialize(msField, instance.ReceiveGroup);
				uint length_1 = (uint)msField.Length;
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length_1);
				stream.Write(msField.GetBuffer(), 0, (int)length_1);

				if (instance.Message == null)
					throw new global::System.ArgumentNullException("Message", "Required by proto specification.");
				// Field 4, wire type 2: the string goes out as UTF-8 bytes behind a varint byte
				// count, so "hi" becomes 22 02 68 69.
				stream.WriteByte(0x22);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Message));

				// Sequence is always written, even when it is 0 (28 00). A varint stores 7 bits
				// per byte, lowest group first, so 300 becomes 28 AC 02.
				stream.WriteByte(0x28);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.Sequence);

				// Returns the scratch stream to the pool. Execution reaches this line only when
				// every required field was non-null.
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
			}

			/// <summary>
			/// Serializes into a fresh MemoryStream and copies out exactly the bytes written, with
			/// ToArray; no length prefix is added.
			/// </summary>
			public static byte[] SerializeToBytes(Response.Chatting instance)
			{
				using (var ms = new global::System.IO.MemoryStream()) {
					MessageProtocol.Response.Chatting.Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			/// <summary>
			/// Frames the message for streams that carry several messages: a varint byte count,
			/// then the body, so a 9-byte body is preceded by 09. The whole body is built first
			/// because the count must be known before it is written.
			/// </summary>
			public static void SerializeLengthDelimited(global::System.IO.Stream stream, Response.Chatting instance)
			{
				byte[] buffer = MessageProtocol.Response.Chatting.SerializeToBytes(instance);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}

			/// <summary>
			/// Sender, ReceiveGroup and Message must be non-null for Serialize, which otherwise
			/// throws ArgumentNullException; Sequence is a value type and is always written.
			/// </summary>
			public User Sender { get; set; }

			public GroupInfo ReceiveGroup { get; set; }

			public string Message { get; set; }

			public ulong Sequence { get; set; }

		}

		/// <summary>
		/// Login response with GroupInfo in field 2 and UserNo as a varint in field 5; it uses the
		/// same layout as Logout.
		/// </summary>
		[global::System.Serializable]
		public class Login {
			public Login() {
			}

			/// <summary>
			/// Reads until the stream ends, so the stream must hold exactly one unprefixed message.
			/// Use DeserializeLengthDelimited when messages are concatenated.
			/// </summary>
			public static Login Deserialize(global::System.IO.Stream stream)
			{
				Login instance = new Login();
				Deserialize(stream, instance);
				return instance;
			}

			/// <summary>
			/// Expects a varint byte count before the body and stops at that boundary.
			/// </summary>
			public static Login DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				Login instance = new Login();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			/// <summary>
			/// For callers that already know the body size, for example from an outer frame; no
			/// prefix is read.
			/// </summary>
			public static Login DeserializeLength(global::System.IO.Stream stream, int length)
			{
				Login instance = new Login();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			/// <summary>
			/// Wraps the array in a MemoryStream and reads to its end, so the array must contain
			/// exactly one whole, unprefixed message.
			/// </summary>
			public static MessageProtocol.Response.Login Deserialize(byte[] buffer)
			{
				MessageProtocol.Response.Login instance = new MessageProtocol.Response.Login();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Merges the array into an existing instance. Fields absent from the bytes keep their
			/// current values, present scalars overwrite, and a present ReceiveGroup is merged into
			/// the existing GroupInfo.
			/// </summary>
			public static MessageProtocol.Response.Login Deserialize(byte[] buffer, Response.Login instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Loops over key/value pairs until ReadByte reports end of stream. Required fields are
			/// not checked here, so ReceiveGroup stays null if field 2 never appears.
			/// </summary>
			public static Response.Login Deserialize(global::System.IO.Stream stream, Response.Login instance)
			{
				while (true)
				{
					// -1 means end of stream, which here is the normal way a message ends.
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					
					// Keys for field numbers 1 to 15 fit in one byte, so known fields are matched
					// on the raw byte without decoding a varint key.
					switch (keyByte)
					{
						// 18 = field 2 << 3 | wire type 2: a length-prefixed GroupInfo.
						case 18:
							// If field 2 appears more than once, later occurrences merge into the
							// GroupInfo already read instead of replacing it, following protocol
							// buffers merge rules.
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						
						// 40 = field 5 << 3 | wire type 0: UserNo as a varint. A repeated
						// occurrence overwrites, so the last value wins.
						case 40:
							instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						
						default:
							// Any other byte is decoded as a full key, which can continue into
							// further bytes for field numbers above 15.
							global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							uint fieldId = key.Field;
							switch(fieldId) {
								// Field number 0 is never valid in the wire format, so it points
								// to a misaligned or corrupt stream rather than an unknown field.
								case 0:
									throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: " + fieldId + ", something went wrong in the stream");
							}
							// Unknown fields, including a known field number sent with a different
							// wire type, are skipped by their wire type and discarded. They are
							// therefore lost if the instance is serialized again.
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
					
				}
				
				return instance;
			}
			/// <summary>
			/// Reads a varint byte count and decodes only that many bytes, leaving the stream
			/// positioned at the next message. The stream must support Position.
			/// </summary>
			public static Response.Login DeserializeLengthDelimited(global::System.IO.Stream stream, Response.Login instance)
			{
				// The count becomes an absolute end position. For example, prefix 7 read from
				// offset 0 leaves Position at 1, which gives limit 8.
				long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				limit += stream.Position;
				while (true) {
					// Landing exactly on limit ends the message. Passing it means a value crossed
					// the frame boundary, and the data is rejected.
					if (stream.Position >= limit) {
						if (stream.Position == limit)
							break;
						else
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					}
					
					// Inside a frame the stream must not end before limit, so end of stream is an
					// error here, unlike in Deserialize.
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					
					switch (keyByte)
					{
						case 18:
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						
						case 40:
							instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						
						default:
							global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							uint fieldId = key.Field;
							switch(fieldId) {
								case 0:
									throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: " + fieldId + ", something went wrong in the stream");
							}
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
					
				}
				
				return instance;
			}

			/// <summary>
			/// Same bounded loop as DeserializeLengthDelimited, but the byte count comes from the
			/// caller instead of a prefix in the stream.
			/// </summary>
			public static Response.Login DeserializeLength(global::System.IO.Stream stream, int length, Response.Login instance)
			{
				// A length of 0 ends the loop at once and leaves the instance unchanged. A
				// negative length puts limit behind Position, so the first check throws.
				long limit = stream.Position + length;
				while (true) {
					if (stream.Position >= limit) {
						if (stream.Position == limit)
							break;
						else
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					}
					
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					
					switch (keyByte)
					{
						case 18:
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						
						case 40:
							instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						
						default:
							global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							uint fieldId = key.Field;
							switch(fieldId) {
								case 0:
									throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: " + fieldId + ", something went wrong in the stream");
							}
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
					
				}
				
				return instance;
			}

			/// <summary>
			/// Writes ReceiveGroup as field 2 and UserNo as field 5. For UserNo 300 and a 2-byte
			/// group, the output is 12 02, the two group bytes, then 28 AC 02.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, Response.Login instance)
			{
				global::System.IO.MemoryStream msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
				// This check comes before every write, so a null ReceiveGroup leaves the target
				// stream unchanged.
				if (instance.ReceiveGroup == null)
					throw new global::System.ArgumentNullException("ReceiveGroup", "Required by proto specification.");
				// 0x12 is the same key the readers match as 18 (field 2, wire type 2).
				stream.WriteByte(0x12);
				msField.SetLength(0);
				MessageProtocol.GroupInfo.Serialize(msField, instance.ReceiveGroup);
				uint length = (uint)msField.Length;
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);

				// UserNo is always written; 0 becomes 28 00.
				stream.WriteByte(0x28);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.UserNo);

				// Pushes the scratch stream back so later serializations can reuse it.
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(Response.Login instance)
			{
				using (var ms = new global::System.IO.MemoryStream()) {
					MessageProtocol.Response.Login.Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			/// <summary>
			/// The body is serialized into its own array first because the prefix needs its length;
			/// the pooled scratch stream is not used here.
			/// </summary>
			public static void SerializeLengthDelimited(global::System.IO.Stream stream, Response.Login instance)
			{
				byte[] buffer = MessageProtocol.Response.Login.SerializeToBytes(instance);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}

			/// <summary>
			/// Must be non-null for Serialize. After Deserialize it is null if field 2 was absent
			/// and no value was set beforehand.
			/// </summary>
			public GroupInfo ReceiveGroup { get; set; }

			public ulong UserNo { get; set; }

		}
	
		/// <summary>
		/// Logout response with the same layout and behaviour as Login: GroupInfo in field 2 and
		/// UserNo in field 5.
		/// </summary>
		[global::System.Serializable]
		public class Logout {
			public Logout() {
			}

			public static Logout Deserialize(global::System.IO.Stream stream)
			{
				Logout instance = new Logout();
				Deserialize(stream, instance);
				return instance;
			}

			public static Logout DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				Logout instance = new Logout();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static Logout DeserializeLength(global::System.IO.Stream stream, int length)
			{
				Logout instance = new Logout();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.Logout Deserialize(byte[] buffer)
			{
				MessageProtocol.Response.Logout instance = new MessageProtocol.Response.Logout();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.Logout Deserialize(byte[] buffer, Response.Logout instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Reads to end of stream. Its dispatch is identical to Login's reader, so a Login body
			/// decodes as a Logout and the other way round.
			/// </summary>
			public static Response.Logout Deserialize(global::System.IO.Stream stream, Response.Logout instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					
					switch (keyByte)
					{
						case 18:
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						
						case 40:
							instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						
						default:
							global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							uint fieldId = key.Field;
							switch(fieldId) {
								case 0:
									throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: " + fieldId + ", something went wrong in the stream");
							}
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
					
				}
				
				return instance;
			}
			/// <summary>
			/// Bounded by the varint prefix; overshooting the limit or reaching end of stream
			/// before it throws.
			/// </summary>
			public static Response.Logout DeserializeLengthDelimited(global::System.IO.Stream stream, Response.Logout instance)
			{
				long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				limit += stream.Position;
				while (true) {
					if (stream.Position >= limit) {
						if (stream.Position == limit)
							break;
						else
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					}
					
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					
					switch (keyByte)
					{
						case 18:
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						
						case 40:
							instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						
						default:
							global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							uint fieldId = key.Field;
							switch(fieldId) {
								case 0:
									throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: " + fieldId + ", something went wrong in the stream");
							}
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
					
				}
				
				return instance;
			}

			/// <summary>
			/// Bounded by a length the caller supplies rather than a prefix; the same limit checks
			/// apply.
			/// </summary>
			public static Response.Logout DeserializeLength(global::System.IO.Stream stream, int length, Response.Logout instance)
			{
				long limit = stream.Position + length;
				while (true) {
					if (stream.Position >= limit) {
						if (stream.Position == limit)
							break;
						else
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					}
					
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					
					switch (keyByte)
					{
						case 18:
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						
						case 40:
							instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						
						default:
							global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							uint fieldId = key.Field;
							switch(fieldId) {
								case 0:
									throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: " + fieldId + ", something went wrong in the stream");
							}
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
					
				}
				
				return instance;
			}

			/// <summary>
			/// Writes field 2, then field 5. The byte 18 here and 0x12 in Login's writer are the
			/// same key.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, Response.Logout instance)
			{
				global::System.IO.MemoryStream msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
				if (instance.ReceiveGroup == null)
					throw new global::System.ArgumentNullException("ReceiveGroup", "Required by proto specification.");
				stream.WriteByte((byte)18);
				msField.SetLength(0);
				MessageProtocol.GroupInfo.Serialize(msField, instance.ReceiveGroup);
				uint length = (uint)msField.Length;
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);

				stream.WriteByte(0x28);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.UserNo);

				global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(Response.Logout instance)
			{
				using (var ms = new global::System.IO.MemoryStream()) {
					MessageProtocol.Response.Logout.Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(global::System.IO.Stream stream, Response.Logout instance)
			{
				byte[] buffer = MessageProtocol.Response.Logout.SerializeToBytes(instance);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}

			public GroupInfo ReceiveGroup { get; set; }

			public ulong UserNo { get; set; }

		}
	  
		/// <summary>
		/// KingdomJoin response with GroupInfo in field 2, Sequence in field 5, UserNo in field 11
		/// and Nick in field 12.
		/// </summary>
		[global::System.Serializable]
		public class KingdomJoin {
			public KingdomJoin() {
			}

			public static KingdomJoin Deserialize(global::System.IO.Stream stream)
			{
				KingdomJoin instance = new KingdomJoin();
				Deserialize(stream, instance);
				return instance;
			}

			public static KingdomJoin DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				KingdomJoin instance = new KingdomJoin();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static KingdomJoin DeserializeLength(global::System.IO.Stream stream, int length)
			{
				KingdomJoin instance = new KingdomJoin();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomJoin Deserialize(byte[] buffer)
			{
				MessageProtocol.Response.KingdomJoin instance = new MessageProtocol.Response.KingdomJoin();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomJoin Deserialize(byte[] buffer, Response.KingdomJoin instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Same end-of-stream loop as Login's reader, with two more single-byte keys for fields
			/// 11 and 12.
			/// </summary>
			public static Response.KingdomJoin Deserialize(global::System.IO.Stream stream, Response.KingdomJoin instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					
					switch (keyByte)
					{
						case 18:
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						
						// Here field 5 carries Sequence, whereas in Login and Logout the same key
						// 40 carries UserNo.
						case 40:
							instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						
						// 88 = 11 << 3 | 0: UserNo as a varint. The key still fits in one byte
						// because 11 is below 16.
						case 88:
							instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						
						// 98 = 12 << 3 | 2: Nick as a length-prefixed UTF-8 string. A repeated
						// field 12 replaces the earlier value.
						case 98:
							instance.Nick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						
						default:
							global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							uint fieldId = key.Field;
							switch(fieldId) {
								case 0:
									throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: " + fieldId + ", something went wrong in the stream");
							}
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
					
				}
				
				return instance;
			}
			/// <summary>
			/// Prefix-bounded version of the reader above, with the same four known keys.
			/// </summary>
			public static Response.KingdomJoin DeserializeLengthDelimited(global::System.IO.Stream stream, Response.KingdomJoin instance)
			{
				long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				limit += stream.Position;
				while (true) {
					if (stream.Position >= limit) {
						if (stream.Position == limit)
							break;
						else
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					}
					
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					
					switch (keyByte)
					{
						case 18:
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						
						case 40:
							instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						
						case 88:
							instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						
						case 98:
							instance.Nick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						
						default:
							global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							uint fieldId = key.Field;
							switch(fieldId) {
								case 0:
									throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: " + fieldId + ", something went wrong in the stream");
							}
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
					
				}
				
				return instance;
			}

			/// <summary>
			/// Caller-bounded version; length 0 leaves every field as it was.
			/// </summary>
			public static Response.KingdomJoin DeserializeLength(global::System.IO.Stream stream, int length, Response.KingdomJoin instance)
			{
				long limit = stream.Position + length;
				while (true) {
					if (stream.Position >= limit) {
						if (stream.Position == limit)
							break;
						else
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					}
					
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					
					switch (keyByte)
					{
						case 18:
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						
						case 40:
							instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						
						case 88:
							instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						
						case 98:
							instance.Nick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						
						default:
							global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							uint fieldId = key.Field;
							switch(fieldId) {
								case 0:
									throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: " + fieldId + ", something went wrong in the stream");
							}
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
					
				}
				
				return instance;
			}

			/// <summary>
			/// Writes fields 2, 5, 11 and 12 in that order. Nick's null check comes after
			/// ReceiveGroup, Sequence and UserNo are already written, so a null Nick throws with a
			/// partial message on the stream.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, Response.KingdomJoin instance)
			{
				global::System.IO.MemoryStream msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
				if (instance.ReceiveGroup == null)
					throw new global::System.ArgumentNullException("ReceiveGroup", "Required by proto specification.");
				stream.WriteByte((byte)18);
				msField.SetLength(0);
				MessageProtocol.GroupInfo.Serialize(msField, instance.ReceiveGroup);
				uint length = (uint)msField.Length;
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);

				stream.WriteByte(0x28);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.Sequence);

				// 0x58 = 88, the field-11 varint key the readers match.
				stream.WriteByte(0x58);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.UserNo);

				if (instance.Nick == null)
					throw new global::System.ArgumentNullException("Nick", "Required by proto specification.");
				// 0x62 = 98. Nick's UTF-8 bytes follow their length, so an empty Nick is written
				// as 62 00.
				stream.WriteByte(0x62);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Nick));

				global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(Response.KingdomJoin instance)
			{
				using (var ms = new global::System.IO.MemoryStream()) {
					MessageProtocol.Response.KingdomJoin.Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			/// <summary>
			/// Adds a varint byte count in front of the body built by SerializeToBytes.
			/// </summary>
			public static void SerializeLengthDelimited(global::System.IO.Stream stream, Response.KingdomJoin instance)
			{
				byte[] buffer = MessageProtocol.Response.KingdomJoin.SerializeToBytes(instance);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}

			/// <summary>
			/// ReceiveGroup and Nick must be non-null for Serialize; Sequence and UserNo are always
			/// written.
			/// </summary>
			public GroupInfo ReceiveGroup { get; set; }

			public ulong Sequence { get; set; }

			public ulong UserNo { get; set; }

			public string Nick { get; set; }

		}
	
		[global::System.Serializable]
		public partial class KingdomLeave {

			/// <summary>
			/// KingdomLeave reads the same four fields under the same keys as KingdomJoin, so bytes
			/// written by KingdomJoin.Serialize decode into it field for field.
			/// </summary>
			public KingdomLeave() {
			}

			public static KingdomLeave Deserialize(global::System.IO.Stream stream)
			{
				KingdomLeave instance = new KingdomLeave();
				Deserialize(stream, instance);
				return instance;
			}

			public static KingdomLeave DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				KingdomLeave instance = new KingdomLeave();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static KingdomLeave DeserializeLength(global::System.IO.Stream stream, int length)
			{
				KingdomLeave instance = new KingdomLeave();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomLeave Deserialize(byte[] buffer)
			{
				MessageProtocol.Response.KingdomLeave instance = new MessageProtocol.Response.KingdomLeave();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomLeave Deserialize(byte[] buffer, Response.KingdomLeave instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Reads to end of stream with the KingdomJoin key set: 18, 40, 88 and 98. Any other
			/// key is skipped.
			/// </summary>
			public static Response.KingdomLeave Deserialize(global::System.IO.Stream stream, Response.KingdomLeave instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					
					switch (keyByte)
					{
						case 18:
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						
						case 40:
							instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						
						case 88:
							instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						
						case 98:
							instance.Nick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						
						default:
							global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							uint fieldId = key.Field;
							switch(fieldId) {
								case 0:
									throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: " + fieldId + ", something went wrong in the stream");
							}
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
					
				}
				
				return instance;
			}
			/// <summary>
			/// Prefix-bounded reader; ending the stream inside the frame or reading past its end
			/// throws.
			/// </summary>
			public static Response.KingdomLeave DeserializeLengthDelimited(global::System.IO.Stream stream, Response.KingdomLeave instance)
			{
				long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				limit += stream.Position;
				while (true) {
					if (stream.Position >= limit) {
						if (stream.Position == limit)
							break;
						else
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					}
					
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					
					switch (keyByte)
					{
						case 18:
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						
						case 40:
							instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						
						case 88:
							instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						
						case 98:
							instance.Nick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						
						default:
							global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							uint fieldId = key.Field;
							switch(fieldId) {
								case 0:
									throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: " + fieldId + ", something went wrong in the stream");
							}
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
					
				}
				
				return instance;
			}

			/// <summary>
			/// Caller-bounded reader; the stream must support Position because the limit is
			/// measured from it.
			/// </summary>
			public static Response.KingdomLeave DeserializeLength(global::System.IO.Stream stream, int length, Response.KingdomLeave instance)
			{
				long limit = stream.Position + length;
				while (true) {
					if (stream.Position >= limit) {
						if (stream.Position == limit)
							break;
						else
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					}
					
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					
					switch (keyByte)
					{
						case 18:
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
							else
								MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						
						case 40:
							instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						
						case 88:
							instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						
						case 98:
							instance.Nick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						
						default:
							global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							uint fieldId = key.Field;
							switch(fieldId) {
								case 0:
									throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: " + fieldId + ", something went wrong in the stream");
							}
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
					
				}
				
				return instance;
			}

		}

	}

}
