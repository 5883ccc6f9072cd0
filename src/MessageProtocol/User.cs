/*
 * Converts a User record to and from protocol buffer bytes. The record holds a user number, a
 * nickname, a level, a tier, ladder points and an Id string, as fields 1 to 6. Parsing runs
 * through three loops with one shared switch on the key byte. They read to end of stream, to a
 * length taken from a varint prefix, or to a length the caller gives. Serialize writes fields 1 to
 * 6 in order and leaves out null strings, and SerializeLengthDelimited adds the prefix that
 * DeserializeLengthDelimited consumes. Overloads that take an instance update it in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SilentOrbit.ProtocolBuffers;

namespace MessageProtocol
{

	[global::System.Serializable]
	public class User
	{
		
		public User ()
		{
		}
		
		public static User Deserialize(Stream stream)
		{
			var instance = new User();
			Deserialize(stream, instance);
			return instance;
		}

		public static User DeserializeLengthDelimited(Stream stream)
		{
			User instance = new User();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static User DeserializeLength(Stream stream, int length)
		{
			User instance = new User();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		/// <summary>
		/// The buffer is read to its end, so it must hold exactly one unprefixed message; framed
		/// data needs DeserializeLength or DeserializeLengthDelimited.
		/// </summary>
		public static User Deserialize(byte[] buffer)
		{
			User instance = new User();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static User Deserialize(byte[] buffer, User instance)
		{
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static User Deserialize(Stream stream, User instance)
		{
			while (true)
			{
				// -1 here means the message is complete; any bytes left in the stream would have
				// been read as more fields.
				int i0 = stream.ReadByte();
				if (i0 == -1)
					break;
				switch(i0)
				{
					default:
					{
						// A first byte outside the cases is a multi-byte key, a field this type
						// does not know, or a known field with another wire type. Its value is
						// skipped, but field 0 throws.
						Key key = ProtocolParser.ReadKey((byte)i0, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
					// Keys 8, 24, 32 and 40 are varint fields 1, 3, 4 and 5. 18 and 50 are (2 <<
					// 3) | 2 and (6 << 3) | 2, the length-delimited string fields 2 and 6.
					case 8: {
						instance.UserNo = ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 18: {
						instance.Nick = ProtocolParser.ReadString(stream);
						
						continue;
					}
					case 24: {
						// Level, Tier and LadderPoint are narrowed from 64 bits to int by keeping
						// the low 32 bits.
						instance.Level = (int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 32: {
						instance.Tier = (int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 40: {
						instance.LadderPoint = (int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 50: {
						instance.Id = ProtocolParser.ReadString(stream);
						
						continue;
					}
				}
				
			}
			
			
			return instance;
		}

		public static User DeserializeLengthDelimited(Stream stream, User instance)
		{
			// A prefix of 10 read when Position reaches 2 gives a limit of 12; the loop must land
			// on 12 exactly.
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
				// The stream ending before the limit throws EndOfStreamException rather than
				// returning a partly filled User.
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
						instance.UserNo = ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 18: {
						instance.Nick = ProtocolParser.ReadString(stream);
						
						continue;
					}
					case 24: {
						instance.Level = (int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 32: {
						instance.Tier = (int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 40: {
						instance.LadderPoint = (int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 50: {
						instance.Id = ProtocolParser.ReadString(stream);
						
						continue;
					}
				}
				
			}
			
			
			return instance;
		}

		public static User DeserializeLength(Stream stream, int length, User instance)
		{
			// The caller supplies the message length, so no prefix is read here. A length of 0
			// reads nothing.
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
						instance.UserNo = ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 18: {
						instance.Nick = ProtocolParser.ReadString(stream);
						
						continue;
					}
					case 24: {
						instance.Level = (int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 32: {
						instance.Tier = (int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 40: {
						instance.LadderPoint = (int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 50: {
						instance.Id = ProtocolParser.ReadString(stream);
						
						continue;
					}
				}
				
			}
			
			
			return instance;
		}

		public static void Serialize(Stream stream, User instance)
		{
			// The ProtocolParser.Stack entry is popped before the first write and pushed back
			// after the last.
			var msField = ProtocolParser.Stack.Pop();
			stream.WriteByte((byte)8);
			ProtocolParser.WriteUInt64(stream, instance.UserNo);
			// A null Nick omits field 2; UserNo and the three int fields are written even when
			// zero.
			if (instance.Nick != null)
			{
				stream.WriteByte((byte)18);
				ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.Nick));
			}
			stream.WriteByte((byte)24);
			// Ints are widened to ulong, so a negative level like -1 becomes a ten-byte varint
			// that reads back as -1.
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Level);
			stream.WriteByte((byte)32);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Tier);
			stream.WriteByte((byte)40);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.LadderPoint);
			// A null Id omits field 6, so a reader leaves Id null.
			if (instance.Id != null)
			{
				stream.WriteByte((byte)50);
				ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.Id));
			}
			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(User instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, User instance)
		{
			// SerializeToBytes produces the body first; its length, written as a 32-bit varint,
			// must precede it for DeserializeLengthDelimited.
			byte[] data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	

		
		public ulong UserNo { get; set; }
		
		public string Nick { get; set; }
		
		public int Level { get; set; }
		
		public int Tier { get; set; }

		public int LadderPoint { get; set; }

		public string Id { get; set; }
	}
	
}
