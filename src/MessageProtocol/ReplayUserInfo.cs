/*
 * Reads and writes one replay player as a protocol buffer message with fourteen fields.
 * DeserializeLengthDelimited reads a length-prefixed body into an instance, and Serialize writes
 * the body alone in field order. Round trips depend on both strings being set: a decoded message
 * that lacked field 2 or 7 leaves Nick or KingdomName null, and Serialize then throws for it.
 */
using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace MessageProtocol
{
	/// <summary>
	/// One player of a shared replay, the fields of FENNODEX.ReplayUserInfo in their order (fields 1 to
	/// 14; Nick and KingdomName are strings, the rest varints).
	/// </summary>
	[global::System.Serializable]
	public class ReplayUserInfo
	{
		
		public ReplayUserInfo()
		{
		}
		
		public static ReplayUserInfo DeserializeLengthDelimited(Stream stream)
		{
			ReplayUserInfo instance = new ReplayUserInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		/// <summary>
		/// Reads up to the varint length prefix's limit; fields it does not know are skipped.
		/// </summary>
		public static ReplayUserInfo DeserializeLengthDelimited(Stream stream, ReplayUserInfo instance)
		{
			// The body ends at its length plus the position after the prefix. With a prefix of 40
			// read at position 5, the stream is at 6 and the limit is 46. Stopping past it throws.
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
				// ReadKey takes the first byte and reads any further key bytes itself. The switch
				// then goes by the field number only.
				Key key = ProtocolParser.ReadKey((byte)i0, stream);
				switch (key.Field)
				{
					case 0:
						throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					case 1:
						instance.UserNo = ProtocolParser.ReadUInt64(stream);
						continue;
					case 2:
						// The string is read as a length-prefixed UTF-8 run of bytes. An empty
						// string is valid and sets Nick to "".
						instance.Nick = ProtocolParser.ReadString(stream);
						continue;
					case 3:
						// The int fields keep the low 32 bits of the varint, which restores the
						// negative ints that Serialize widened to 64 bits.
						instance.Point = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 4:
						instance.Level = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 5:
						instance.Tier = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 6:
						instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
						continue;
					case 7:
						instance.KingdomName = ProtocolParser.ReadString(stream);
						continue;
					case 8:
						instance.KingdomLevel = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 9:
						instance.KingdomMarkPattern = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 10:
						instance.KingdomMarkPatternColor = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 11:
						instance.KingdomMarkSymbol = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 12:
						instance.KingdomMarkSymbolColor = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 13:
						instance.KingdomMarkBorder = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 14:
						instance.TeamColor = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					// Unknown fields are skipped by their wire type, so newer senders can add
					// fields above 14.
					default:
						ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			// Fields that never appeared keep their defaults: zero for numbers and null for the
			// two strings.
			return instance;
		}

		public static void Serialize(Stream stream, ReplayUserInfo instance)
		{
			// Each key byte is the field number times 8 plus the wire type. Here 8 is field 1 as a
			// varint.
			stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, instance.UserNo);
			// This throws after UserNo is already written, so the stream then holds a partial
			// message.
			if (instance.Nick == null)
				throw new ArgumentNullException("Nick", "Required by proto specification.");
			// 18 is field 2 with wire type 2, which is length-delimited. WriteBytes puts the byte
			// count before the UTF-8 bytes.
			stream.WriteByte(18);
			ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Nick));
			// Ints are widened to ulong, so a negative value takes ten bytes, while zero and small
			// values take one.
			stream.WriteByte(24);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Point);
			stream.WriteByte(32);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Level);
			stream.WriteByte(40);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Tier);
			stream.WriteByte(48);
			ProtocolParser.WriteUInt64(stream, instance.KingdomNo);
			// As with Nick, the fields before this one have already gone into the stream when the
			// exception is thrown.
			if (instance.KingdomName == null)
				throw new ArgumentNullException("KingdomName", "Required by proto specification.");
			// 58 is field 7, length-delimited, which is 7 times 8 plus 2.
			stream.WriteByte(58);
			ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.KingdomName));
			stream.WriteByte(64);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomLevel);
			stream.WriteByte(72);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkPattern);
			stream.WriteByte(80);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkPatternColor);
			stream.WriteByte(88);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkSymbol);
			stream.WriteByte(96);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkSymbolColor);
			stream.WriteByte(104);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkBorder);
			// 112 is field 14 as a varint, which is 14 times 8. It is the last field that still
			// fits a one-byte key.
			stream.WriteByte(112);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.TeamColor);
		}

		public ulong UserNo { get; set; }
		public string Nick { get; set; }
		public int Point { get; set; }
		public int Level { get; set; }
		public int Tier { get; set; }
		public ulong KingdomNo { get; set; }
		public string KingdomName { get; set; }
		public int KingdomLevel { get; set; }
		public int KingdomMarkPattern { get; set; }
		public int KingdomMarkPatternColor { get; set; }
		public int KingdomMarkSymbol { get; set; }
		public int KingdomMarkSymbolColor { get; set; }
		public int KingdomMarkBorder { get; set; }
		public int TeamColor { get; set; }
	}
}
