/*
 * Encodes and decodes a packet header of two varint fields, a PacketType and an int size, in
 * protocol buffer wire format. The static overloads lead into three readers. One reads until the
 * stream ends, one reads its own varint length prefix, and one stops at a length the caller gives.
 * The byte-array overloads wrap the buffer in a MemoryStream. Each reader sets Type to
 * PacketType.None first, while Size keeps whatever value the instance already held. Writing emits
 * both fields every time, and the length-delimited writer buffers the body so it can measure it.
 */
using SilentOrbit.ProtocolBuffers;
using System;
using System.IO;

namespace Protocol {
	[global::System.Serializable]
	public partial class PacketHeader {
		public PacketHeader() {
		}

		/// <summary>
		/// A new instance starts with Size 0, so a missing size field reads as 0 here.
		/// </summary>
		public static PacketHeader Deserialize(Stream stream) {
			PacketHeader instance = new PacketHeader();
			Deserialize(stream, instance);
			return instance;
		}

		public static PacketHeader DeserializeLengthDelimited(Stream stream) {
			PacketHeader instance = new PacketHeader();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static PacketHeader DeserializeLength(Stream stream, int length) {
			PacketHeader instance = new PacketHeader();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static PacketHeader Deserialize(byte[] buffer) {
			PacketHeader instance = new PacketHeader();
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// This lets the caller reuse an instance, and the whole buffer is read to its end.
		/// </summary>
		public static PacketHeader Deserialize(byte[] buffer, PacketHeader instance) {
			using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// With no length, the end of the stream is the only stop signal, so any bytes after the
		/// header are parsed as more fields.
		/// </summary>
		public static PacketHeader Deserialize(Stream stream, PacketHeader instance) {
			// Because of this reset, a header without field 1 reads as None rather than keeping an
			// earlier type.
			instance.Type = PacketType.None;
			while(true) {
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch(keyByte) {
					// Key 8 is field 1 as a varint and 16 is field 2 as a varint. If a field
					// repeats, its last value wins.
					case 8:
						instance.Type = (PacketType) ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						// The cast keeps only the low 32 bits of the varint.
						instance.Size = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					default:
						// Other keys are parsed in full and their values skipped. Field number 0
						// is rejected because the format never uses it.
						Key key = ProtocolParser.ReadKey((byte) keyByte, stream);
						uint field = key.Field;
						if (field == 0U)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
			}
			return instance;
		}

		public static PacketHeader DeserializeLengthDelimited(Stream stream, PacketHeader instance) {
			instance.Type = PacketType.None;
			// This turns the prefix into an absolute end offset. Example: a prefix of 4 read from
			// position 0 leaves position 1, so the limit is 5. The stream must support Position.
			long limit = (long) ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while(true) {
				// Stopping exactly on the limit is normal. Overshooting means a field value ran
				// past the stated length.
				if (stream.Position >= limit) {
					if (stream.Position == limit)
						break;
					throw new ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				// Running out of bytes before the limit means the stream was cut short.
				if (keyByte == -1)
					throw new EndOfStreamException();
				switch(keyByte) {
					case 8:
						instance.Type = (PacketType) ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.Size = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte) keyByte, stream);
						uint field = key.Field;
						if (field == 0U)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
			}
			return instance;
		}

		public static PacketHeader DeserializeLength(Stream stream, int length, PacketHeader instance) {
			instance.Type = PacketType.None;
			// The caller supplies the byte count, so no prefix is read and the limit starts at the
			// current position.
			long limit = stream.Position + (long) length;
			while(true) {
				if (stream.Position >= limit) {
					if (stream.Position == limit)
						break;
					throw new ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				switch(keyByte) {
					case 8:
						instance.Type = (PacketType) ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.Size = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte) keyByte, stream);
						uint field = key.Field;
						if (field == 0U)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
			}
			return instance;
		}

		public static void Serialize(Stream stream, PacketHeader instance) {
			MemoryStream memoryStream = ProtocolParser.Stack.Pop();
			stream.WriteByte((byte) 8);
			// The enum is written as its numeric value, even when it is None.
			ProtocolParser.WriteUInt64(stream, (ulong) instance.Type);
			stream.WriteByte((byte) 16);
			ProtocolParser.WriteUInt64(stream, (ulong) instance.Size);
			ProtocolParser.Stack.Push(memoryStream);
		}

		public static byte[] SerializeToBytes(PacketHeader instance) {
			// Each call uses a new MemoryStream, and the array holds only the body, with no length
			// prefix.
			using (var ms = new MemoryStream()) {
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, PacketHeader instance) {
			// The body is built first so its length can be written ahead of it. Example: a Type
			// value of 3 and Size 100 give body bytes 08 03 10 64, so a prefix 04 is written and
			// the output is 5 bytes.
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint) buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}

		public PacketType Type {
			get;
			set;
		}

		public int Size {
			get;
			set;
		}
	}
}
