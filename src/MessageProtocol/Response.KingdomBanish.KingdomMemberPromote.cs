/*
 * Encodes and decodes kingdom event responses as protocol buffer messages, using the SilentOrbit
 * ProtocolBuffers parser. Each field is written as a key byte, which is the field number shifted
 * left three bits OR'd with the wire type. The key is followed by a varint or by a length-prefixed
 * payload, and the writers emit fields in ascending field order. Readers switch on the key byte to
 * place each value in the matching property. The nested ReceiveGroup is handled by GroupInfo,
 * which is encoded into a scratch MemoryStream borrowed from ProtocolParser.Stack so that its
 * length can be written before it. Length-delimited variants prefix a whole message with its byte
 * count so several messages can share one stream.
 */
using System;
using System.IO;
using System.Text;

namespace MessageProtocol
{
	public partial class Response
	{
		/// <summary>
		/// 왕국 탈퇴
		/// </summary>
		public partial class KingdomLeave
		{
			/// <summary>
			/// Writes the message with no outer length prefix, in this order: key 18 (field 2,
			/// length-delimited) with the group, key 40 (field 5, varint) with Sequence, key 88
			/// (field 11, varint) with UserNo, and key 98 (field 12, length-delimited) with Nick in
			/// UTF-8. A null ReceiveGroup throws before any byte reaches the stream. A null Nick
			/// throws only after the first three fields have been written.
			/// </summary>
			public static void Serialize(Stream stream, KingdomLeave instance)
			{
				// Borrows a scratch stream from the parser's shared pool; the Push at the end
				// hands it back for the next caller.
				MemoryStream data = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
				if (instance.ReceiveGroup == null)
					throw new ArgumentNullException("ReceiveGroup", "Required by proto specification.");
				stream.WriteByte(18);
				// Clears bytes left by a previous user of the pooled stream so that only this
				// group's bytes are measured.
				data.SetLength(0);
				GroupInfo.Serialize(data, instance.ReceiveGroup);

				// The group is encoded into the scratch stream first because protocol buffers
				// require its byte count to come before its bytes.
				uint length = (uint)data.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
				// GetBuffer exposes the internal array, which can be longer than the data written,
				// so exactly length bytes are copied.
				stream.Write(data.GetBuffer(), 0, (int)length);

				stream.WriteByte(40);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.Sequence);

				stream.WriteByte(88);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.UserNo);

				if (instance.Nick == null)
					throw new System.ArgumentNullException("Nick", "Required by proto specification.");
				// Field 12 with wire type 2 gives 12 << 3 | 2 = 98.
				stream.WriteByte(98);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.Nick));

				SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(data);
			}

			/// <summary>
			///  수신 그룹 정보.
			/// </summary>
			public GroupInfo ReceiveGroup { get; set; }
			/// <summary>
			/// 패킷의 일련번호
			/// </summary>
			public ulong Sequence { get; set; }
			/// <summary>
			///  누가 왕국을 탈퇴했나..
			/// </summary>
			public ulong UserNo { get; set; }
			/// <summary>
			/// Required when serializing; it is written as UTF-8 bytes under key 98.
			/// </summary>
			public string Nick { get; set; }

			/// <summary>
			/// Serializes into a fresh MemoryStream and returns ToArray, so the array holds exactly
			/// the message bytes and none of the stream's spare capacity.
			/// </summary>
			public static byte[] SerializeToBytes(KingdomLeave instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			/// <summary>
			/// Writes the message size as a varint and then the message itself. The message is
			/// built in full first because its size must be known before any of it is written.
			/// </summary>
			public static void SerializeLengthDelimited(Stream stream, KingdomLeave instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// 왕국 추방
		/// </summary>
		[Serializable]
		public class KingdomBanish
		{
			/// <summary>
			/// Every property starts at its default, so ReceiveGroup and both nick strings stay
			/// null until they are read or set.
			/// </summary>
			public KingdomBanish() { }

			/// <summary>
			/// Reads fields until the stream ends, so the stream must hold this one message and
			/// nothing after it.
			/// </summary>
			public static MessageProtocol.Response.KingdomBanish Deserialize(Stream stream)
			{
				MessageProtocol.Response.KingdomBanish instance = new MessageProtocol.Response.KingdomBanish();
				Deserialize(stream, instance);
				return instance;
			}

			/// <summary>
			/// Reads a varint byte count, then exactly that many bytes into a new instance.
			/// </summary>
			public static MessageProtocol.Response.KingdomBanish DeserializeLengthDelimited(Stream stream)
			{
				MessageProtocol.Response.KingdomBanish instance = new MessageProtocol.Response.KingdomBanish();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			/// <summary>
			/// Reads exactly length bytes from the current position; the stream must report
			/// Position.
			/// </summary>
			public static MessageProtocol.Response.KingdomBanish DeserializeLength(Stream stream, int length)
			{
				MessageProtocol.Response.KingdomBanish instance = new MessageProtocol.Response.KingdomBanish();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			/// <summary>
			/// Wraps the array in a MemoryStream and parses it to its end as a single message.
			/// </summary>
			public static MessageProtocol.Response.KingdomBanish Deserialize(byte[] buffer)
			{
				MessageProtocol.Response.KingdomBanish instance = new MessageProtocol.Response.KingdomBanish();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Merges the array into an existing instance. Fields present in the bytes overwrite
			/// old values, absent fields keep theirs, and the same instance is returned.
			/// </summary>
			public static MessageProtocol.Response.KingdomBanish Deserialize(byte[] buffer, MessageProtocol.Response.KingdomBanish instance)
			{
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Unbounded reader that takes one key byte per pass. It ends normally only when
			/// ReadByte returns -1 at a key boundary; an end of stream inside a value is left to
			/// the parser's read calls.
			/// </summary>
			public static MessageProtocol.Response.KingdomBanish Deserialize(Stream stream, MessageProtocol.Response.KingdomBanish instance)
			{
				while (true)
				{
					int key = stream.ReadByte();
					if (key == -1)
						break;
					switch (key)
					{
						// Key 18 is field 2 with wire type 2. If a group already exists, the new
						// bytes are merged into it rather than replacing it.
						case 18:
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
							else
								GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 40:
							instance.Sequence = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						// Keys 88, 98, 104 and 114 are fields 11 to 14. The varint keys 88 and 104
						// carry wire type 0, and the string keys 98 and 114 carry wire type 2.
						case 88:
							instance.KingUserNo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:
							instance.KingUserNick = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 104:
							instance.TargetUserNo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 114:
							instance.TargetUserNick = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						// A byte not matched above is decoded as a full varint key, which is
						// needed for field numbers of 16 and up because their keys take more than
						// one byte.
						default:
							{
								var pair = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)key, stream);
								switch (pair.Field)
								{
									// Unknown fields are skipped according to their wire type so
									// that the next key is read at the right place.
									default:
										SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, pair);
										break;
									// Field number 0 is invalid in protocol buffers, so it means
									// the stream is corrupt or reading has lost its place.
									case 0:
										throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
									// Field 16 as a varint has key 16 << 3 = 128, which goes on
									// the wire as 0x80 0x01, so it is only recognised after
									// ReadKey has consumed both bytes.
									case 16:
										if (pair.WireType == SilentOrbit.ProtocolBuffers.Wire.Varint)
										{
											instance.KingdomNo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
											continue;
										}
										break;
								}

								break;
							}
					}
				}
				return instance;
			}

			/// <summary>
			/// Reads the varint length prefix, then hands off to DeserializeLength for the bounded
			/// read.
			/// </summary>
			public static MessageProtocol.Response.KingdomBanish DeserializeLengthDelimited(Stream stream, MessageProtocol.Response.KingdomBanish instance)
			{
				long length = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				return DeserializeLength(stream, (int)length, instance);
			}

			/// <summary>
			/// Handles fields the same way as the unbounded reader but stops at stream.Position +
			/// length. For example, at Position 10 with length 5 the loop ends once Position
			/// reaches 15, while a value that carries Position to 17 throws
			/// ProtocolBufferException.
			/// </summary>
			public static MessageProtocol.Response.KingdomBanish DeserializeLength(Stream stream, int length, MessageProtocol.Response.KingdomBanish instance)
			{
				long endPosition = stream.Position + length;
				while (true)
				{
					if (stream.Position >= endPosition)
					{
						if (stream.Position == endPosition)
							break;
						else
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					}
					// Inside a bounded message, running out of data before the end position means
					// the stream was cut short, so this throws instead of stopping.
					int key = stream.ReadByte();
					if (key == -1)
						throw new System.IO.EndOfStreamException();
					switch (key)
					{
						case 18:
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
							else
								GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 40:
							instance.Sequence = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:
							instance.KingUserNo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:
							instance.KingUserNick = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 104:
							instance.TargetUserNo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 114:
							instance.TargetUserNick = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						default:
							{
								var pair = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)key, stream);
								switch (pair.Field)
								{
									default:
										SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, pair);
										break;
									case 0:
										throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
									case 16:
										if (pair.WireType == SilentOrbit.ProtocolBuffers.Wire.Varint)
										{
											instance.KingdomNo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
											continue;
										}
										break;
								}

								break;
							}
					}
				}
				return instance;
			}

			/// <summary>
			/// Writes fields 2, 5, 11, 12, 13, 14 and 16 in ascending order. ReceiveGroup,
			/// KingUserNick and TargetUserNick must be non-null. The two nick checks run after
			/// earlier fields are written, so a throw can leave part of a message in the stream.
			/// </summary>
			public static void Serialize(Stream stream, MessageProtocol.Response.KingdomBanish instance)
			{
				MemoryStream data = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
				if (instance.ReceiveGroup == null)
					throw new ArgumentNullException("ReceiveGroup", "Required by proto specification.");
				stream.WriteByte(18);
				data.SetLength(0);
				GroupInfo.Serialize(data, instance.ReceiveGroup);
				// The cast to uint is the form WriteUInt32 takes for the varint length prefix.
				uint length = (uint)data.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
				stream.Write(data.GetBuffer(), 0, (int)length);

				stream.WriteByte(40);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.Sequence);

				stream.WriteByte(88);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.KingUserNo);

				if (instance.KingUserNick == null)
					throw new System.ArgumentNullException("KingUserNick", "Required by proto specification.");
				stream.WriteByte(98);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.KingUserNick));

				stream.WriteByte(104);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.TargetUserNo);

				if (instance.TargetUserNick == null)
					throw new System.ArgumentNullException("TargetUserNick", "Required by proto specification.");
				stream.WriteByte(114);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.TargetUserNick));

				// Key for field 16 with wire type 0 is 128, which as a varint needs two bytes:
				// 0x80 (low seven bits zero, continuation set) and then 0x01.
				stream.WriteByte(128);
				stream.WriteByte(1);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomNo);

				SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(data);
			}

			/// <summary>
			/// 수신 그룹
			/// </summary>
			public GroupInfo ReceiveGroup { get; set; }
			/// <summary>
			/// 패킷의 일련번호
			/// </summary>
			public ulong Sequence { get; set; }
			/// <summary>
			/// 추방한 사람 UserNo
			/// </summary>
			public ulong KingUserNo { get; set; }
			/// <summary>
			/// 추방한 사람  닉네임
			/// </summary>
			public string KingUserNick { get; set; }
			/// <summary>
			/// 추방 당한 사람 UserNo
			/// </summary>
			public ulong TargetUserNo { get; set; }
			/// <summary>
			/// 추방 당한 사람 닉네임
			/// </summary>
			public string TargetUserNick { get; set; }
			/// <summary>
			/// Carried as field 16, the only field in this message whose key needs two bytes.
			/// </summary>
			public ulong KingdomNo { get; set; }

			/// <summary>
			/// Serializes into a fresh MemoryStream and returns exactly the written bytes.
			/// </summary>
			public static byte[] SerializeToBytes(MessageProtocol.Response.KingdomBanish instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			/// <summary>
			/// Prefixes the serialized bytes with their count as a varint, the framing that
			/// DeserializeLengthDelimited reads back.
			/// </summary>
			public static void SerializeLengthDelimited(Stream stream, MessageProtocol.Response.KingdomBanish instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// 계급 변동
		/// </summary>
		[Serializable]
		public class KingdomMemberPromote
		{
			/// <summary>
			/// Every property starts at its default, so ReceiveGroup and both nick strings stay
			/// null until they are read or set.
			/// </summary>
			public KingdomMemberPromote() { }

			public static MessageProtocol.Response.KingdomMemberPromote Deserialize(Stream stream)
			{
				MessageProtocol.Response.KingdomMemberPromote instance = new MessageProtocol.Response.KingdomMemberPromote();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomMemberPromote DeserializeLengthDelimited(Stream stream)
			{
				MessageProtocol.Response.KingdomMemberPromote instance = new MessageProtocol.Response.KingdomMemberPromote();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomMemberPromote DeserializeLength(Stream stream, int length)
			{
				MessageProtocol.Response.KingdomMemberPromote instance = new MessageProtocol.Response.KingdomMemberPromote();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomMemberPromote Deserialize(byte[] buffer)
			{
				MessageProtocol.Response.KingdomMemberPromote instance = new MessageProtocol.Response.KingdomMemberPromote();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomMemberPromote Deserialize(byte[] buffer, MessageProtocol.Response.KingdomMemberPromote instance)
			{
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Reads the same keys as the banish reader plus key 120 (field 15, varint) for
			/// PromotedMemberType. It runs until ReadByte returns -1.
			/// </summary>
			public static MessageProtocol.Response.KingdomMemberPromote Deserialize(Stream stream, MessageProtocol.Response.KingdomMemberPromote instance)
			{
				while (true)
				{
					int key = stream.ReadByte();
					if (key == -1)
						break;
					switch (key)
					{
						case 18:
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
							else
								GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 40:
							instance.Sequence = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:
							instance.KingUserNo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:
							instance.KingUserNick = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 104:
							instance.TargetUserNo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 114:
							instance.TargetUserNick = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						// Field 15 with wire type 0 gives 15 << 3 | 0 = 120, still below 128, so
						// it fits in the single-byte key switch.
						case 120:
							instance.PromotedMemberType = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							{
								var pair = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)key, stream);
								switch (pair.Field)
								{
									default:
										SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, pair);
										break;
									case 0:
										throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
									// Field 16 reaches this branch because its key starts with
									// byte 0x80, which no single-byte case above matches.
									case 16:
										if (pair.WireType == SilentOrbit.ProtocolBuffers.Wire.Varint)
										{
											instance.KingdomNo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
											continue;
										}
										break;
								}

								break;
							}
					}
				}
				return instance;
			}

			public static MessageProtocol.Response.KingdomMemberPromote DeserializeLengthDelimited(Stream stream, MessageProtocol.Response.KingdomMemberPromote instance)
			{
				// Reads the varint prefix that SerializeLengthDelimited writes, then parses
				// exactly that many bytes.
				long length = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				return DeserializeLength(stream, (int)length, instance);
			}

			/// <summary>
			/// Bounded reader: it stops when Position equals the start position plus length, and
			/// throws if a field carries it past that point or if the stream ends first.
			/// </summary>
			public static MessageProtocol.Response.KingdomMemberPromote DeserializeLength(Stream stream, int length, MessageProtocol.Response.KingdomMemberPromote instance)
			{
				long endPosition = stream.Position + length;
				while (true)
				{
					if (stream.Position >= endPosition)
					{
						if (stream.Position == endPosition)
							break;
						else
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					}
					int key = stream.ReadByte();
					if (key == -1)
						throw new System.IO.EndOfStreamException();
					switch (key)
					{
						case 18:
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
							else
								GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 40:
							instance.Sequence = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:
							instance.KingUserNo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:
							instance.KingUserNick = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 104:
							instance.TargetUserNo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 114:
							instance.TargetUserNick = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 120:
							instance.PromotedMemberType = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							{
								var pair = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)key, stream);
								switch (pair.Field)
								{
									default:
										SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, pair);
										break;
									case 0:
										throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
									case 16:
										if (pair.WireType == SilentOrbit.ProtocolBuffers.Wire.Varint)
										{
											instance.KingdomNo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
											continue;
										}
										break;
								}

								break;
							}
					}
				}
				return instance;
			}

			/// <summary>
			/// Same writer as the banish message with PromotedMemberType added under key 120. That
			/// field sits between the target nick (field 14) and KingdomNo (field 16) to keep field
			/// order ascending.
			/// </summary>
			public static void Serialize(Stream stream, MessageProtocol.Response.KingdomMemberPromote instance)
			{
				MemoryStream data = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
				if (instance.ReceiveGroup == null)
					throw new ArgumentNullException("ReceiveGroup", "Required by proto specification.");
				stream.WriteByte(18);
				data.SetLength(0);
				GroupInfo.Serialize(data, instance.ReceiveGroup);
				uint length = (uint)data.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
				stream.Write(data.GetBuffer(), 0, (int)length);

				stream.WriteByte(40);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.Sequence);

				stream.WriteByte(88);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.KingUserNo);

				if (instance.KingUserNick == null)
					throw new System.ArgumentNullException("KingUserNick", "Required by proto specification.");
				stream.WriteByte(98);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.KingUserNick));

				stream.WriteByte(104);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.TargetUserNo);

				if (instance.TargetUserNick == null)
					throw new System.ArgumentNullException("TargetUserNick", "Required by proto specification.");
				stream.WriteByte(114);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.TargetUserNick));

				// Written unconditionally, so a zero PromotedMemberType still goes on the wire.
				stream.WriteByte(120);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.PromotedMemberType);

				stream.WriteByte(128);
				stream.WriteByte(1);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomNo);

				SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(data);
			}

			/// <summary>
			/// 수신 그룹
			/// </summary>
			public GroupInfo ReceiveGroup { get; set; }
			/// <summary>
			/// 패킷의 일련번호
			/// </summary>
			public ulong Sequence { get; set; }
			/// <summary>
			/// 계급 변동을 일으킨 사람.
			/// </summary>
			public ulong KingUserNo { get; set; }
			/// <summary>
			/// 계급 변동을 일으킨 사람 닉네임
			/// </summary>
			public string KingUserNick { get; set; }
			/// <summary>
			/// 계급 변동이 일어난 사람
			/// </summary>
			public ulong TargetUserNo { get; set; }
			/// <summary>
			/// 계급 변동이 일어난 사람 닉네임
			/// </summary>
			public string TargetUserNick { get; set; }
			/// <summary>
			/// 변동된 계급
			/// </summary>
			public ulong PromotedMemberType { get; set; }
			/// <summary>
			/// Field 16, written with the two-byte key 0x80 0x01 and read through ReadKey in the
			/// default branch.
			/// </summary>
			public ulong KingdomNo { get; set; }

			/// <summary>
			/// Serializes into a fresh MemoryStream and returns exactly the written bytes.
			/// </summary>
			public static byte[] SerializeToBytes(MessageProtocol.Response.KingdomMemberPromote instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			/// <summary>
			/// Prefixes the serialized bytes with their count as a varint so that a
			/// length-delimited reader knows where this message ends.
			/// </summary>
			public static void SerializeLengthDelimited(Stream stream, MessageProtocol.Response.KingdomMemberPromote instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// 왕국장 위임
		/// </summary>
		[Serializable]
		public partial class KingdomMasterDelegation
		{
			/// <summary>
			/// Every property starts at its default until it is read or set.
			/// </summary>
			public KingdomMasterDelegation() { }

			public static MessageProtocol.Response.KingdomMasterDelegation Deserialize(Stream stream)
			{
				MessageProtocol.Response.KingdomMasterDelegation instance = new MessageProtocol.Response.KingdomMasterDelegation();
				Deserialize(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomMasterDelegation DeserializeLengthDelimited(Stream stream)
			{
				MessageProtocol.Response.KingdomMasterDelegation instance = new MessageProtocol.Response.KingdomMasterDelegation();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomMasterDelegation DeserializeLength(Stream stream, int length)
			{
				MessageProtocol.Response.KingdomMasterDelegation instance = new MessageProtocol.Response.KingdomMasterDelegation();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomMasterDelegation Deserialize(byte[] buffer)
			{
				MessageProtocol.Response.KingdomMasterDelegation instance = new MessageProtocol.Response.KingdomMasterDelegation();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MessageProtocol.Response.KingdomMasterDelegation Deserialize(byte[] buffer, MessageProtocol.Response.KingdomMasterDelegation instance)
			{
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Reads keys 18, 40, 88, 98, 104 and 114 plus field 16 through ReadKey, the same
			/// layout as the banish message, and continues until the stream ends.
			/// </summary>
			public static MessageProtocol.Response.KingdomMasterDelegation Deserialize(Stream stream, MessageProtocol.Response.KingdomMasterDelegation instance)
			{
				while (true)
				{
					int key = stream.ReadByte();
					if (key == -1)
						break;
					switch (key)
					{
						// A repeated key 18 merges into the existing group instead of replacing
						// it.
						case 18:
							if (instance.ReceiveGroup == null)
								instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
							else
								GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
							continue;
						case 40:
							instance.Sequence = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 88:
							instance.KingUserNo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 98:
							instance.KingUserNick = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 104:
							instance.TargetUserNo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 114:
							instance.TargetUserNick = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						default:
							{
								var pair = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)key, stream);
								switch (pair.Field)
								{
									default:
										SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, pair);
										break;
									case 0:
										throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
									case 16:
										if (pair.WireType == SilentOrbit.ProtocolBuffers.Wire.Varint)
										{
											instance.KingdomNo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
											continue;
										}
										break;
								}

								break;
							}
					}
				}
				return instance;
			}

			/// <summary>
			/// Reads the varint length prefix and then parses fields within that many bytes, with
			/// the bounded loop written directly in this method.
			/// </summary>
			public static MessageProtocol.Response.KingdomMasterDelegation DeserializeLengthDelimited(Stream stream, MessageProtocol.Response.KingdomMasterDelegation instance)
			{
				long length = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				{
					// Position is taken after the prefix has been read, so the bound covers only
					// the message body. For example, a prefix of 7 read when Position becomes 3
					// gives an end position of 10.
					long endPosition = stream.Position + length;
					while (true)
					{
						if (stream.Position >= endPosition)
						{
							if (stream.Position == endPosition)
								break;
							else
								throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
						}
						int key = stream.ReadByte();
						// Reaching end of stream before the end position means the message was cut
						// short, so this throws.
						if (key == -1)
							throw new System.IO.EndOfStreamException();
						switch (key)
						{
							case 18:
								if (instance.ReceiveGroup == null)
									instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
								else
									GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
								continue;
							case 40:
								instance.Sequence = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 88:
								instance.KingUserNo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 98:
								instance.KingUserNick = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
								continue;
							case 104:
								instance.TargetUserNo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 114:
								instance.TargetUserNick = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
								continue;
							default:
								{
									var pair = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)key, stream);
									switch (pair.Field)
									{
										default:
											SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, pair);
											break;
										case 0:
											throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
										case 16:
											// Only a varint field 16 is taken as KingdomNo; other
											// wire types for field 16 fall out of the inner
											// switch.
											if (pair.WireType == SilentOrbit.ProtocolBuffers.Wire.Varint)
											{
												instance.KingdomNo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
												continue;
											}
											break;
									}

									break;
								}
						}
					}
				}
				// Returns the same instance it was given, now holding any fields read from the
				// bounded region.
				return instance;
			}
		}
	}
}
