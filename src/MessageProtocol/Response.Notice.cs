/*
 * Reads and writes the Notice message of a Response in protocol buffer wire format: a sequence
 * number, message text, start and end times, a show count and an exposure count in seconds. The
 * two decoders walk key bytes up to a byte limit, fill an instance the caller passes in and skip
 * fields they do not know. The encoder writes all six fields in field order and throws if Message
 * is null. The length-delimited encoder first builds the body in memory to learn its size.
 */
using SilentOrbit.ProtocolBuffers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MessageProtocol
{
	public partial class Response
	{
		public partial class Notice
		{
			public static Notice DeserializeLengthDelimited(Stream stream, Notice instance)
			{
				// The prefix is a varint, and adding the position after it turns it into an
				// absolute end offset. Example: a prefix of 14 read from position 0 leaves
				// position 1, so the limit is 15. The stream must support Position.
				long limit = ProtocolParser.ReadUInt32(stream);
				limit+=stream.Position;
				while(true)
				{
					// Landing exactly on the limit ends the message. Going past it means the last
					// field ran across the boundary.
					if(stream.Position >= limit)
					{
						if(stream.Position == limit)
							break;
						throw new ProtocolBufferException("Read past max limit");
					}
					int keyByte = stream.ReadByte();
					if(keyByte == -1)
						throw new EndOfStreamException();
					// Each key byte is the field number shifted left three bits plus the wire
					// type. So 8 is field 1 as a varint, 18 is field 2 length-delimited, and 24 to
					// 48 are fields 3 to 6 as varints. A field that is missing from the input
					// leaves the instance's earlier value unchanged, and a repeated field keeps
					// its last value.
					switch(keyByte)
					{
				case 8:
						{instance.Sequence = ProtocolParser.ReadUInt64(stream);
						break;}
				case 18:
						{instance.Message = ProtocolParser.ReadString(stream);
						break;}
				case 24:
						{instance.StartTime = (long)ProtocolParser.ReadUInt64(stream);
						break;}
				case 32:
						{instance.EndTime = (long)ProtocolParser.ReadUInt64(stream);
						break;}
				// The int casts keep only the low 32 bits of the varint.
				case 40:
						{instance.ShowCount = (int)ProtocolParser.ReadUInt64(stream);
						break;}
				case 48:
						{instance.ExposeSeconds = (int)ProtocolParser.ReadUInt64(stream);
						break;}
				// Any other byte is parsed as a full key and its value is skipped. Field number 0
				// is never valid in the format.
				default:
						{Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						
						ProtocolParser.SkipKey(stream, key);
						break;}
					}
				}
				return instance;
			}
			
			public static Notice DeserializeLength(Stream stream, int length, Notice instance)
			{
				// This is the same loop as above, but the caller gives the length instead of it
				// being read from the stream.
				long limit = stream.Position + length;
				while(true)
				{
					if(stream.Position >= limit)
					{
						if(stream.Position == limit)
							break;
						throw new ProtocolBufferException("Read past max limit");
					}
					int keyByte = stream.ReadByte();
					if(keyByte == -1)
						throw new EndOfStreamException();
					switch(keyByte)
					{
				case 8:
						{instance.Sequence = ProtocolParser.ReadUInt64(stream);
						break;}
				case 18:
						{instance.Message = ProtocolParser.ReadString(stream);
						break;}
				case 24:
						{instance.StartTime = (long)ProtocolParser.ReadUInt64(stream);
						break;}
				case 32:
						{instance.EndTime = (long)ProtocolParser.ReadUInt64(stream);
						break;}
				case 40:
						{instance.ShowCount = (int)ProtocolParser.ReadUInt64(stream);
						break;}
				case 48:
						{instance.ExposeSeconds = (int)ProtocolParser.ReadUInt64(stream);
						break;}
				default:
						{Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						
						ProtocolParser.SkipKey(stream, key);
						break;}
					}
				}
				return instance;
			}
			
			public static void Serialize(Stream stream, Notice instance)
			{
				MemoryStream ms = ProtocolParser.Stack.Pop();
				stream.WriteByte (0x8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.Sequence);
				// The check runs after Sequence is already written, so a null Message leaves that
				// field in the stream before the exception.
				if (instance.Message == null)
					throw new ArgumentNullException("Message", "Required by proto specification.");
				
				stream.WriteByte (0x12);
				// The text is stored as UTF-8 bytes behind a varint byte count.
				ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.Message));
				
				stream.WriteByte (0x18);
				// A negative time converts to a large ulong and takes the full ten varint bytes.
				ProtocolParser.WriteUInt64(stream, (ulong)instance.StartTime);
				
				stream.WriteByte (0x20);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.EndTime);
				
				stream.WriteByte (0x28);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.ShowCount);
				
				stream.WriteByte (0x30);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.ExposeSeconds);
				
				ProtocolParser.Stack.Push(ms);
			}
			
			public static byte[] SerializeToBytes(Notice instance)
			{
				// The result holds only the body, with no length prefix.
				using(var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}
			
			public static void SerializeLengthDelimited(Stream stream, Notice instance)
			{
				// The body is built first because the prefix must state its size. Example:
				// Sequence 1, Message "hi" and every other field 0 give 14 body bytes, so the
				// prefix is the single byte 0x0E.
				byte[] data = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)data.Length);
				stream.Write(data, 0, data.Length);
			}
			
			public ulong Sequence
			{
				get;
				set;
			}
			
			public string Message
			{
				get;
				set;
			}
			
			public long StartTime
			{
				get;
				set;
			}
			
			public long EndTime
			{
				get;
				set;
			}
			
			public int ShowCount
			{
				get;
				set;
			}
			
			public int ExposeSeconds
			{
				get;
				set;
			}
		}
		
	}
	
}
