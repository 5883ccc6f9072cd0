/*
 * Reads Response.Notice, a message of six scalar fields, from protobuf wire data. The no-instance
 * overloads create a Notice and pass it to the stream reader. That reader reads key bytes until
 * the stream ends and stores each known field, with a repeated field keeping its last value.
 */
using System;
using SilentOrbit.ProtocolBuffers;
using System.IO;

namespace MessageProtocol
{
	public partial class Response
	{
		[global::System.Serializable]
		public partial class Notice
		{
			public Notice()
			{}

            public static MessageProtocol.Response.Notice Deserialize(Stream stream)
            {
                MessageProtocol.Response.Notice instance = new MessageProtocol.Response.Notice();
                MessageProtocol.Response.Notice.Deserialize(stream, instance);
                return instance;
            }

            public static MessageProtocol.Response.Notice DeserializeLengthDelimited(Stream stream)
            {
                Response.Notice instance = new Response.Notice();
                Response.Notice.DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            public static MessageProtocol.Response.Notice DeserializeLength(Stream stream, int length)
            {
                Response.Notice instance = new Response.Notice();
                Response.Notice.DeserializeLength(stream, length, instance);
                return instance;
            }

            public static MessageProtocol.Response.Notice Deserialize(byte[] buffer)
            {
                MessageProtocol.Response.Notice instance = new MessageProtocol.Response.Notice();
                using (var ms = new MemoryStream(buffer))
                    MessageProtocol.Response.Notice.Deserialize(ms, instance);
                return instance;
            }

		    public static MessageProtocol.Response.Notice Deserialize(byte[] buffer, MessageProtocol.Response.Notice instance)
		    {
		        using (var ms = new MemoryStream(buffer))
		  	      MessageProtocol.Response.Notice.Deserialize(ms, instance);
		        return instance;
		    }

			/// <summary>
			/// There is no length bound: reading stops only when ReadByte returns -1, so any bytes
			/// after the message would be read as more fields.
			/// </summary>
			public static Response.Notice Deserialize(Stream stream, Response.Notice instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
					// Key bytes 8, 24, 32, 40 and 48 are varint fields 1, 3, 4, 5 and 6. Key byte
					// 18 is field 2, a length-prefixed UTF-8 string.
					case 8:
						instance.Sequence = ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance.Message = ProtocolParser.ReadString(stream);
						continue;
					case 24:
						// Read unsigned and cast to long, so a negative time written as a ten-byte
						// varint comes back unchanged.
						instance.StartTime = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.EndTime = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 40:
						// Casting the unsigned varint to int keeps only its low 32 bits.
						instance.ShowCount = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 48:
						instance.ExposeSeconds = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					default:
                            // Any other key is decoded in full. Field 0 is rejected, and all other
                            // fields are skipped by their wire type.
                            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				  switch (key.Field) {
				    case 0: throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				  }
				  ProtocolParser.SkipKey(stream, key);
                            continue;
					}
				}

				return instance;
			}
		}
	}
}
