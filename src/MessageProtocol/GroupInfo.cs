/*
 * Encodes and decodes a GroupInfo, which holds a Target value as field 1 and a number No as field
 * 2, in protocol buffer form. The Deserialize overloads either create an instance or take one,
 * then hand it to one of three loops that share the same key-byte switch. The loops differ only in
 * where reading stops: at end of stream, at a length read from a varint prefix, or at a
 * caller-supplied length. Serialize writes both fields every time, and SerializeLengthDelimited
 * prefixes that output with its byte count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace MessageProtocol
{
	[global::System.Serializable]
	public class GroupInfo
	{
		
		public GroupInfo ()
		{
		}
		
		public static GroupInfo Deserialize(Stream stream)
		{
			var instance = new GroupInfo();
			Deserialize(stream, instance);
			return instance;
		}

		public static GroupInfo DeserializeLengthDelimited(Stream stream)
		{
			GroupInfo instance = new GroupInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static GroupInfo DeserializeLength(Stream stream, int length)
		{
			GroupInfo instance = new GroupInfo();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static GroupInfo Deserialize(byte[] buffer)
		{
			GroupInfo instance = new GroupInfo();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static GroupInfo Deserialize(byte[] buffer, GroupInfo instance)
		{
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static GroupInfo Deserialize(Stream stream, GroupInfo instance)
		{
			while (true)
			{
				// -1 at a field boundary ends the message normally; with this overload the message
				// has no length of its own.
				int i0 = stream.ReadByte();
				if (i0 == -1)
					break;
				switch(i0)
				{
					default:
					{
						// Field number 0 cannot appear in a valid key, so it is rejected. Other
						// fields without a case are skipped, which lets this reader accept
						// messages carrying extra fields.
						Key key = ProtocolParser.ReadKey((byte)i0, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
					// 8 is (1 << 3) | 0, field 1 varint; 16 is (2 << 3) | 0, field 2 varint.
					case 8: {
						// The varint is narrowed to int and then cast to Target. An enum cast does
						// not check for a defined member, so an unknown number is kept as it is.
						instance.Target = (Target)(int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 16: {
						instance.No = ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
				}
				
			}
			
			
			return instance;
		}

		public static GroupInfo DeserializeLengthDelimited(Stream stream, GroupInfo instance)
		{
			// The prefix gives a relative length; adding the current Position turns it into an
			// absolute stream position that the loop compares against.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (true)
			{
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				int i0 = stream.ReadByte();
				// Running out of data before the limit is an error here, unlike the unbounded
				// Deserialize.
				if (i0 == -1)
					throw new EndOfStreamException();
				switch(i0)
				{
					default:
					{
						Key key = ProtocolParser.ReadKey((byte)i0, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
					case 8: {
						instance.Target = (Target)(int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 16: {
						instance.No = ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
				}
				
			}
			
			
			return instance;
		}

		public static GroupInfo DeserializeLength(Stream stream, int length, GroupInfo instance)
		{
			// The caller supplies the length directly, so no prefix is read; a length of 0 returns
			// at once.
			long limit = stream.Position + length;
			while (true)
			{
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				int i0 = stream.ReadByte();
				if (i0 == -1)
					throw new EndOfStreamException();
				switch(i0)
				{
					default:
					{
						Key key = ProtocolParser.ReadKey((byte)i0, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
					case 8: {
						instance.Target = (Target)(int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 16: {
						instance.No = ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
				}
				
			}
			
			
			return instance;
		}

		public static void Serialize(Stream stream, GroupInfo instance)
		{
			// The ProtocolParser.Stack entry is popped first and pushed back after both fields are
			// written.
			var msField = ProtocolParser.Stack.Pop();
			stream.WriteByte((byte)8);
			// Target goes out through ulong. A negative enum value sign-extends into a ten-byte
			// varint, and the int cast on reading restores it.
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Target);
			stream.WriteByte((byte)16);
			ProtocolParser.WriteUInt64(stream, instance.No);
			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(GroupInfo instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, GroupInfo instance)
		{
			// Serialize output is buffered so that its exact length can be written as the prefix
			// before the body.
			byte[] data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	

		
		public Target Target { get; set; }
		
		public ulong No { get; set; }
	}
	
}
