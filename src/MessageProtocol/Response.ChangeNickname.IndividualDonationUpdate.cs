/*
 * Reads and writes three response messages in the protocol buffers wire format, using the
 * SilentOrbit ProtocolParser helpers for varints, strings and keys. Every parse loop first matches
 * whole one-byte keys for the common fields and falls back to ReadKey for anything else, skipping
 * fields it does not know. The loops stop in one of three ways: at end of stream, at a length
 * prefix read from the stream, or at a byte count the caller passes. Parsing writes into the
 * instance it is given, so fields missing from the bytes keep their earlier values.
 * KingdomJoinReject and ChangeNickname also serialize, writing fields in a fixed order and sizing
 * each nested GroupInfo in a scratch MemoryStream borrowed from the shared ProtocolParser.Stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace MessageProtocol
{
	public partial class Response{
		public partial class KingdomJoinReject {
			/// <summary>
			/// Reads a length prefix, then parses fields until the stream position reaches the end
			/// of that span. Fields absent from the bytes keep the values the instance already had,
			/// so reusing an instance merges data rather than resetting it. The stream must support
			/// Position, because both the limit and the loop test use it.
			/// </summary>
			public static global::MessageProtocol.Response.KingdomJoinReject DeserializeLengthDelimited(System.IO.Stream stream, global::MessageProtocol.Response.KingdomJoinReject instance)
			{
				long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				// The prefix is relative, so it is turned into an absolute position: a prefix of
				// 30 whose last byte ends at position 100 gives a limit of 130.
				limit += stream.Position;
				while(stream.Position < limit){
					int keyByte = stream.ReadByte();
					// Running out of bytes inside the span means the prefix promised more data
					// than the stream holds, so this is an error here, not a normal end as in the
					// unbounded Deserialize overloads.
					if (keyByte == -1)
						throw new System.IO.EndOfStreamException();
					// Each case is a complete one-byte key, (field << 3) | wire type: 18 is field
					// 2 length-delimited, 40 field 5 varint, 88 field 11 varint, 98 field 12
					// length-delimited, 104 field 13 varint, 114 field 14 length-delimited, 120
					// field 15 varint.
					switch (keyByte)
					{
					case 18:
						// A second field-2 entry does not replace an existing GroupInfo; the
						// existing object is passed to the overload that takes an instance.
						if(instance.ReceiveGroup == null)
							instance.ReceiveGroup = global::MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
						else
							global::MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
						continue;
					case 40:
						instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 88:
						instance.KingUserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 98:
						instance.KingUserNick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 104:
						instance.TargetUserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 114:
						instance.TargetUserNick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 120:
						instance.KingdomNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					}
					// Bytes no case matched land here: unknown fields, a known field number sent
					// with another wire type, or the first byte of a multi-byte key. ReadKey
					// decodes the full key starting from this byte.
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					// Valid protobuf data never uses field number 0, so seeing it means the reader
					// is misaligned or the data is corrupt.
					if (key.Field == 0)
						throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
				}
				
				// The loop only stops once the position reaches the limit, so a last field that
				// ran over the prefix boundary shows up only in this check.
				if(stream.Position != limit)
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");

				
				return instance;
								
			}
			

			/// <summary>
			/// Same parse as DeserializeLengthDelimited, but the caller gives the byte count and no
			/// prefix is read; starting at position 10 with length 5, parsing stops at position 15.
			/// </summary>
			public static global::MessageProtocol.Response.KingdomJoinReject DeserializeLength(System.IO.Stream stream, int length, global::MessageProtocol.Response.KingdomJoinReject instance)
			{
				long limit = stream.Position + length;
				while(stream.Position < limit){
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new System.IO.EndOfStreamException();
					switch (keyByte)
					{
					case 18:
						if(instance.ReceiveGroup == null)
							instance.ReceiveGroup = global::MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
						else
							global::MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
						continue;
					case 40:
						instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 88:
						instance.KingUserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 98:
						instance.KingUserNick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 104:
						instance.TargetUserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 114:
						instance.TargetUserNick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 120:
						instance.KingdomNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					}
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
				}
				
				if(stream.Position != limit)
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");

				
				return instance;
								
			}
			

			/// <summary>
			/// Writes the fields in key order 2, 5, 11, 12, 13, 14, 15, including numbers that are
			/// zero, so a reader always receives all seven. ReceiveGroup, KingUserNick and
			/// TargetUserNick must be non-null; when one is null, ArgumentNullException is thrown
			/// after the earlier fields are already in stream.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, global::MessageProtocol.Response.KingdomJoinReject instance)
			{
				// Scratch buffer for the nested GroupInfo, taken from the shared
				// ProtocolParser.Stack and pushed back at the end.
				var msField1Stream = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();

				if(instance.ReceiveGroup == null)
					throw new ArgumentNullException("ReceiveGroup", "Required by proto specification.");
				stream.WriteByte(18);
				
				// Clears whatever a previous user left in the scratch stream, so the length
				// measured below covers only this GroupInfo.
				msField1Stream.SetLength(0);
				global::MessageProtocol.GroupInfo.Serialize(msField1Stream, instance.ReceiveGroup);
				// The nested message has to be fully encoded before its size is known, which is
				// why it goes through the scratch stream and not straight into stream.
				uint SizeField1Full = (uint)msField1Stream.Length;
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, SizeField1Full);
				// GetBuffer returns the whole backing array, which can be longer than the data, so
				// only Length bytes are copied after the size prefix.
				stream.Write(msField1Stream.GetBuffer(), 0, (int)msField1Stream.Length);
				
				stream.WriteByte(40);
				// Written even when zero; the deserializers set Sequence only when key 40 is
				// present.
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Sequence);
				
				stream.WriteByte(88);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.KingUserNo);
				
				if(instance.KingUserNick == null)
					throw new ArgumentNullException("KingUserNick", "Required by proto specification.");
				stream.WriteByte(98);
				// Encoded as UTF-8, the form ReadString decodes under key 98 in the deserializers
				// above.
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.KingUserNick));
				
				stream.WriteByte(104);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.TargetUserNo);
				
				if(instance.TargetUserNick == null)
					throw new ArgumentNullException("TargetUserNick", "Required by proto specification.");
				stream.WriteByte(114);
				// A null TargetUserNick is rejected before key 114 is written, but fields 2
				// through 13 are already in stream by then.
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.TargetUserNick));
				
				stream.WriteByte(120);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomNo);
				
				// Returns the scratch stream to the pool so the next Serialize call can reuse its
				// buffer.
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField1Stream);
			}
			

			/// <summary>
			/// ToArray copies only the written bytes, so the array length equals the encoded size
			/// of the message.
			/// </summary>
			public static byte[] SerializeToBytes(MessageProtocol.Response.KingdomJoinReject instance)
			{
				using (var ms = new System.IO.MemoryStream())
				{
					MessageProtocol.Response.KingdomJoinReject.Serialize(ms, instance);
					return ms.ToArray();
				}
			}
			
			/// <summary>
			/// The whole message is encoded to an array first, because its byte count has to be
			/// written ahead of it; DeserializeLengthDelimited reads that count back with
			/// ReadUInt32 to find where the message ends.
			/// </summary>
			public static void SerializeLengthDelimited(System.IO.Stream stream, global::MessageProtocol.Response.KingdomJoinReject instance)
			{
				byte[] data = MessageProtocol.Response.KingdomJoinReject.SerializeToBytes(instance);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
				stream.Write(data, 0, data.Length);
			}
			

			/// <summary>
			/// Required when writing: Serialize throws if it is null. When reading, repeated
			/// field-2 entries go into one object.
			/// </summary>
			public global::MessageProtocol.GroupInfo ReceiveGroup { get; set; }
			public ulong Sequence { get; set; }
			public ulong KingUserNo { get; set; }
			/// <summary>
			/// Required when writing; Serialize throws ArgumentNullException if it is null.
			/// </summary>
			public string KingUserNick { get; set; }
			public ulong TargetUserNo { get; set; }
			/// <summary>
			/// Required when writing, like KingUserNick; encoded as UTF-8 under key 114.
			/// </summary>
			public string TargetUserNick { get; set; }
			public ulong KingdomNo { get; set; }
			
		}
			
		/// <summary>
		/// Message with fields 1 (UserNo), 2 (ReceiveGroup), 5 (Sequence), 11 (BeforeNick) and 12
		/// (AfterNick). Static helpers create or fill instances from streams and arrays and write
		/// them back out.
		/// </summary>
		[global::System.Serializable]
		public class ChangeNickname {
		    public ChangeNickname() {}
			
			/// <summary>
			/// Parses until the stream has no more bytes, so the message must be the last thing in
			/// the stream; use DeserializeLengthDelimited when more data follows it.
			/// </summary>
			public static MessageProtocol.Response.ChangeNickname Deserialize(System.IO.Stream stream)
			{
				MessageProtocol.Response.ChangeNickname instance = new MessageProtocol.Response.ChangeNickname();
				global::MessageProtocol.Response.ChangeNickname.Deserialize(stream, instance);
				return instance;
			}
			

			/// <summary>
			/// Fresh instance filled from a length-prefixed span; bytes after the span stay unread
			/// for the caller.
			/// </summary>
			public static MessageProtocol.Response.ChangeNickname DeserializeLengthDelimited(System.IO.Stream stream)
			{
				MessageProtocol.Response.ChangeNickname instance = new MessageProtocol.Response.ChangeNickname();
				global::MessageProtocol.Response.ChangeNickname.DeserializeLengthDelimited(stream, instance);
				return instance;
			}
			

			/// <summary>
			/// Fresh instance filled from exactly length bytes starting at the current position.
			/// </summary>
			public static MessageProtocol.Response.ChangeNickname DeserializeLength(System.IO.Stream stream, int length)
			{
				MessageProtocol.Response.ChangeNickname instance = new MessageProtocol.Response.ChangeNickname();
				global::MessageProtocol.Response.ChangeNickname.DeserializeLength(stream, length, instance);
				return instance;
			}
			

			/// <summary>
			/// Wraps the array in a MemoryStream and parses to its end, so the whole array is
			/// treated as one message.
			/// </summary>
			public static MessageProtocol.Response.ChangeNickname Deserialize(byte[] buffer)
			{
				MessageProtocol.Response.ChangeNickname instance = new MessageProtocol.Response.ChangeNickname();
				using (var ms = new System.IO.MemoryStream(buffer))
					global::MessageProtocol.Response.ChangeNickname.Deserialize(ms, instance);
				return instance;
			}
			

			/// <summary>
			/// Fills the given instance: fields in buffer overwrite its values, fields not in
			/// buffer keep them.
			/// </summary>
			public static MessageProtocol.Response.ChangeNickname Deserialize(byte[] buffer, global::MessageProtocol.Response.ChangeNickname instance)
			{
				using (var ms = new System.IO.MemoryStream(buffer))
					global::MessageProtocol.Response.ChangeNickname.Deserialize(ms, instance);
				return instance;
			}
			

			/// <summary>
			/// End of stream ends the loop normally, so an empty stream returns the instance
			/// unchanged. One-byte keys: 8 is field 1 varint, 18 field 2 length-delimited, 40 field
			/// 5 varint, 90 field 11 length-delimited, 98 field 12 length-delimited.
			/// </summary>
			public static global::MessageProtocol.Response.ChangeNickname Deserialize(System.IO.Stream stream, global::MessageProtocol.Response.ChangeNickname instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
					case 8:
						instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						// An existing ReceiveGroup is passed in and filled rather than replaced.
						if(instance.ReceiveGroup == null)
							instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
						continue;
					case 40:
						instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 90:
						instance.BeforeNick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 98:
						instance.AfterNick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					}
					
					// Unmatched bytes are decoded as full keys and their payloads skipped, which
					// keeps the reader aligned past fields this class does not define.
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
				}
				
				return instance;
			}
			
			/// <summary>
			/// Same field handling as Deserialize, but bounded by a length prefix read first;
			/// hitting end of stream before that bound throws.
			/// </summary>
			public static MessageProtocol.Response.ChangeNickname DeserializeLengthDelimited(System.IO.Stream stream, global::MessageProtocol.Response.ChangeNickname instance)
			{
				long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				// Example: a prefix of 12 read ending at position 40 lets parsing run up to
				// position 52.
				limit += stream.Position;
				while(stream.Position < limit){
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new System.IO.EndOfStreamException();
					switch (keyByte)
					{
					case 8:
						instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						if(instance.ReceiveGroup == null)
							instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
						continue;
					case 40:
						instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 90:
						instance.BeforeNick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 98:
						instance.AfterNick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					}
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
				}
				
				// Catches a field whose payload ran over the prefix boundary, which the loop test
				// alone does not detect.
				if(stream.Position != limit)
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");

				
				return instance;
								
			}
			

			/// <summary>
			/// Bounded by a caller-given byte count instead of a prefix; stopping short of it with
			/// no bytes left throws EndOfStreamException.
			/// </summary>
			public static MessageProtocol.Response.ChangeNickname DeserializeLength(System.IO.Stream stream, int length, global::MessageProtocol.Response.ChangeNickname instance)
			{
				long limit = stream.Position + length;
				while(stream.Position < limit){
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new System.IO.EndOfStreamException();
					switch (keyByte)
					{
					case 8:
						instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						if(instance.ReceiveGroup == null)
							instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
						continue;
					case 40:
						instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 90:
						instance.BeforeNick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 98:
						instance.AfterNick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					}
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
				}
				
				if(stream.Position != limit)
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");

				
				return instance;
								
			}
			

			/// <summary>
			/// Writes fields 1, 2, 5, 11 and 12 in that order. UserNo and Sequence are always
			/// written, zero included; a null ReceiveGroup, BeforeNick or AfterNick throws
			/// ArgumentNullException after the fields before it are written.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, global::MessageProtocol.Response.ChangeNickname instance)
			{
				// Scratch buffer for sizing the nested GroupInfo, borrowed from the shared
				// ProtocolParser.Stack.
				var msField1Stream = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();

				stream.WriteByte(8);
				
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.UserNo);
				
				if(instance.ReceiveGroup == null)
					throw new ArgumentNullException("ReceiveGroup", "Required by proto specification.");
				stream.WriteByte(18);
				
				// Resets the reused scratch stream so bytes from an earlier message are not
				// counted.
				msField1Stream.SetLength(0);
				MessageProtocol.GroupInfo.Serialize(msField1Stream, instance.ReceiveGroup);
				// The size of the encoded GroupInfo is written ahead of its bytes, which lets the
				// reader's GroupInfo.DeserializeLengthDelimited find where it ends.
				uint SizeField1Full = (uint)msField1Stream.Length;
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, SizeField1Full);
				// Only Length bytes are copied, because GetBuffer can return an array larger than
				// the data.
				stream.Write(msField1Stream.GetBuffer(), 0, (int)msField1Stream.Length);
				
				stream.WriteByte(40);
				
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Sequence);
				
				if(instance.BeforeNick == null)
					throw new ArgumentNullException("BeforeNick", "Required by proto specification.");
				stream.WriteByte(90);
				// Encoded as UTF-8 under key 90, which the deserializers read back with
				// ReadString.
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.BeforeNick));
				
				if(instance.AfterNick == null)
					throw new ArgumentNullException("AfterNick", "Required by proto specification.");
				stream.WriteByte(98);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.AfterNick));
				
				// Puts the scratch stream back so later Serialize calls reuse it.
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField1Stream);
			}
			

			/// <summary>
			/// ToArray trims to the written length, so the returned array holds exactly one encoded
			/// message.
			/// </summary>
			public static byte[] SerializeToBytes(MessageProtocol.Response.ChangeNickname instance)
			{
				using (var ms = new System.IO.MemoryStream())
				{
					MessageProtocol.Response.ChangeNickname.Serialize(ms, instance);
					return ms.ToArray();
				}
			}
			
			/// <summary>
			/// Encodes to an array first so the byte count can be written before the data; the
			/// count is what the DeserializeLengthDelimited overloads read.
			/// </summary>
			public static void SerializeLengthDelimited(System.IO.Stream stream, global::MessageProtocol.Response.ChangeNickname instance)
			{
				byte[] data = MessageProtocol.Response.ChangeNickname.SerializeToBytes(instance);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
				stream.Write(data, 0, data.Length);
			}
			

			/// <summary>
			/// Field 1, written first by Serialize even when zero.
			/// </summary>
			public ulong UserNo { get; set; }
			/// <summary>
			/// Required when writing; on reading, repeated entries fill one object.
			/// </summary>
			public global::MessageProtocol.GroupInfo ReceiveGroup { get; set; }
			public ulong Sequence { get; set; }
			/// <summary>
			/// Required when writing, as is AfterNick; Serialize throws ArgumentNullException if
			/// either is null.
			/// </summary>
			public string BeforeNick { get; set; }
			public string AfterNick { get; set; }
			
		}
	
		[global::System.Serializable]
		public partial class IndividualDonationUpdate {
		    /// <summary>
		    /// Leaves DonationProgressList null; each deserializer with an instance parameter
		    /// creates an empty list before parsing, so a parsed instance always has a list.
		    /// </summary>
		    public IndividualDonationUpdate() {}
			
			public uint DonationType { get; set; }
			public global::MessageProtocol.GroupInfo ReceiveGroup { get; set; }
			public ulong DonationRegisterUserNo { get; set; }
			public string DonationRegisterUserNick { get; set; }
			public string DonationRegisterUserId { get; set; }
			public ulong Sequence { get; set; }
			/// <summary>
			/// RegisterTime, RemainingTime and EndTime are signed but read as unsigned varints and
			/// cast, so a varint holding 2^64 - 1 becomes -1.
			/// </summary>
			public long RegisterTime { get; set; }
			public long RemainingTime { get; set; }
			public long EndTime { get; set; }
			/// <summary>
			/// Field 20, reached only through the multi-byte key path because its key does not fit
			/// in one byte.
			/// </summary>
			public string ChattingMessage { get; set; }
			public uint DonationCardTableNo { get; set; }
			public uint DonationCardQuantity { get; set; }
			public uint DonationCardLimitQuantity { get; set; }
			public uint ReceiverCardNo { get; set; }
			public uint ReceiverCardQuantity { get; set; }
			/// <summary>
			/// Repeated field 26: each occurrence appends one DonationProgress, so parsing into an
			/// instance that already has items adds to them.
			/// </summary>
			public List<MessageProtocol.DonationProgress> DonationProgressList { get; set; }
			
			/// <summary>
			/// Parses to end of stream into a new instance, so the message must be the last data in
			/// the stream.
			/// </summary>
			public static MessageProtocol.Response.IndividualDonationUpdate Deserialize(System.IO.Stream stream)
			{
				MessageProtocol.Response.IndividualDonationUpdate instance = new MessageProtocol.Response.IndividualDonationUpdate();
				MessageProtocol.Response.IndividualDonationUpdate.Deserialize(stream, instance);
				return instance;
			}
			

			/// <summary>
			/// Parses one length-prefixed message into a new instance and leaves any following
			/// bytes unread.
			/// </summary>
			public static MessageProtocol.Response.IndividualDonationUpdate DeserializeLengthDelimited(System.IO.Stream stream)
			{
				MessageProtocol.Response.IndividualDonationUpdate instance = new MessageProtocol.Response.IndividualDonationUpdate();
				MessageProtocol.Response.IndividualDonationUpdate.DeserializeLengthDelimited(stream, instance);
				return instance;
			}
			

			public static MessageProtocol.Response.IndividualDonationUpdate DeserializeLength(System.IO.Stream stream, int length)
			{
				MessageProtocol.Response.IndividualDonationUpdate instance = new MessageProtocol.Response.IndividualDonationUpdate();
				MessageProtocol.Response.IndividualDonationUpdate.DeserializeLength(stream, length, instance);
				return instance;
			}
			

			/// <summary>
			/// Treats the whole array as one message by parsing its MemoryStream to the end.
			/// </summary>
			public static MessageProtocol.Response.IndividualDonationUpdate Deserialize(byte[] buffer)
			{
				MessageProtocol.Response.IndividualDonationUpdate instance = new MessageProtocol.Response.IndividualDonationUpdate();
				using (var ms = new System.IO.MemoryStream(buffer))
					MessageProtocol.Response.IndividualDonationUpdate.Deserialize(ms, instance);
				return instance;
			}
			

			/// <summary>
			/// Merges the array's fields into the given instance; list entries are appended after
			/// any already present.
			/// </summary>
			public static MessageProtocol.Response.IndividualDonationUpdate Deserialize(byte[] buffer, MessageProtocol.Response.IndividualDonationUpdate instance)
			{
				using (var ms = new System.IO.MemoryStream(buffer))
					MessageProtocol.Response.IndividualDonationUpdate.Deserialize(ms, instance);
				return instance;
			}
			

			/// <summary>
			/// Creates the list before the loop so the field-26 case can always add to it. Parses
			/// until end of stream, which is the normal finish here.
			/// </summary>
			public static MessageProtocol.Response.IndividualDonationUpdate Deserialize(System.IO.Stream stream, MessageProtocol.Response.IndividualDonationUpdate instance)
			{
				if(instance.DonationProgressList == null)
					instance.DonationProgressList = new List<MessageProtocol.DonationProgress>();
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					// One-byte keys: 8 is field 1 varint, 18 field 2 length-delimited, 24 field 3
					// varint, 34 field 4 length-delimited, 40 field 5 varint, 50 field 6
					// length-delimited, 56 field 7 varint, 64 field 8 varint, 72 field 9 varint.
					switch (keyByte)
					{
					case 8:
						instance.DonationType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 18:
						if(instance.ReceiveGroup == null)
							instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
						continue;
					case 24:
						instance.DonationRegisterUserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 34:
						instance.DonationRegisterUserNick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 50:
						instance.DonationRegisterUserId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 40:
						instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 56:
						// The varint is read as ulong and reinterpreted as long, so values at or
						// above 2^63 come out negative.
						instance.RegisterTime = (long) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 64:
						instance.RemainingTime = (long) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 72:
						instance.EndTime = (long) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					}
					// Fields 16 and above cannot be matched as one byte: field 20 length-delimited
					// has key (20 << 3) | 2 = 162, which as a varint takes two bytes, so these
					// keys are decoded here and handled by field number.
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
					case 0:
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					// Each of the higher fields is read only when its key carries the wire type
					// this field uses, checked before any payload is consumed.
					case 20:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited) {
							break;
						}
						instance.ChattingMessage = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue; 
					case 21:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint) {
							break;
						}
						instance.DonationCardTableNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue; 
					case 23:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint) {
							break;
						}
						instance.DonationCardQuantity = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue; 
					// Field 24 here is not the one-byte key 24 above; that key is field 3 with
					// varint wire type.
					case 24:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint) {
							break;
						}
						instance.DonationCardLimitQuantity = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue; 
					case 22:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint) {
							break;
						}
						instance.ReceiverCardNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue; 
					case 25:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint) {
							break;
						}
						instance.ReceiverCardQuantity = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue; 
					case 26:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited) {
							break;
						}
						// Each field-26 entry is a length-delimited DonationProgress, appended in
						// the order it appears in the stream.
						instance.DonationProgressList.Add(global::MessageProtocol.DonationProgress.DeserializeLengthDelimited(stream));
						continue; 
					// Field numbers this class does not define have their payload skipped with
					// SkipKey so parsing stays aligned.
					default:
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						break;
					}
				}
				
				return instance;
			}
			
			/// <summary>
			/// Same field handling as Deserialize, bounded by a length prefix read first; the list
			/// is created before the prefix is read.
			/// </summary>
			public static MessageProtocol.Response.IndividualDonationUpdate DeserializeLengthDelimited(System.IO.Stream stream, MessageProtocol.Response.IndividualDonationUpdate instance)
			{
				if(instance.DonationProgressList == null)
					instance.DonationProgressList = new List<MessageProtocol.DonationProgress>();
				// The prefix is added to the position after it, giving an absolute end: prefix 50
				// read ending at position 8 means stop at 58.
				long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				limit += stream.Position;
				while(stream.Position < limit){
					int keyByte = stream.ReadByte();
					// Inside a prefixed span, running out of bytes is an error, unlike the
					// unbounded Deserialize where it ends the loop.
					if (keyByte == -1)
						throw new System.IO.EndOfStreamException();
					switch (keyByte)
					{
					case 8:
						instance.DonationType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 18:
						if(instance.ReceiveGroup == null)
							instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
						continue;
					case 24:
						instance.DonationRegisterUserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 34:
						instance.DonationRegisterUserNick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 50:
						instance.DonationRegisterUserId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 40:
						instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 56:
						instance.RegisterTime = (long) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 64:
						instance.RemainingTime = (long) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 72:
						instance.EndTime = (long) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					}
					// Multi-byte keys and unmatched one-byte keys are decoded here; field 0
					// throws, known higher fields are read, and other field numbers are skipped.
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
					case 0:
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					case 20:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited) {
							break;
						}
						instance.ChattingMessage = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue; 
					case 21:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint) {
							break;
						}
						instance.DonationCardTableNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue; 
					case 23:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint) {
							break;
						}
						instance.DonationCardQuantity = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue; 
					case 24:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint) {
							break;
						}
						instance.DonationCardLimitQuantity = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue; 
					case 22:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint) {
							break;
						}
						instance.ReceiverCardNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue; 
					case 25:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint) {
							break;
						}
						instance.ReceiverCardQuantity = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue; 
					case 26:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited) {
							break;
						}
						instance.DonationProgressList.Add(global::MessageProtocol.DonationProgress.DeserializeLengthDelimited(stream));
						continue; 
					default:
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						break;
					}
				}
				
				// A field that ran over the prefix boundary leaves the position past the limit;
				// this check reports it.
				if(stream.Position != limit)
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				
				return instance;
								
			}
			

			/// <summary>
			/// Bounded by a caller-given byte count: starting at position 100 with length 20,
			/// parsing stops at 120, and running out of data earlier throws.
			/// </summary>
			public static MessageProtocol.Response.IndividualDonationUpdate DeserializeLength(System.IO.Stream stream, int length, MessageProtocol.Response.IndividualDonationUpdate instance)
			{
				if(instance.DonationProgressList == null)
					instance.DonationProgressList = new List<MessageProtocol.DonationProgress>();
				// No prefix is read; the caller is expected to know the message size already.
				long limit = stream.Position + length;
				while(stream.Position < limit){
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new System.IO.EndOfStreamException();
					switch (keyByte)
					{
					case 8:
						instance.DonationType = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue;
					case 18:
						if(instance.ReceiveGroup == null)
							instance.ReceiveGroup = MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream);
						else
							MessageProtocol.GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
						continue;
					case 24:
						instance.DonationRegisterUserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 34:
						instance.DonationRegisterUserNick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 50:
						instance.DonationRegisterUserId = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 40:
						instance.Sequence = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 56:
						instance.RegisterTime = (long) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 64:
						instance.RemainingTime = (long) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 72:
						instance.EndTime = (long) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					}
					// Same fallback as the other overloads: bytes no case matched are decoded as
					// full keys and handled by field number.
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
					case 0:
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					case 20:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited) {
							break;
						}
						instance.ChattingMessage = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue; 
					case 21:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint) {
							break;
						}
						instance.DonationCardTableNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue; 
					case 23:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint) {
							break;
						}
						instance.DonationCardQuantity = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue; 
					case 24:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint) {
							break;
						}
						instance.DonationCardLimitQuantity = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue; 
					case 22:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint) {
							break;
						}
						instance.ReceiverCardNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue; 
					case 25:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint) {
							break;
						}
						instance.ReceiverCardQuantity = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
						continue; 
					case 26:
						if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited) {
							break;
						}
						instance.DonationProgressList.Add(global::MessageProtocol.DonationProgress.DeserializeLengthDelimited(stream));
						continue; 
					default:
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						break;
					}
				}
				
				// The position must land exactly on the caller's bound; overshooting means the
				// last field extended past the given length.
				if(stream.Position != limit)
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				
				return instance;
								
			}
		}
	}
}
