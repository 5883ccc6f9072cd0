/*
 * Reads and writes a request message and its thirteen nested request kinds in the protocol-buffer
 * wire format, using the SilentOrbit ProtocolParser helpers for varints, strings, keys and
 * skipping. Each class offers three ways to bound a read: to end of stream, by a varint length
 * prefix, or by a caller-given length. The byte-array overloads wrap the array in a MemoryStream.
 * On the read side, Request dispatches on a one-byte key and hands each nested message to that
 * type's length-delimited reader. On the write side, Request serializes each non-null nested
 * message into a scratch stream borrowed from ProtocolParser.Stack, then copies it out behind its
 * length prefix.
 */
using SilentOrbit.ProtocolBuffers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Protocol
{
	/// <summary>
	/// Outer envelope. Seq and Time are scalars. The thirteen nested properties (Ping through
	/// Emoticon) are message slots. A null slot is left out on write, and a slot stays null on read
	/// unless its key appears. Nothing in this class stops several slots being set at once; all
	/// non-null ones are written.
	/// </summary>
	[global::System.Serializable]
	public class Request
	{
		private ulong _Seq;
		/// <summary>
		/// Field 1, varint. Serialize writes it on every call, so a Seq of 0 still costs two bytes
		/// (08 00) on the wire.
		/// </summary>
		public ulong Seq
		{
			get { return _Seq; }
			set { _Seq = value; }
		}
		private long _Time;
		/// <summary>
		/// Field 2. Stored signed but carried as an unsigned varint through a cast. A negative Time
		/// therefore becomes a large ulong, which always takes ten varint bytes. Reading casts it
		/// back to the same negative long.
		/// </summary>
		public long Time
		{
			get { return _Time; }
			set { _Time = value; }
		}

		public Request() { }
		/// <summary>
		/// Creates a fresh instance and reads until the stream reports end of data. The stream must
		/// therefore hold exactly this one message and nothing after it.
		/// </summary>
		public static Request Deserialize(Stream stream)
		{
			Request instance = new Request();
			Deserialize(stream, instance);
			return instance;
		}

		/// <summary>
		/// Creates a fresh instance and reads one message framed by a leading varint byte count.
		/// This lets the message be followed by other data in the same stream.
		/// </summary>
		public static Request DeserializeLengthDelimited(Stream stream)
		{
			Request instance = new Request();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		/// <summary>
		/// Creates a fresh instance and reads exactly length bytes from the current position, with
		/// no prefix read from the stream.
		/// </summary>
		public static Request DeserializeLength(Stream stream, int length)
		{
			Request instance = new Request();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		/// <summary>
		/// The whole array is treated as one unframed message. An empty array yields a Request
		/// whose every field keeps its default.
		/// </summary>
		public static Request Deserialize(byte[] buffer)
		{
			Request instance = new Request();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Merges the array's fields into an existing instance rather than a new one. Fields absent
		/// from the bytes keep whatever values the instance already had.
		/// </summary>
		public static Request Deserialize(byte[] buffer, Request instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Core reader for the unframed form. It loops one field at a time, taking a single key
		/// byte and switching on it. In protocol buffers a key is (field number &lt;&lt; 3) | wire
		/// type, so every field numbered 1 to 15 fits in this one byte. Values already on the
		/// instance are overwritten only by fields actually present.
		/// </summary>
		public static Request Deserialize(Stream stream, Request instance)
		{
			while (true)
			{
				// ReadByte returns -1 at end of stream. Here that is the normal way out of the
				// loop, not an error, unlike the length-bounded readers below.
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;

				// Example of the key encoding: 8 = field 1 varint (0), 16 = field 2 varint, 26 =
				// field 3 length-delimited (3<<3|2). The cases continue in steps of 8 up to 106 =
				// field 13 length-delimited. A known field with an unexpected wire type does not
				// match any case and goes to the default branch.
				switch (keyByte)
				{
					case 8:
						instance.Seq = ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.Time = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					// A nested message is read by its own length-delimited reader, which consumes
					// the inner prefix and stops at its end. If the slot is already filled, for
					// example on a second occurrence of key 26 or when merging into a reused
					// instance, the new fields merge into the existing object instead of replacing
					// it.
					case 26:
						if (instance.Ping == null)
							instance.Ping = PingReq.DeserializeLengthDelimited(stream);
						else
							PingReq.DeserializeLengthDelimited(stream, instance.Ping);
						continue;
					case 34:
						if (instance.Matching == null)
							instance.Matching = MatchingReq.DeserializeLengthDelimited(stream);
						else
							MatchingReq.DeserializeLengthDelimited(stream, instance.Matching);
						continue;
					case 42:
						if (instance.Leave == null)
							instance.Leave = LeaveReq.DeserializeLengthDelimited(stream);
						else
							LeaveReq.DeserializeLengthDelimited(stream, instance.Leave);
						continue;
					case 50:
						if (instance.GameStart == null)
							instance.GameStart = GameStartReq.DeserializeLengthDelimited(stream);
						else
							GameStartReq.DeserializeLengthDelimited(stream, instance.GameStart);
						continue;
					case 58:
						if (instance.GameResult == null)
							instance.GameResult = GameResultReq.DeserializeLengthDelimited(stream);
						else
							GameResultReq.DeserializeLengthDelimited(stream, instance.GameResult);
						continue;
					case 66:
						if (instance.UnitSummon == null)
							instance.UnitSummon = UnitSummonReq.DeserializeLengthDelimited(stream);
						else
							UnitSummonReq.DeserializeLengthDelimited(stream, instance.UnitSummon);
						continue;
					case 74:
						if (instance.TileChange == null)
							instance.TileChange = TileChangeReq.DeserializeLengthDelimited(stream);
						else
							TileChangeReq.DeserializeLengthDelimited(stream, instance.TileChange);
						continue;
					case 82:
						if (instance.DestroyUnit == null)
							instance.DestroyUnit = DestroyUnitReq.DeserializeLengthDelimited(stream);
						else
							DestroyUnitReq.DeserializeLengthDelimited(stream, instance.DestroyUnit);
						continue;
					case 90:
						if (instance.Freeze == null)
							instance.Freeze = FreezeReq.DeserializeLengthDelimited(stream);
						else
							FreezeReq.DeserializeLengthDelimited(stream, instance.Freeze);
						continue;
					case 98:
						if (instance.PlunderCard == null)
							instance.PlunderCard = PlunderCardReq.DeserializeLengthDelimited(stream);
						else
							PlunderCardReq.DeserializeLengthDelimited(stream, instance.PlunderCard);
						continue;
					case 106:
						if (instance.Emoticon == null)
							instance.Emoticon = EmoticonReq.DeserializeLengthDelimited(stream);
						else
							EmoticonReq.DeserializeLengthDelimited(stream, instance.Emoticon);
						continue;
					// Any other key, including multi-byte keys for field numbers above 15, is
					// decoded in full by ReadKey from the byte already read plus any continuation
					// bytes. It is then skipped by wire type, so unknown fields are ignored rather
					// than rejected.
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						// Field number 0 is never valid in protocol buffers. Seeing it means the
						// reader is misaligned with the data, so it stops here instead of skipping
						// garbage.
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

						// SkipKey advances past the value according to the key's wire type. For
						// example, a length-delimited field skips its prefix plus that many bytes.
						ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}

			return instance;
		}

		/// <summary>
		/// Reads a varint byte count, then parses fields only up to that many bytes past the
		/// prefix. This is how a message embedded in a larger stream is bounded. It needs a stream
		/// whose Position can be read.
		/// </summary>
		public static Request DeserializeLengthDelimited(Stream stream, Request instance)
		{
			// The prefix itself is read first, so the limit is measured from the position just
			// after it. For example, a prefix of 5 that ends at Position 11 gives an end of 16.
			long length = ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
			// A prefix of 0 skips the loop entirely and returns the instance unchanged.
			while (stream.Position < length)
			{
				// End of stream before the declared length is used up means truncated input. Here
				// it is an error, not a stop.
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();

				switch (keyByte)
				{
					case 8:
						instance.Seq = ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.Time = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 26:
						if (instance.Ping == null)
							instance.Ping = PingReq.DeserializeLengthDelimited(stream);
						else
							PingReq.DeserializeLengthDelimited(stream, instance.Ping);
						continue;
					case 34:
						if (instance.Matching == null)
							instance.Matching = MatchingReq.DeserializeLengthDelimited(stream);
						else
							MatchingReq.DeserializeLengthDelimited(stream, instance.Matching);
						continue;
					case 42:
						if (instance.Leave == null)
							instance.Leave = LeaveReq.DeserializeLengthDelimited(stream);
						else
							LeaveReq.DeserializeLengthDelimited(stream, instance.Leave);
						continue;
					case 50:
						if (instance.GameStart == null)
							instance.GameStart = GameStartReq.DeserializeLengthDelimited(stream);
						else
							GameStartReq.DeserializeLengthDelimited(stream, instance.GameStart);
						continue;
					case 58:
						if (instance.GameResult == null)
							instance.GameResult = GameResultReq.DeserializeLengthDelimited(stream);
						else
							GameResultReq.DeserializeLengthDelimited(stream, instance.GameResult);
						continue;
					case 66:
						if (instance.UnitSummon == null)
							instance.UnitSummon = UnitSummonReq.DeserializeLengthDelimited(stream);
						else
							UnitSummonReq.DeserializeLengthDelimited(stream, instance.UnitSummon);
						continue;
					case 74:
						if (instance.TileChange == null)
							instance.TileChange = TileChangeReq.DeserializeLengthDelimited(stream);
						else
							TileChangeReq.DeserializeLengthDelimited(stream, instance.TileChange);
						continue;
					case 82:
						if (instance.DestroyUnit == null)
							instance.DestroyUnit = DestroyUnitReq.DeserializeLengthDelimited(stream);
						else
							DestroyUnitReq.DeserializeLengthDelimited(stream, instance.DestroyUnit);
						continue;
					case 90:
						if (instance.Freeze == null)
							instance.Freeze = FreezeReq.DeserializeLengthDelimited(stream);
						else
							FreezeReq.DeserializeLengthDelimited(stream, instance.Freeze);
						continue;
					case 98:
						if (instance.PlunderCard == null)
							instance.PlunderCard = PlunderCardReq.DeserializeLengthDelimited(stream);
						else
							PlunderCardReq.DeserializeLengthDelimited(stream, instance.PlunderCard);
						continue;
					case 106:
						if (instance.Emoticon == null)
							instance.Emoticon = EmoticonReq.DeserializeLengthDelimited(stream);
						else
							EmoticonReq.DeserializeLengthDelimited(stream, instance.Emoticon);
						continue;
					// Same skipping rules as the unframed reader, but a skipped value can still
					// run past the limit. That case is caught after the loop.
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

						ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}

			// The loop only checks the limit between fields. If the last field's value ran past
			// the limit, Position ends beyond it; for example, with a limit of 16 a varint ending
			// at 18 leaves Position 18. That mismatch is reported instead of silently accepting
			// bytes from the next message.
			if(stream.Position != length)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}

		/// <summary>
		/// Same bounded reading as the length-delimited form, but the caller supplies the byte
		/// count instead of the stream. A negative length puts finalPosition behind Position, which
		/// skips the loop and then fails the final equality check.
		/// </summary>
		public static Request DeserializeLength(Stream stream, int length, Request instance)
		{
			// The end is computed once, before any reads, so it is fixed even though Position
			// moves on every field.
			long finalPosition = stream.Position + length;
			while (stream.Position < finalPosition)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();

				switch (keyByte)
				{
					case 8:
						instance.Seq = ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.Time = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 26:
						if (instance.Ping == null)
							instance.Ping = PingReq.DeserializeLengthDelimited(stream);
						else
							PingReq.DeserializeLengthDelimited(stream, instance.Ping);
						continue;
					case 34:
						if (instance.Matching == null)
							instance.Matching = MatchingReq.DeserializeLengthDelimited(stream);
						else
							MatchingReq.DeserializeLengthDelimited(stream, instance.Matching);
						continue;
					case 42:
						if (instance.Leave == null)
							instance.Leave = LeaveReq.DeserializeLengthDelimited(stream);
						else
							LeaveReq.DeserializeLengthDelimited(stream, instance.Leave);
						continue;
					case 50:
						if (instance.GameStart == null)
							instance.GameStart = GameStartReq.DeserializeLengthDelimited(stream);
						else
							GameStartReq.DeserializeLengthDelimited(stream, instance.GameStart);
						continue;
					case 58:
						if (instance.GameResult == null)
							instance.GameResult = GameResultReq.DeserializeLengthDelimited(stream);
						else
							GameResultReq.DeserializeLengthDelimited(stream, instance.GameResult);
						continue;
					case 66:
						if (instance.UnitSummon == null)
							instance.UnitSummon = UnitSummonReq.DeserializeLengthDelimited(stream);
						else
							UnitSummonReq.DeserializeLengthDelimited(stream, instance.UnitSummon);
						continue;
					case 74:
						if (instance.TileChange == null)
							instance.TileChange = TileChangeReq.DeserializeLengthDelimited(stream);
						else
							TileChangeReq.DeserializeLengthDelimited(stream, instance.TileChange);
						continue;
					case 82:
						if (instance.DestroyUnit == null)
							instance.DestroyUnit = DestroyUnitReq.DeserializeLengthDelimited(stream);
						else
							DestroyUnitReq.DeserializeLengthDelimited(stream, instance.DestroyUnit);
						continue;
					case 90:
						if (instance.Freeze == null)
							instance.Freeze = FreezeReq.DeserializeLengthDelimited(stream);
						else
							FreezeReq.DeserializeLengthDelimited(stream, instance.Freeze);
						continue;
					case 98:
						if (instance.PlunderCard == null)
							instance.PlunderCard = PlunderCardReq.DeserializeLengthDelimited(stream);
						else
							PlunderCardReq.DeserializeLengthDelimited(stream, instance.PlunderCard);
						continue;
					case 106:
						if (instance.Emoticon == null)
							instance.Emoticon = EmoticonReq.DeserializeLengthDelimited(stream);
						else
							EmoticonReq.DeserializeLengthDelimited(stream, instance.Emoticon);
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

						ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}

			// Catches a last field that ended past finalPosition, as in the length-delimited
			// reader.
			if(stream.Position != finalPosition)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}

		/// <summary>
		/// Writes Seq and Time on every call, then each non-null nested message as key, varint
		/// length and body. Fields come out in ascending field-number order. The output has no
		/// outer length prefix; SerializeLengthDelimited adds one.
		/// </summary>
		public static void Serialize(Stream stream, Request instance)
		{
			// A MemoryStream is taken from the shared ProtocolParser.Stack as scratch space for
			// the nested bodies. It is pushed back at the end so later calls can reuse it.
			var msField = ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, instance.Seq);
			stream.WriteByte(16);
			// The cast keeps the bit pattern, so for example Time = -1 goes out as
			// 0xFFFFFFFFFFFFFFFF, a ten-byte varint.
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Time);
			// Example: Seq = 1, Time = 0 and only Ping set with HandShake true writes 08 01 10 00,
			// then 1A 02 08 01. The 1A is key 26, 02 is the body length, and 08 01 is the body.
			if (instance.Ping != null)
			{
				stream.WriteByte(26);
				// The same scratch stream is reused for every nested field. Truncating it first
				// keeps the previous field's bytes from being counted or copied again.
				msField.SetLength(0);
				// The nested Serialize methods also pop and push ProtocolParser.Stack, so they
				// work on a different scratch stream from the one being filled here.
				PingReq.Serialize(msField, instance.Ping);
				// The body has to be fully written before its length is known, which is why it
				// goes to scratch first rather than straight to the output stream.
				uint length3 = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length3);
				// GetBuffer returns the backing array, which can be longer than the data. Writing
				// exactly length3 bytes copies only this field's body.
				stream.Write(msField.GetBuffer(), 0, (int)length3);
			}
			if (instance.Matching != null)
			{
				// Key 34 = field 4 length-delimited. The frame is built the same way as for Ping.
				stream.WriteByte(34);
				msField.SetLength(0);
				MatchingReq.Serialize(msField, instance.Matching);
				uint length4 = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length4);
				stream.Write(msField.GetBuffer(), 0, (int)length4);
			}
			if (instance.Leave != null)
			{
				stream.WriteByte(42);
				msField.SetLength(0);
				LeaveReq.Serialize(msField, instance.Leave);
				uint length5 = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length5);
				stream.Write(msField.GetBuffer(), 0, (int)length5);
			}
			if (instance.GameStart != null)
			{
				// Key 50 = field 6. Each block uses its own length variable, but all of them share
				// msField.
				stream.WriteByte(50);
				msField.SetLength(0);
				GameStartReq.Serialize(msField, instance.GameStart);
				uint length6 = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length6);
				stream.Write(msField.GetBuffer(), 0, (int)length6);
			}
			if (instance.GameResult != null)
			{
				stream.WriteByte(58);
				msField.SetLength(0);
				GameResultReq.Serialize(msField, instance.GameResult);
				uint length7 = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length7);
				stream.Write(msField.GetBuffer(), 0, (int)length7);
			}
			if (instance.UnitSummon != null)
			{
				stream.WriteByte(66);
				msField.SetLength(0);
				UnitSummonReq.Serialize(msField, instance.UnitSummon);
				uint length8 = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length8);
				stream.Write(msField.GetBuffer(), 0, (int)length8);
			}
			if (instance.TileChange != null)
			{
				stream.WriteByte(74);
				msField.SetLength(0);
				TileChangeReq.Serialize(msField, instance.TileChange);
				uint length9 = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length9);
				stream.Write(msField.GetBuffer(), 0, (int)length9);
			}
			if (instance.DestroyUnit != null)
			{
				stream.WriteByte(82);
				msField.SetLength(0);
				DestroyUnitReq.Serialize(msField, instance.DestroyUnit);
				uint length10 = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length10);
				stream.Write(msField.GetBuffer(), 0, (int)length10);
			}
			if (instance.Freeze != null)
			{
				// Key 90 = field 11. The FreezeReq body is always two bytes long, so this frame is
				// always 5A 02 followed by the body.
				stream.WriteByte(90);
				msField.SetLength(0);
				FreezeReq.Serialize(msField, instance.Freeze);
				uint length11 = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length11);
				stream.Write(msField.GetBuffer(), 0, (int)length11);
			}
			if (instance.PlunderCard != null)
			{
				stream.WriteByte(98);
				msField.SetLength(0);
				PlunderCardReq.Serialize(msField, instance.PlunderCard);
				uint length12 = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length12);
				stream.Write(msField.GetBuffer(), 0, (int)length12);
			}
			if (instance.Emoticon != null)
			{
				// Key 106 = field 13, the last slot. It still fits a single key byte because the
				// field number is at most 15.
				stream.WriteByte(106);
				msField.SetLength(0);
				EmoticonReq.Serialize(msField, instance.Emoticon);
				uint length13 = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length13);
				stream.Write(msField.GetBuffer(), 0, (int)length13);
			}
			// Returns the scratch stream to the stack. A caller that throws out of a nested
			// Serialize does not reach this line.
			ProtocolParser.Stack.Push(msField);
		}

		/// <summary>
		/// Serializes into a new MemoryStream. ToArray copies only the written bytes, not the whole
		/// backing buffer.
		/// </summary>
		public static byte[] SerializeToBytes(Request instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Serializes first so the byte count is known, then writes it as a varint prefix followed
		/// by the bytes. This is the framing that DeserializeLengthDelimited expects.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, Request instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// Nested message held in Request.Ping. Its single field is a bool.
		/// </summary>
		[global::System.Serializable]
		public class PingReq
		{
			private bool _HandShake;
			public bool HandShake
			{
				get { return _HandShake; }
				set { _HandShake = value; }
			}

			public PingReq() { }
			/// <summary>
			/// Unframed read to end of stream, into a new instance.
			/// </summary>
			public static PingReq Deserialize(Stream stream)
			{
				PingReq instance = new PingReq();
				Deserialize(stream, instance);
				return instance;
			}

			/// <summary>
			/// This is the overload the outer Request reader calls when Ping is still null.
			/// </summary>
			public static PingReq DeserializeLengthDelimited(Stream stream)
			{
				PingReq instance = new PingReq();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static PingReq DeserializeLength(Stream stream, int length)
			{
				PingReq instance = new PingReq();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static PingReq Deserialize(byte[] buffer)
			{
				PingReq instance = new PingReq();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static PingReq Deserialize(byte[] buffer, PingReq instance)
			{
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Reads until end of stream. Key 8 (field 1 varint) sets HandShake; other keys are
			/// skipped by wire type.
			/// </summary>
			public static PingReq Deserialize(Stream stream, PingReq instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
				
					switch (keyByte)
					{
						case 8:
							// A repeated key 8 overwrites the value, so the last occurrence wins.
							instance.HandShake = ProtocolParser.ReadBool(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				return instance;	
			}

			/// <summary>
			/// Used by the outer reader to merge into an existing Ping. A prefix of 0 leaves
			/// HandShake unchanged, because no default is reset first.
			/// </summary>
			public static PingReq DeserializeLengthDelimited(Stream stream, PingReq instance)
			{
				long length = ProtocolParser.ReadUInt32(stream);
				length += stream.Position;
				while (stream.Position < length)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.HandShake = ProtocolParser.ReadBool(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				// Rejects a last field that ended beyond the prefixed length.
				if(stream.Position != length)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}


			/// <summary>
			/// Caller-sized variant. A length of 0 reads nothing and returns the instance as
			/// passed.
			/// </summary>
			public static PingReq DeserializeLength(Stream stream, int length, PingReq instance)
			{
				long finalPosition = stream.Position + length;
				while (stream.Position < finalPosition)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.HandShake = ProtocolParser.ReadBool(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != finalPosition)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}

			/// <summary>
			/// HandShake is written on every call, even when false, so the body is always two
			/// bytes: 08 01 for true, 08 00 for false. The borrowed scratch stream is not used
			/// here; it is only taken and returned.
			/// </summary>
			public static void Serialize(Stream stream, PingReq instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				stream.WriteByte(8);
				ProtocolParser.WriteBool(stream, instance.HandShake);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(PingReq instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			/// <summary>
			/// Example: HandShake true gives the body 08 01, so the output is 02 08 01.
			/// </summary>
			public static void SerializeLengthDelimited(Stream stream, PingReq instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Null until a key 26 arrives on read or a caller sets it. Serialize omits field 3 while
		/// it is null.
		/// </summary>
		private PingReq _Ping = null;
		public PingReq Ping
		{
			get { return _Ping; }
			set { _Ping = value; }
		}

		/// <summary>
		/// Nested message in Request.Matching: one varint field and three UTF-8 string fields.
		/// </summary>
		[global::System.Serializable]
		public class MatchingReq
		{
			/// <summary>
			/// Field 1, varint. It is always written, even when 0.
			/// </summary>
			private ulong _UserNo;
			public ulong UserNo
			{
				get { return _UserNo; }
				set { _UserNo = value; }
			}

			/// <summary>
			/// Field 2, length-delimited UTF-8. Null means omitted on write. An empty string is
			/// still written, as 12 00.
			/// </summary>
			private string _Token;
			public string Token
			{
				get { return _Token; }
				set { _Token = value; }
			}

			/// <summary>
			/// Field 3 string. Like the other strings, it is absent on write when null and stays as
			/// it was on read when absent.
			/// </summary>
			private string _GameDataVersion;
			public string GameDataVersion
			{
				get { return _GameDataVersion; }
				set { _GameDataVersion = value; }
			}

			private string _ProtocolVersion;
			public string ProtocolVersion
			{
				get { return _ProtocolVersion; }
				set { _ProtocolVersion = value; }
			}

			public MatchingReq() { }
			public static MatchingReq Deserialize(Stream stream)
			{
				MatchingReq instance = new MatchingReq();
				Deserialize(stream, instance);
				return instance;
			}

			public static MatchingReq DeserializeLengthDelimited(Stream stream)
			{
				MatchingReq instance = new MatchingReq();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static MatchingReq DeserializeLength(Stream stream, int length)
			{
				MatchingReq instance = new MatchingReq();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static MatchingReq Deserialize(byte[] buffer)
			{
				MatchingReq instance = new MatchingReq();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static MatchingReq Deserialize(byte[] buffer, MatchingReq instance)
			{
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Unframed read to end of stream. String keys 18, 26 and 34 are field numbers 2, 3 and
			/// 4 with wire type 2.
			/// </summary>
			public static MatchingReq Deserialize(Stream stream, MatchingReq instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
				
					switch (keyByte)
					{
						case 8:
							instance.UserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 18:
							// ReadString consumes its own varint length, then that many bytes,
							// which are decoded to a string.
							instance.Token = ProtocolParser.ReadString(stream);
							continue;
						case 26:
							instance.GameDataVersion = ProtocolParser.ReadString(stream);
							continue;
						case 34:
							instance.ProtocolVersion = ProtocolParser.ReadString(stream);
							continue;
						// A string field sent with a different wire type would not match 18, 26 or
						// 34 and is skipped here instead of being read.
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				return instance;	
			}

			/// <summary>
			/// Length-bounded read used by the Request reader for key 34. A string whose length
			/// runs past the limit is caught by the check after the loop.
			/// </summary>
			public static MatchingReq DeserializeLengthDelimited(Stream stream, MatchingReq instance)
			{
				long length = ProtocolParser.ReadUInt32(stream);
				length += stream.Position;
				while (stream.Position < length)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.UserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 18:
							instance.Token = ProtocolParser.ReadString(stream);
							continue;
						case 26:
							instance.GameDataVersion = ProtocolParser.ReadString(stream);
							continue;
						case 34:
							instance.ProtocolVersion = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				// Position past length here usually means a string length prefix pointed beyond
				// the frame.
				if(stream.Position != length)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}


			/// <summary>
			/// Caller-sized variant with the same field handling and end check.
			/// </summary>
			public static MatchingReq DeserializeLength(Stream stream, int length, MatchingReq instance)
			{
				long finalPosition = stream.Position + length;
				while (stream.Position < finalPosition)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.UserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 18:
							instance.Token = ProtocolParser.ReadString(stream);
							continue;
						case 26:
							instance.GameDataVersion = ProtocolParser.ReadString(stream);
							continue;
						case 34:
							instance.ProtocolVersion = ProtocolParser.ReadString(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != finalPosition)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}

			/// <summary>
			/// UserNo is always written. Each string is encoded to UTF-8 and written with a varint
			/// length by WriteBytes, and only when non-null. For example, Token "ab" becomes 12 02
			/// 61 62.
			/// </summary>
			public static void Serialize(Stream stream, MatchingReq instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				stream.WriteByte(8);
				ProtocolParser.WriteUInt64(stream, instance.UserNo);
				if(instance.Token != null)
				{
					stream.WriteByte(18);
					// The length prefix counts encoded bytes, not characters. A character outside
					// ASCII takes more than one byte.
					ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.Token));
				}
				if(instance.GameDataVersion != null)
				{
					stream.WriteByte(26);
					ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.GameDataVersion));
				}
				if(instance.ProtocolVersion != null)
				{
					stream.WriteByte(34);
					ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.ProtocolVersion));
				}
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(MatchingReq instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(Stream stream, MatchingReq instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Request field 4. Serialize emits it only when non-null.
		/// </summary>
		private MatchingReq _Matching = null;
		public MatchingReq Matching
		{
			get { return _Matching; }
			set { _Matching = value; }
		}

		/// <summary>
		/// Nested message in Request.Leave, carrying one signed 64-bit value.
		/// </summary>
		[global::System.Serializable]
		public class LeaveReq
		{
			private long _LeaveTime;
			public long LeaveTime
			{
				get { return _LeaveTime; }
				set { _LeaveTime = value; }
			}

			public LeaveReq() { }
			public static LeaveReq Deserialize(Stream stream)
			{
				LeaveReq instance = new LeaveReq();
				Deserialize(stream, instance);
				return instance;
			}

			public static LeaveReq DeserializeLengthDelimited(Stream stream)
			{
				LeaveReq instance = new LeaveReq();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static LeaveReq DeserializeLength(Stream stream, int length)
			{
				LeaveReq instance = new LeaveReq();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static LeaveReq Deserialize(byte[] buffer)
			{
				LeaveReq instance = new LeaveReq();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static LeaveReq Deserialize(byte[] buffer, LeaveReq instance)
			{
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Unframed read. Key 8 is the only field understood; others are skipped.
			/// </summary>
			public static LeaveReq Deserialize(Stream stream, LeaveReq instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
				
					switch (keyByte)
					{
						case 8:
							// The unsigned varint is cast back to long, so a value written as -1
							// reads back as -1.
							instance.LeaveTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				return instance;	
			}

			/// <summary>
			/// Prefixed read used by the Request reader for key 42.
			/// </summary>
			public static LeaveReq DeserializeLengthDelimited(Stream stream, LeaveReq instance)
			{
				long length = ProtocolParser.ReadUInt32(stream);
				length += stream.Position;
				while (stream.Position < length)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.LeaveTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != length)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}


			/// <summary>
			/// Caller-sized read. It throws if a field ends past the limit.
			/// </summary>
			public static LeaveReq DeserializeLength(Stream stream, int length, LeaveReq instance)
			{
				long finalPosition = stream.Position + length;
				while (stream.Position < finalPosition)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.LeaveTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != finalPosition)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}

			/// <summary>
			/// LeaveTime is always written, even when 0, giving at least the two bytes 08 00.
			/// </summary>
			public static void Serialize(Stream stream, LeaveReq instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				stream.WriteByte(8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.LeaveTime);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(LeaveReq instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(Stream stream, LeaveReq instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Request field 5, present on the wire only when non-null.
		/// </summary>
		private LeaveReq _Leave = null;
		public LeaveReq Leave
		{
			get { return _Leave; }
			set { _Leave = value; }
		}

		/// <summary>
		/// Nested message in Request.GameStart with two varint fields: a signed time and an
		/// unsigned sequence.
		/// </summary>
		[global::System.Serializable]
		public class GameStartReq
		{
			private long _StartTime;
			public long StartTime
			{
				get { return _StartTime; }
				set { _StartTime = value; }
			}

			/// <summary>
			/// Field 2, read and written as an unsigned varint with no cast.
			/// </summary>
			private ulong _LastPacketSeq;
			public ulong LastPacketSeq
			{
				get { return _LastPacketSeq; }
				set { _LastPacketSeq = value; }
			}

			public GameStartReq() { }
			public static GameStartReq Deserialize(Stream stream)
			{
				GameStartReq instance = new GameStartReq();
				Deserialize(stream, instance);
				return instance;
			}

			public static GameStartReq DeserializeLengthDelimited(Stream stream)
			{
				GameStartReq instance = new GameStartReq();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static GameStartReq DeserializeLength(Stream stream, int length)
			{
				GameStartReq instance = new GameStartReq();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static GameStartReq Deserialize(byte[] buffer)
			{
				GameStartReq instance = new GameStartReq();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static GameStartReq Deserialize(byte[] buffer, GameStartReq instance)
			{
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Unframed read. Key 8 fills StartTime and key 16 fills LastPacketSeq; the last
			/// occurrence of each wins.
			/// </summary>
			public static GameStartReq Deserialize(Stream stream, GameStartReq instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
				
					switch (keyByte)
					{
						case 8:
							instance.StartTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.LastPacketSeq = ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				return instance;	
			}

			/// <summary>
			/// Prefixed read reached from the outer reader through key 50.
			/// </summary>
			public static GameStartReq DeserializeLengthDelimited(Stream stream, GameStartReq instance)
			{
				long length = ProtocolParser.ReadUInt32(stream);
				length += stream.Position;
				while (stream.Position < length)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.StartTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.LastPacketSeq = ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != length)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}


			/// <summary>
			/// Caller-sized read with the same overshoot check as the prefixed one.
			/// </summary>
			public static GameStartReq DeserializeLength(Stream stream, int length, GameStartReq instance)
			{
				long finalPosition = stream.Position + length;
				while (stream.Position < finalPosition)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.StartTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.LastPacketSeq = ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != finalPosition)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}

			/// <summary>
			/// Writes both fields on every call, in field order. StartTime goes through a cast, so
			/// negative values take ten bytes.
			/// </summary>
			public static void Serialize(Stream stream, GameStartReq instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				stream.WriteByte(8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.StartTime);
				stream.WriteByte(16);
				ProtocolParser.WriteUInt64(stream, instance.LastPacketSeq);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(GameStartReq instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(Stream stream, GameStartReq instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Request field 6. Null means omitted.
		/// </summary>
		private GameStartReq _GameStart = null;
		public GameStartReq GameStart
		{
			get { return _GameStart; }
			set { _GameStart = value; }
		}

		/// <summary>
		/// Nested message in Request.GameResult: a time and an enum carried as a varint.
		/// </summary>
		[global::System.Serializable]
		public class GameResultReq
		{
			private long _EndTime;
			public long EndTime
			{
				get { return _EndTime; }
				set { _EndTime = value; }
			}

			/// <summary>
			/// The enum's numeric value is what travels on the wire. A number with no named member
			/// still round-trips, because a C# enum can hold any value of its underlying type.
			/// </summary>
			private GameEndType _EndType;
			public GameEndType EndType
			{
				get { return _EndType; }
				set { _EndType = value; }
			}

			public GameResultReq() { }
			public static GameResultReq Deserialize(Stream stream)
			{
				GameResultReq instance = new GameResultReq();
				Deserialize(stream, instance);
				return instance;
			}

			public static GameResultReq DeserializeLengthDelimited(Stream stream)
			{
				GameResultReq instance = new GameResultReq();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static GameResultReq DeserializeLength(Stream stream, int length)
			{
				GameResultReq instance = new GameResultReq();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static GameResultReq Deserialize(byte[] buffer)
			{
				GameResultReq instance = new GameResultReq();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static GameResultReq Deserialize(byte[] buffer, GameResultReq instance)
			{
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Unframed read to end of stream.
			/// </summary>
			public static GameResultReq Deserialize(Stream stream, GameResultReq instance)
			{
				// EndType is reset to NONE_GT before reading, so a message without field 2 reports
				// NONE_GT even when merging into an instance that had another value. EndTime gets
				// no such reset and keeps its old value when absent.
				instance.EndType = GameEndType.NONE_GT;
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
				
					switch (keyByte)
					{
						case 8:
							instance.EndTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							// The varint is cast straight to the enum without checking it names a
							// member.
							instance.EndType = (GameEndType)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				return instance;	
			}

			/// <summary>
			/// Prefixed read. It applies the same EndType reset before reading the prefix.
			/// </summary>
			public static GameResultReq DeserializeLengthDelimited(Stream stream, GameResultReq instance)
			{
				instance.EndType = GameEndType.NONE_GT;
				long length = ProtocolParser.ReadUInt32(stream);
				length += stream.Position;
				while (stream.Position < length)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.EndTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.EndType = (GameEndType)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != length)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}


			/// <summary>
			/// Caller-sized read. It also resets EndType first, so even a length of 0 changes the
			/// instance.
			/// </summary>
			public static GameResultReq DeserializeLength(Stream stream, int length, GameResultReq instance)
			{
				instance.EndType = GameEndType.NONE_GT;
				long finalPosition = stream.Position + length;
				while (stream.Position < finalPosition)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.EndTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.EndType = (GameEndType)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != finalPosition)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}

			/// <summary>
			/// Both fields are always written. The enum is cast to ulong, so a negative underlying
			/// value would take ten bytes.
			/// </summary>
			public static void Serialize(Stream stream, GameResultReq instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				stream.WriteByte(8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.EndTime);
				stream.WriteByte(16);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.EndType);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(GameResultReq instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(Stream stream, GameResultReq instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Request field 7, omitted when null.
		/// </summary>
		private GameResultReq _GameResult = null;
		public GameResultReq GameResult
		{
			get { return _GameResult; }
			set { _GameResult = value; }
		}

		/// <summary>
		/// Nested message in Request.UnitSummon: one unsigned number and four ints, all as varints
		/// in field order 1 to 5.
		/// </summary>
		[global::System.Serializable]
		public class UnitSummonReq
		{
			private ulong _CardNo;
			public ulong CardNo
			{
				get { return _CardNo; }
				set { _CardNo = value; }
			}

			/// <summary>
			/// Int fields are widened to ulong when written and cut back to int when read.
			/// </summary>
			private int _TableNo;
			public int TableNo
			{
				get { return _TableNo; }
				set { _TableNo = value; }
			}

			private int _BaseTableNo;
			public int BaseTableNo
			{
				get { return _BaseTableNo; }
				set { _BaseTableNo = value; }
			}

			private int _LineIdx;
			public int LineIdx
			{
				get { return _LineIdx; }
				set { _LineIdx = value; }
			}

			private int _TileIdx;
			public int TileIdx
			{
				get { return _TileIdx; }
				set { _TileIdx = value; }
			}

			public UnitSummonReq() { }
			public static UnitSummonReq Deserialize(Stream stream)
			{
				UnitSummonReq instance = new UnitSummonReq();
				Deserialize(stream, instance);
				return instance;
			}

			public static UnitSummonReq DeserializeLengthDelimited(Stream stream)
			{
				UnitSummonReq instance = new UnitSummonReq();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static UnitSummonReq DeserializeLength(Stream stream, int length)
			{
				UnitSummonReq instance = new UnitSummonReq();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static UnitSummonReq Deserialize(byte[] buffer)
			{
				UnitSummonReq instance = new UnitSummonReq();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static UnitSummonReq Deserialize(byte[] buffer, UnitSummonReq instance)
			{
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Unframed read. Keys 8, 16, 24, 32 and 40 are field numbers 1 to 5 with wire type 0.
			/// </summary>
			public static UnitSummonReq Deserialize(Stream stream, UnitSummonReq instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
				
					switch (keyByte)
					{
						case 8:
							instance.CardNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							// In an unchecked context the cast keeps the low 32 bits. So a written
							// -1 (0xFFFFFFFFFFFFFFFF) reads back as -1, while a value above
							// int.MaxValue would wrap.
							instance.TableNo = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.BaseTableNo = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 32:
							instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 40:
							instance.TileIdx = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				return instance;	
			}

			/// <summary>
			/// Prefixed read that the Request reader uses for key 66.
			/// </summary>
			public static UnitSummonReq DeserializeLengthDelimited(Stream stream, UnitSummonReq instance)
			{
				long length = ProtocolParser.ReadUInt32(stream);
				length += stream.Position;
				while (stream.Position < length)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.CardNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.TableNo = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.BaseTableNo = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 32:
							instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 40:
							instance.TileIdx = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != length)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}


			/// <summary>
			/// Caller-sized read. Extra unknown fields are skipped, as long as they end within the
			/// limit.
			/// </summary>
			public static UnitSummonReq DeserializeLength(Stream stream, int length, UnitSummonReq instance)
			{
				long finalPosition = stream.Position + length;
				while (stream.Position < finalPosition)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.CardNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.TableNo = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.BaseTableNo = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 32:
							instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 40:
							instance.TileIdx = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != finalPosition)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}

			/// <summary>
			/// All five fields are written every time. Example: with CardNo 1 and the rest 0 the
			/// body is 08 01 10 00 18 00 20 00 28 00, ten bytes.
			/// </summary>
			public static void Serialize(Stream stream, UnitSummonReq instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				stream.WriteByte(8);
				ProtocolParser.WriteUInt64(stream, instance.CardNo);
				stream.WriteByte(16);
				// Casting a negative int to ulong sign-extends it, so TableNo = -1 is written as
				// ten bytes, not five.
				ProtocolParser.WriteUInt64(stream, (ulong)instance.TableNo);
				stream.WriteByte(24);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.BaseTableNo);
				stream.WriteByte(32);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.LineIdx);
				stream.WriteByte(40);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.TileIdx);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(UnitSummonReq instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(Stream stream, UnitSummonReq instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Request field 8, omitted when null.
		/// </summary>
		private UnitSummonReq _UnitSummon = null;
		public UnitSummonReq UnitSummon
		{
			get { return _UnitSummon; }
			set { _UnitSummon = value; }
		}

		/// <summary>
		/// Nested message in Request.TileChange: an owner number, two int indices and a signed
		/// time.
		/// </summary>
		[global::System.Serializable]
		public class TileChangeReq
		{
			private ulong _OwnerUserNo;
			public ulong OwnerUserNo
			{
				get { return _OwnerUserNo; }
				set { _OwnerUserNo = value; }
			}

			private int _LineIdx;
			public int LineIdx
			{
				get { return _LineIdx; }
				set { _LineIdx = value; }
			}

			private int _TileIdx;
			public int TileIdx
			{
				get { return _TileIdx; }
				set { _TileIdx = value; }
			}

			private long _ChangeTime;
			public long ChangeTime
			{
				get { return _ChangeTime; }
				set { _ChangeTime = value; }
			}

			public TileChangeReq() { }
			public static TileChangeReq Deserialize(Stream stream)
			{
				TileChangeReq instance = new TileChangeReq();
				Deserialize(stream, instance);
				return instance;
			}

			public static TileChangeReq DeserializeLengthDelimited(Stream stream)
			{
				TileChangeReq instance = new TileChangeReq();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static TileChangeReq DeserializeLength(Stream stream, int length)
			{
				TileChangeReq instance = new TileChangeReq();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static TileChangeReq Deserialize(byte[] buffer)
			{
				TileChangeReq instance = new TileChangeReq();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static TileChangeReq Deserialize(byte[] buffer, TileChangeReq instance)
			{
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Unframed read. Each known key overwrites its field; anything else is skipped by wire
			/// type.
			/// </summary>
			public static TileChangeReq Deserialize(Stream stream, TileChangeReq instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
				
					switch (keyByte)
					{
						case 8:
							instance.OwnerUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							// Same narrowing cast as UnitSummonReq: the low 32 bits become the
							// int.
							instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.TileIdx = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 32:
							instance.ChangeTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				return instance;	
			}

			/// <summary>
			/// Prefixed read reached through key 74 of the outer message.
			/// </summary>
			public static TileChangeReq DeserializeLengthDelimited(Stream stream, TileChangeReq instance)
			{
				long length = ProtocolParser.ReadUInt32(stream);
				length += stream.Position;
				while (stream.Position < length)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.OwnerUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.TileIdx = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 32:
							instance.ChangeTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != length)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}


			/// <summary>
			/// Caller-sized read with an exact end-position check.
			/// </summary>
			public static TileChangeReq DeserializeLength(Stream stream, int length, TileChangeReq instance)
			{
				long finalPosition = stream.Position + length;
				while (stream.Position < finalPosition)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.OwnerUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.TileIdx = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 32:
							instance.ChangeTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != finalPosition)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}

			/// <summary>
			/// Writes the four fields in order 1 to 4 on every call, with no omission for zero
			/// values.
			/// </summary>
			public static void Serialize(Stream stream, TileChangeReq instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				stream.WriteByte(8);
				ProtocolParser.WriteUInt64(stream, instance.OwnerUserNo);
				stream.WriteByte(16);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.LineIdx);
				stream.WriteByte(24);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.TileIdx);
				stream.WriteByte(32);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.ChangeTime);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(TileChangeReq instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(Stream stream, TileChangeReq instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Request field 9, omitted when null.
		/// </summary>
		private TileChangeReq _TileChange = null;
		public TileChangeReq TileChange
		{
			get { return _TileChange; }
			set { _TileChange = value; }
		}

		/// <summary>
		/// Nested message in Request.DestroyUnit: two unsigned numbers, an enum and a signed time.
		/// </summary>
		[global::System.Serializable]
		public class DestroyUnitReq
		{
			private ulong _DestroyUserNo;
			public ulong DestroyUserNo
			{
				get { return _DestroyUserNo; }
				set { _DestroyUserNo = value; }
			}

			private ulong _UnitSeq;
			public ulong UnitSeq
			{
				get { return _UnitSeq; }
				set { _UnitSeq = value; }
			}

			/// <summary>
			/// Field 3 enum, carried by its numeric value. Unnamed values are kept as they are.
			/// </summary>
			private DestroyType _DestroyType;
			public DestroyType DestroyType
			{
				get { return _DestroyType; }
				set { _DestroyType = value; }
			}

			private long _DestroyTime;
			public long DestroyTime
			{
				get { return _DestroyTime; }
				set { _DestroyTime = value; }
			}

			public DestroyUnitReq() { }
			public static DestroyUnitReq Deserialize(Stream stream)
			{
				DestroyUnitReq instance = new DestroyUnitReq();
				Deserialize(stream, instance);
				return instance;
			}

			public static DestroyUnitReq DeserializeLengthDelimited(Stream stream)
			{
				DestroyUnitReq instance = new DestroyUnitReq();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static DestroyUnitReq DeserializeLength(Stream stream, int length)
			{
				DestroyUnitReq instance = new DestroyUnitReq();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static DestroyUnitReq Deserialize(byte[] buffer)
			{
				DestroyUnitReq instance = new DestroyUnitReq();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static DestroyUnitReq Deserialize(byte[] buffer, DestroyUnitReq instance)
			{
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Unframed read. DestroyType is reset first, so it reads as NONE_DT unless key 24
			/// appears.
			/// </summary>
			public static DestroyUnitReq Deserialize(Stream stream, DestroyUnitReq instance)
			{
				// Only the enum is reset. DestroyUserNo, UnitSeq and DestroyTime keep their prior
				// values when their keys are missing.
				instance.DestroyType = DestroyType.NONE_DT;
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
				
					switch (keyByte)
					{
						case 8:
							instance.DestroyUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.UnitSeq = ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.DestroyType = (DestroyType)ProtocolParser.ReadUInt64(stream);
							continue;
						case 32:
							instance.DestroyTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				return instance;	
			}

			/// <summary>
			/// Prefixed read. The reset happens before the prefix, so a zero-length frame still
			/// leaves DestroyType at NONE_DT.
			/// </summary>
			public static DestroyUnitReq DeserializeLengthDelimited(Stream stream, DestroyUnitReq instance)
			{
				instance.DestroyType = DestroyType.NONE_DT;
				long length = ProtocolParser.ReadUInt32(stream);
				length += stream.Position;
				while (stream.Position < length)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.DestroyUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.UnitSeq = ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.DestroyType = (DestroyType)ProtocolParser.ReadUInt64(stream);
							continue;
						case 32:
							instance.DestroyTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != length)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}


			/// <summary>
			/// Caller-sized read with the same enum reset and end check.
			/// </summary>
			public static DestroyUnitReq DeserializeLength(Stream stream, int length, DestroyUnitReq instance)
			{
				instance.DestroyType = DestroyType.NONE_DT;
				long finalPosition = stream.Position + length;
				while (stream.Position < finalPosition)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.DestroyUserNo = ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.UnitSeq = ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.DestroyType = (DestroyType)ProtocolParser.ReadUInt64(stream);
							continue;
						case 32:
							instance.DestroyTime = (long)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != finalPosition)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}

			/// <summary>
			/// All four fields are always written. Example: with every value 0 and DestroyType cast
			/// to 0, the body is 08 00 10 00 18 00 20 00.
			/// </summary>
			public static void Serialize(Stream stream, DestroyUnitReq instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				stream.WriteByte(8);
				ProtocolParser.WriteUInt64(stream, instance.DestroyUserNo);
				stream.WriteByte(16);
				ProtocolParser.WriteUInt64(stream, instance.UnitSeq);
				stream.WriteByte(24);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.DestroyType);
				stream.WriteByte(32);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.DestroyTime);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(DestroyUnitReq instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(Stream stream, DestroyUnitReq instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Request field 10, omitted when null.
		/// </summary>
		private DestroyUnitReq _DestroyUnit = null;
		public DestroyUnitReq DestroyUnit
		{
			get { return _DestroyUnit; }
			set { _DestroyUnit = value; }
		}

		/// <summary>
		/// Nested message in Request.Freeze with one bool field.
		/// </summary>
		[global::System.Serializable]
		public class FreezeReq
		{
			private bool _Freeze;
			public bool Freeze
			{
				get { return _Freeze; }
				set { _Freeze = value; }
			}

			public FreezeReq() { }
			public static FreezeReq Deserialize(Stream stream)
			{
				FreezeReq instance = new FreezeReq();
				Deserialize(stream, instance);
				return instance;
			}

			public static FreezeReq DeserializeLengthDelimited(Stream stream)
			{
				FreezeReq instance = new FreezeReq();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static FreezeReq DeserializeLength(Stream stream, int length)
			{
				FreezeReq instance = new FreezeReq();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static FreezeReq Deserialize(byte[] buffer)
			{
				FreezeReq instance = new FreezeReq();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static FreezeReq Deserialize(byte[] buffer, FreezeReq instance)
			{
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Unframed read. Key 8 sets Freeze; the last occurrence wins.
			/// </summary>
			public static FreezeReq Deserialize(Stream stream, FreezeReq instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
				
					switch (keyByte)
					{
						case 8:
							instance.Freeze = ProtocolParser.ReadBool(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				return instance;	
			}

			/// <summary>
			/// Prefixed read reached through key 90.
			/// </summary>
			public static FreezeReq DeserializeLengthDelimited(Stream stream, FreezeReq instance)
			{
				long length = ProtocolParser.ReadUInt32(stream);
				length += stream.Position;
				while (stream.Position < length)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.Freeze = ProtocolParser.ReadBool(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != length)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}


			/// <summary>
			/// Caller-sized read with the usual end check.
			/// </summary>
			public static FreezeReq DeserializeLength(Stream stream, int length, FreezeReq instance)
			{
				long finalPosition = stream.Position + length;
				while (stream.Position < finalPosition)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.Freeze = ProtocolParser.ReadBool(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != finalPosition)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}

			/// <summary>
			/// Always writes key 8 plus one bool byte, so the body length is always 2.
			/// </summary>
			public static void Serialize(Stream stream, FreezeReq instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				stream.WriteByte(8);
				ProtocolParser.WriteBool(stream, instance.Freeze);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(FreezeReq instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(Stream stream, FreezeReq instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Request field 11, omitted when null.
		/// </summary>
		private FreezeReq _Freeze = null;
		public FreezeReq Freeze
		{
			get { return _Freeze; }
			set { _Freeze = value; }
		}

		/// <summary>
		/// Nested message in Request.PlunderCard: an int table number and a bool.
		/// </summary>
		[global::System.Serializable]
		public class PlunderCardReq
		{
			private int _PlunderCardTableNo;
			public int PlunderCardTableNo
			{
				get { return _PlunderCardTableNo; }
				set { _PlunderCardTableNo = value; }
			}

			private bool _Selected;
			public bool Selected
			{
				get { return _Selected; }
				set { _Selected = value; }
			}

			public PlunderCardReq() { }
			public static PlunderCardReq Deserialize(Stream stream)
			{
				PlunderCardReq instance = new PlunderCardReq();
				Deserialize(stream, instance);
				return instance;
			}

			public static PlunderCardReq DeserializeLengthDelimited(Stream stream)
			{
				PlunderCardReq instance = new PlunderCardReq();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static PlunderCardReq DeserializeLength(Stream stream, int length)
			{
				PlunderCardReq instance = new PlunderCardReq();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static PlunderCardReq Deserialize(byte[] buffer)
			{
				PlunderCardReq instance = new PlunderCardReq();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static PlunderCardReq Deserialize(byte[] buffer, PlunderCardReq instance)
			{
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Unframed read. Key 8 is the int through a narrowing cast, and key 16 is the bool.
			/// </summary>
			public static PlunderCardReq Deserialize(Stream stream, PlunderCardReq instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
				
					switch (keyByte)
					{
						case 8:
							instance.PlunderCardTableNo = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.Selected = ProtocolParser.ReadBool(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				return instance;	
			}

			/// <summary>
			/// Prefixed read reached through key 98.
			/// </summary>
			public static PlunderCardReq DeserializeLengthDelimited(Stream stream, PlunderCardReq instance)
			{
				long length = ProtocolParser.ReadUInt32(stream);
				length += stream.Position;
				while (stream.Position < length)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.PlunderCardTableNo = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.Selected = ProtocolParser.ReadBool(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != length)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}


			/// <summary>
			/// Caller-sized read with the usual end check.
			/// </summary>
			public static PlunderCardReq DeserializeLength(Stream stream, int length, PlunderCardReq instance)
			{
				long finalPosition = stream.Position + length;
				while (stream.Position < finalPosition)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.PlunderCardTableNo = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.Selected = ProtocolParser.ReadBool(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != finalPosition)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}

			/// <summary>
			/// Both fields are always written. Example: table number 3 and Selected true give 08 03
			/// 10 01.
			/// </summary>
			public static void Serialize(Stream stream, PlunderCardReq instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				stream.WriteByte(8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.PlunderCardTableNo);
				stream.WriteByte(16);
				ProtocolParser.WriteBool(stream, instance.Selected);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(PlunderCardReq instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(Stream stream, PlunderCardReq instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Request field 12, omitted when null.
		/// </summary>
		private PlunderCardReq _PlunderCard = null;
		public PlunderCardReq PlunderCard
		{
			get { return _PlunderCard; }
			set { _PlunderCard = value; }
		}

		/// <summary>
		/// Nested message in Request.Emoticon: a repeated list of unsigned numbers plus two int
		/// fields.
		/// </summary>
		[global::System.Serializable]
		public class EmoticonReq
		{
			/// <summary>
			/// Field 1, repeated. On the wire each element is its own key 8 plus varint; elements
			/// are not packed together. The list may be null on a new instance until a read creates
			/// it.
			/// </summary>
			public List<ulong> SendUserNo { get; set; }

			private int _EmoticonIdx;
			public int EmoticonIdx
			{
				get { return _EmoticonIdx; }
				set { _EmoticonIdx = value; }
			}

			private int _EmoticonTableNo;
			public int EmoticonTableNo
			{
				get { return _EmoticonTableNo; }
				set { _EmoticonTableNo = value; }
			}

			public EmoticonReq() { }
			public static EmoticonReq Deserialize(Stream stream)
			{
				EmoticonReq instance = new EmoticonReq();
				Deserialize(stream, instance);
				return instance;
			}

			public static EmoticonReq DeserializeLengthDelimited(Stream stream)
			{
				EmoticonReq instance = new EmoticonReq();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static EmoticonReq DeserializeLength(Stream stream, int length)
			{
				EmoticonReq instance = new EmoticonReq();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static EmoticonReq Deserialize(byte[] buffer)
			{
				EmoticonReq instance = new EmoticonReq();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static EmoticonReq Deserialize(byte[] buffer, EmoticonReq instance)
			{
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Unframed read. It appends to SendUserNo, so reading into a reused instance adds to
			/// the old entries instead of replacing them.
			/// </summary>
			public static EmoticonReq Deserialize(Stream stream, EmoticonReq instance)
			{
				// The list is created only when missing, which makes the Add calls below safe. An
				// existing list is kept as it is, including any old contents.
				if(instance.SendUserNo == null)
					instance.SendUserNo = new List<ulong>();
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
				
					switch (keyByte)
					{
						case 8:
							// Every occurrence of key 8 adds one element, so duplicates are kept
							// in arrival order.
							instance.SendUserNo.Add(ProtocolParser.ReadUInt64(stream));
							continue;
						case 16:
							instance.EmoticonIdx = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.EmoticonTableNo = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				return instance;	
			}

			/// <summary>
			/// Prefixed read reached through key 106. It has the same append behaviour and the same
			/// list creation.
			/// </summary>
			public static EmoticonReq DeserializeLengthDelimited(Stream stream, EmoticonReq instance)
			{
				if(instance.SendUserNo == null)
					instance.SendUserNo = new List<ulong>();
				long length = ProtocolParser.ReadUInt32(stream);
				length += stream.Position;
				while (stream.Position < length)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.SendUserNo.Add(ProtocolParser.ReadUInt64(stream));
							continue;
						case 16:
							instance.EmoticonIdx = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.EmoticonTableNo = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != length)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}


			/// <summary>
			/// Caller-sized read. Even with a length of 0 it still leaves SendUserNo non-null.
			/// </summary>
			public static EmoticonReq DeserializeLength(Stream stream, int length, EmoticonReq instance)
			{
				if(instance.SendUserNo == null)
					instance.SendUserNo = new List<ulong>();
				long finalPosition = stream.Position + length;
				while (stream.Position < finalPosition)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					
					switch (keyByte)
					{
						case 8:
							instance.SendUserNo.Add(ProtocolParser.ReadUInt64(stream));
							continue;
						case 16:
							instance.EmoticonIdx = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.EmoticonTableNo = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
							uint field = key.Field;
							if (field == 0)
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

							ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				
				if(stream.Position != finalPosition)
					throw new ProtocolBufferException("Read past max limit");
				return instance;
			}

			/// <summary>
			/// Writes one key-value pair per list element, then both ints on every call. Example:
			/// SendUserNo [5, 7] with both ints 0 gives 08 05 08 07 10 00 18 00.
			/// </summary>
			public static void Serialize(Stream stream, EmoticonReq instance)
			{
				var msField = ProtocolParser.Stack.Pop();
				// A null list and an empty list produce the same output. Both read back as an
				// empty list.
				if (instance.SendUserNo != null)
				{
					foreach (var element in instance.SendUserNo)
					{
						stream.WriteByte(8);
						ProtocolParser.WriteUInt64(stream, element);
					}
				}
				stream.WriteByte(16);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.EmoticonIdx);
				stream.WriteByte(24);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.EmoticonTableNo);
				ProtocolParser.Stack.Push(msField);
			}

			public static byte[] SerializeToBytes(EmoticonReq instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(Stream stream, EmoticonReq instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Request field 13, the last slot. Serialize omits it when null.
		/// </summary>
		private EmoticonReq _Emoticon = null;
		public EmoticonReq Emoticon
		{
			get { return _Emoticon; }
			set { _Emoticon = value; }
		}
	}
}
