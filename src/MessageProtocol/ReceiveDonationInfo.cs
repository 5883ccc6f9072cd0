/*
 * Reads and writes a ReceiveDonationInfo as protocol buffer fields 1, 2, 3, 6 and 7. The fields
 * carry a donation type, the donating user's number and nickname, a table number and a quantity.
 * Each Deserialize overload creates or takes an instance and passes it to one of three parsing
 * loops. Those loops share one key-byte switch and differ only in how they find the end of the
 * message. Serialize emits the fields in ascending field order, and SerializeToBytes and
 * SerializeLengthDelimited build on it.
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
	public class ReceiveDonationInfo
	{
		
		public ReceiveDonationInfo ()
		{
		}
		
		public static ReceiveDonationInfo Deserialize(Stream stream)
		{
			var instance = new ReceiveDonationInfo();
			Deserialize(stream, instance);
			return instance;
		}

		public static ReceiveDonationInfo DeserializeLengthDelimited(Stream stream)
		{
			ReceiveDonationInfo instance = new ReceiveDonationInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ReceiveDonationInfo DeserializeLength(Stream stream, int length)
		{
			ReceiveDonationInfo instance = new ReceiveDonationInfo();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static ReceiveDonationInfo Deserialize(byte[] buffer)
		{
			ReceiveDonationInfo instance = new ReceiveDonationInfo();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Decodes into the instance the caller gives, so fields absent from the buffer keep their
		/// earlier values.
		/// </summary>
		public static ReceiveDonationInfo Deserialize(byte[] buffer, ReceiveDonationInfo instance)
		{
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static ReceiveDonationInfo Deserialize(Stream stream, ReceiveDonationInfo instance)
		{
			while (true)
			{
				// End of stream at a field boundary ends the loop; all remaining bytes of the
				// stream are treated as this message.
				int i0 = stream.ReadByte();
				if (i0 == -1)
					break;
				switch(i0)
				{
					default:
					{
						// Unmatched key bytes, including multi-byte keys and known fields with an
						// unexpected wire type, are decoded by ReadKey and then passed over by
						// SkipKey.
						Key key = ProtocolParser.ReadKey((byte)i0, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
					// 8 and 16 are fields 1 and 2 as varints, and 26 is (3 << 3) | 2 for field 3
					// length-delimited. 48 is (6 << 3) | 0 and 56 is field 7. Fields 4 and 5 have
					// no case, so if present they fall to the default branch and are skipped.
					case 8: {
						// DonationType is read as a 32-bit varint, matching the WriteUInt32 in
						// Serialize, while the other numbers go through 64-bit calls.
						instance.DonationType = ProtocolParser.ReadUInt32(stream);
						
						continue;
					}
					case 16: {
						instance.DonateUserNo = ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 26: {
						instance.DonateUserNick = ProtocolParser.ReadString(stream);
						
						continue;
					}
					case 48: {
						// Narrowing to int keeps only the low 32 bits: a varint of 4294967297
						// (2^32 + 1) becomes 1.
						instance.TableNo = (int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 56: {
						instance.Qty = (int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
				}
				
			}
			
			
			return instance;
		}

		public static ReceiveDonationInfo DeserializeLengthDelimited(Stream stream, ReceiveDonationInfo instance)
		{
			// The limit is the prefix value plus the Position reached after reading the prefix, so
			// the stream must support Position.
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
				// Here the message must end at the limit, so running out earlier throws instead of
				// returning a partial instance.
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
						instance.DonationType = ProtocolParser.ReadUInt32(stream);
						
						continue;
					}
					case 16: {
						instance.DonateUserNo = ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 26: {
						instance.DonateUserNick = ProtocolParser.ReadString(stream);
						
						continue;
					}
					case 48: {
						instance.TableNo = (int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 56: {
						instance.Qty = (int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
				}
				
			}
			
			
			return instance;
		}

		public static ReceiveDonationInfo DeserializeLength(Stream stream, int length, ReceiveDonationInfo instance)
		{
			// Same loop as above, bounded by the caller's length instead of a prefix. Finishing
			// past the limit throws.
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
						instance.DonationType = ProtocolParser.ReadUInt32(stream);
						
						continue;
					}
					case 16: {
						instance.DonateUserNo = ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 26: {
						instance.DonateUserNick = ProtocolParser.ReadString(stream);
						
						continue;
					}
					case 48: {
						instance.TableNo = (int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
					case 56: {
						instance.Qty = (int)ProtocolParser.ReadUInt64(stream);
						
						continue;
					}
				}
				
			}
			
			
			return instance;
		}

		public static void Serialize(Stream stream, ReceiveDonationInfo instance)
		{
			// The ProtocolParser.Stack entry is taken before writing and pushed back after field
			// 7.
			var msField = ProtocolParser.Stack.Pop();
			stream.WriteByte((byte)8);
			ProtocolParser.WriteUInt32(stream, instance.DonationType);
			stream.WriteByte((byte)16);
			ProtocolParser.WriteUInt64(stream, instance.DonateUserNo);
			// A null nickname writes no field 3 and reads back as null. An empty string is still
			// written and reads back as empty.
			if (instance.DonateUserNick != null)
			{
				stream.WriteByte((byte)26);
				ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.DonateUserNick));
			}
			stream.WriteByte((byte)48);
			// TableNo and Qty are widened to ulong, so a negative int is sign-extended into a
			// ten-byte varint, and the int cast on reading restores it.
			ProtocolParser.WriteUInt64(stream, (ulong)instance.TableNo);
			stream.WriteByte((byte)56);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Qty);
			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(ReceiveDonationInfo instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, ReceiveDonationInfo instance)
		{
			// The body is built in memory first, so its exact byte count can precede it as a
			// 32-bit varint.
			byte[] data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	

		
		public uint DonationType { get; set; }
		
		public ulong DonateUserNo { get; set; }
		
		public string DonateUserNick { get; set; }
		
		public int TableNo { get; set; }
		
		public int Qty { get; set; }
	}
	
}
