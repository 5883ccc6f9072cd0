/*
 * Converts a DonationProgress record to and from protocol buffer bytes. The record holds a user
 * number (field 1), a nickname (field 2) and a quantity (field 3). Every Deserialize overload ends
 * in one of three parsing loops that share one switch on the key byte. The loops differ only in
 * where they stop: at end of stream, at a length read from a varint prefix, or at a length the
 * caller gives. Serialize writes the fields in field order, and SerializeLengthDelimited wraps
 * that output in the length prefix that DeserializeLengthDelimited expects.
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
	public class DonationProgress
	{
		
		public DonationProgress ()
		{
		}
		
		public static DonationProgress Deserialize(Stream stream)
		{
			var instance = new DonationProgress();
			Deserialize(stream, instance);
			return instance;
		}

		public static DonationProgress DeserializeLengthDelimited(Stream stream)
		{
			DonationProgress instance = new DonationProgress();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static DonationProgress DeserializeLength(Stream stream, int length)
		{
			DonationProgress instance = new DonationProgress();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static DonationProgress Deserialize(byte[] buffer)
		{
			DonationProgress instance = new DonationProgress();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Fills an existing instance, so fields missing from the buffer keep their earlier values,
		/// and a field that appears twice ends with the last value read.
		/// </summary>
		public static DonationProgress Deserialize(byte[] buffer, DonationProgress instance)
		{
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static DonationProgress Deserialize(Stream stream, DonationProgress instance)
		{
			// Reads until ReadByte returns -1, so the message must run to the very end of the
			// stream; reaching the end between two fields is a normal finish.
			while (true)
			{
				int i0 = stream.ReadByte();
				if (i0 == -1)
					break;
				switch(i0)
				{
					default:
					{
						// Any first byte not matched below goes through ReadKey, which reads the
						// rest of a multi-byte key. This also catches a known field number sent
						// with an unexpected wire type, and SkipKey then discards the value
						// according to its wire type.
						Key key = ProtocolParser.ReadKey((byte)i0, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
					// A key byte is the field number shifted left three bits, ORed with the wire
					// type. So 8 is field 1 varint, 18 is (2 << 3) | 2 for field 2
					// length-delimited, and 24 is field 3 varint.
					case 8: {
						instance.UserNo = ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 18: {
						instance.Nick = ProtocolParser.ReadString(stream);
						
						continue;
					}
					case 24: {
						// The 64-bit varint is cast to int, keeping its low 32 bits. A negative
						// Quantity such as -1, written as a ten-byte varint by Serialize,
						// therefore comes back as -1.
						instance.Quantity = (int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
				}
				
			}
			
			
			return instance;
		}

		public static DonationProgress DeserializeLengthDelimited(Stream stream, DonationProgress instance)
		{
			// Needs a stream with a usable Position. Example: with a prefix of 5 and Position 1
			// after reading it, the limit is 6. The loop stops exactly at 6, throws if a field
			// read ends beyond it, and throws EndOfStreamException if the stream ends first.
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
						instance.Quantity = (int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
				}
				
			}
			
			
			return instance;
		}

		public static DonationProgress DeserializeLength(Stream stream, int length, DonationProgress instance)
		{
			// A length of 0 returns the instance untouched without reading a byte.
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
						instance.Quantity = (int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
				}
				
			}
			
			
			return instance;
		}

		public static void Serialize(Stream stream, DonationProgress instance)
		{
			// The entry taken from ProtocolParser.Stack is pushed back after the last write,
			// leaving the stack as it was before the call.
			var msField = ProtocolParser.Stack.Pop();
			stream.WriteByte((byte)8);
			ProtocolParser.WriteUInt64(stream, instance.UserNo);
			// A null Nick writes no field 2, so a reader leaves Nick null. UserNo and Quantity are
			// written even when zero.
			if (instance.Nick != null)
			{
				stream.WriteByte((byte)18);
				ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.Nick));
			}
			stream.WriteByte((byte)24);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Quantity);
			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(DonationProgress instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, DonationProgress instance)
		{
			// Serializes into a byte array first, because the length prefix must be known before
			// the body is written.
			byte[] data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	

		
		public ulong UserNo { get; set; }
		
		public string Nick { get; set; }
		
		public int Quantity { get; set; }
	}
	
}
