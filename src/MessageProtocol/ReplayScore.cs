/*
 * Reads and writes the replay score message in the protocol buffer wire format.
 * DeserializeLengthDelimited fills an instance from a length-prefixed body, and Serialize writes
 * only the body. A repeated field overwrites the earlier value, and a missing one keeps its
 * default of zero.
 */
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace MessageProtocol
{
	/// <summary>
	/// Score of one team in a shared replay: TeamColor is field 1, Score field 2 (varints).
	/// </summary>
	[global::System.Serializable]
	public class ReplayScore
	{
		
		public ReplayScore()
		{
		}
		
		public static ReplayScore DeserializeLengthDelimited(Stream stream)
		{
			ReplayScore instance = new ReplayScore();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		/// <summary>
		/// Reads up to the varint length prefix's limit; fields it does not know are skipped.
		/// </summary>
		public static ReplayScore DeserializeLengthDelimited(Stream stream, ReplayScore instance)
		{
			// The limit is the body length plus the position after the prefix, so a prefix of 6
			// read at position 0 ends the body at 7.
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
				Key key = ProtocolParser.ReadKey((byte)i0, stream);
				// The switch goes by the field number alone, so fields 1 and 2 are read as
				// varints.
				switch (key.Field)
				{
					case 0:
						throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					case 1:
						instance.TeamColor = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 2:
						instance.Score = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					default:
						ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			return instance;
		}

		public static void Serialize(Stream stream, ReplayScore instance)
		{
			// A negative int is cast to ulong and goes out as a ten-byte varint: -1 becomes all
			// ones. Reading it back, the (int) cast keeps the low 32 bits, which gives -1 again.
			stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.TeamColor);
			stream.WriteByte(16);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Score);
		}

		public int TeamColor { get; set; }
		public int Score { get; set; }
	}
}
