/*
 * Reads and writes the group message in the protocol buffer wire format.
 * DeserializeLengthDelimited fills an instance from a length-prefixed body, and Serialize writes
 * both fields with no prefix. The reader needs a stream that reports Position, and both keys fit
 * in one byte.
 */
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace MatchmakingProtocol
{
	/// <summary>
	/// Group reference with Target as field 1 (enum carried as a varint) and No as field 2
	/// (unsigned 64-bit varint); the same message as MessageProtocol.GroupInfo.
	/// </summary>
	[global::System.Serializable]
	public class GroupInfo
	{
		
		public GroupInfo ()
		{
		}
		
		public static GroupInfo DeserializeLengthDelimited(Stream stream)
		{
			GroupInfo instance = new GroupInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static GroupInfo DeserializeLengthDelimited(Stream stream, GroupInfo instance)
		{
			// The limit is the body length plus the position after the prefix: a prefix of 4 read
			// at position 10 leaves the stream at 11, so the loop stops at 15.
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
				// The switch matches the whole key byte, so a field 1 or 2 sent with another wire
				// type falls to default and is skipped.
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
						// A number with no matching Target member is kept as an undeclared enum
						// value, without a check.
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
			// Both fields are always written, even when zero.
			stream.WriteByte((byte)8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Target);
			stream.WriteByte((byte)16);
			ProtocolParser.WriteUInt64(stream, instance.No);
		}
	

		
		public Target Target { get; set; }
		
		public ulong No { get; set; }
	}
	
}
