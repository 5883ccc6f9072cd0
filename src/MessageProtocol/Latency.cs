/*
 * Reads and writes Response.Latency, a message with a single integer field, SendTime, in protobuf
 * wire format. Each public Deserialize overload either creates an instance or takes one, then
 * hands off to one of three readers. The readers differ only in where they stop: at the end of the
 * stream, at a varint length prefix, or at a length the caller gives. Serialize writes the one
 * field. SerializeToBytes runs it into a new MemoryStream, and SerializeLengthDelimited puts the
 * byte count in front so that several messages can share one stream.
 */
using System;
using SilentOrbit.ProtocolBuffers;
using System.IO;

namespace MessageProtocol
{
	public partial class Response
	{
		[global::System.Serializable]
		public partial class Latency
		{
			public Latency()
			{}

            public static MessageProtocol.Response.Latency Deserialize(Stream stream)
            {
                MessageProtocol.Response.Latency instance = new MessageProtocol.Response.Latency();
                MessageProtocol.Response.Latency.Deserialize(stream, instance);
                return instance;
            }

            public static MessageProtocol.Response.Latency DeserializeLengthDelimited(Stream stream)
            {
                Response.Latency instance = new Response.Latency();
                Response.Latency.DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            public static MessageProtocol.Response.Latency DeserializeLength(Stream stream, int length)
            {
                Response.Latency instance = new Response.Latency();
                Response.Latency.DeserializeLength(stream, length, instance);
                return instance;
            }

            /// <summary>
            /// Wrapping the buffer in a MemoryStream makes the end of the array the end of the
            /// stream, which is exactly where the unbounded reader stops.
            /// </summary>
            public static MessageProtocol.Response.Latency Deserialize(byte[] buffer)
            {
                MessageProtocol.Response.Latency instance = new MessageProtocol.Response.Latency();
                using (var ms = new MemoryStream(buffer))
                    MessageProtocol.Response.Latency.Deserialize(ms, instance);
                return instance;
            }

		    public static MessageProtocol.Response.Latency Deserialize(byte[] buffer, MessageProtocol.Response.Latency instance)
		    {
		        using (var ms = new MemoryStream(buffer))
		  	      MessageProtocol.Response.Latency.Deserialize(ms, instance);
		        return instance;
		    }

			/// <summary>
			/// Reads key bytes until ReadByte returns -1, so the stream must hold this message and
			/// nothing after it. An empty stream leaves the instance unchanged, and a repeated
			/// field keeps its last value.
			/// </summary>
			public static Response.Latency Deserialize(Stream stream, Response.Latency instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
					// Key byte 8 is (1<<3)|0, which is field 1 as a varint. It is read unsigned
					// and cast back, so a negative time written as a ten-byte varint returns as
					// the same long.
					case 8:
						instance.SendTime = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					default:
                            // Any other key is decoded in full, because keys for field numbers 16
                            // and above span more than one byte. Field 0 never occurs in valid
                            // data, and every other field is skipped by its wire type.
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

		    public static Response.Latency DeserializeLengthDelimited(Stream stream, Response.Latency instance)
		    {
			// The prefix is turned into an absolute end position. For example, a prefix of 9 that
			// leaves Position at 3 gives a limit of 12. This needs a stream that reports Position.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while(true)
			{
				// Landing exactly on the limit ends the message. Going past it means a field ran
				// beyond the prefixed length, and that is rejected.
				if(stream.Position >= limit)
				{
					if(stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				
				int keyByte = stream.ReadByte();
				// The prefix promised more bytes, so running out of stream before the limit is an
				// error here, unlike in the unbounded reader.
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
				{
				case 8:
					instance.SendTime = (long)ProtocolParser.ReadUInt64(stream);
		    		// This break leaves only the switch, so the loop goes on to check the limit
		    		// before the next key.
		    		break;
				default:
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

		    public static Response.Latency DeserializeLength(Stream stream, int length, Response.Latency instance)
		    {
		    	// Works like the length-prefixed reader, but the caller supplies the length and no
		    	// prefix is read. A length of 0 returns at once.
		    	long limit = stream.Position + length;
		    	while(true)
		    	{
		    		if(stream.Position >= limit)
		    		{
		    			if(stream.Position == limit)
		    				break;
		    			else
		    				throw new ProtocolBufferException("Read past max limit");
		    		}
		    		
		    		int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
				{
				case 8:
					instance.SendTime = (long)ProtocolParser.ReadUInt64(stream);
		    		break;
				default:
				        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				  switch (key.Field) {
				    case 0: throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				  }
				  ProtocolParser.SkipKey(stream, key);
				  break;
				}
		    	}
		    	
				return instance;
			}

			public static void Serialize(Stream stream, Response.Latency instance)
			{
				MemoryStream msField = ProtocolParser.Stack.Pop();
				// Tag 8 is followed by the varint. SendTime is written every time, including when
				// it is zero.
				stream.WriteByte(8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.SendTime);
				ProtocolParser.Stack.Push(msField);
			}
			
			public static byte[] SerializeToBytes(Response.Latency instance)
			{
				using (MemoryStream ms = new MemoryStream())
				{
					Response.Latency.Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(Stream stream, Response.Latency instance)
		    {
			    var data = Response.Latency.SerializeToBytes(instance);
			    // The byte count goes first as a varint, which is what DeserializeLengthDelimited
			    // reads before the fields.
			    ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			    stream.Write(data, 0, data.Length);
		    }

			public long SendTime { get; set; }
			
		}
	}
}
