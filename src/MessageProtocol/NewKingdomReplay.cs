/*
 * Reads and writes Response.NewKingdomReplay in protobuf wire format. It holds a nested GroupInfo,
 * several numeric and string fields, and two repeated nested lists, ReplayUserInfo and
 * ReplayScore. Every Deserialize overload ends in one of three readers. They share the same field
 * handling and differ only in where they stop: at the end of the stream, at a varint length
 * prefix, or at a length the caller gives. Serialize writes each field in number order and uses a
 * pooled MemoryStream to measure each nested message so its length can be written in front of it.
 * SerializeToBytes and SerializeLengthDelimited build on Serialize.
 */
using System;
using SilentOrbit.ProtocolBuffers;
using System.Collections.Generic;
using System.IO;


namespace MessageProtocol
{
	public partial class Response
	{
		[global::System.Serializable]
		public partial class NewKingdomReplay
		{
			public NewKingdomReplay()
			{}

            public static MessageProtocol.Response.NewKingdomReplay Deserialize(Stream stream)
            {
                MessageProtocol.Response.NewKingdomReplay instance = new MessageProtocol.Response.NewKingdomReplay();
                MessageProtocol.Response.NewKingdomReplay.Deserialize(stream, instance);
                return instance;
            }

            public static MessageProtocol.Response.NewKingdomReplay DeserializeLengthDelimited(Stream stream)
            {
                Response.NewKingdomReplay instance = new Response.NewKingdomReplay();
                Response.NewKingdomReplay.DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            public static MessageProtocol.Response.NewKingdomReplay DeserializeLength(Stream stream, int length)
            {
                Response.NewKingdomReplay instance = new Response.NewKingdomReplay();
                Response.NewKingdomReplay.DeserializeLength(stream, length, instance);
                return instance;
            }

            /// <summary>
            /// The MemoryStream over the buffer ends where the array ends, and that is where the
            /// unbounded reader stops.
            /// </summary>
            public static MessageProtocol.Response.NewKingdomReplay Deserialize(byte[] buffer)
            {
                MessageProtocol.Response.NewKingdomReplay instance = new MessageProtocol.Response.NewKingdomReplay();
                using (var ms = new MemoryStream(buffer))
                    MessageProtocol.Response.NewKingdomReplay.Deserialize(ms, instance);
                return instance;
            }

            public static MessageProtocol.Response.NewKingdomReplay Deserialize(byte[] buffer, MessageProtocol.Response.NewKingdomReplay instance)
            {
                using (var ms = new MemoryStream(buffer))
                    MessageProtocol.Response.NewKingdomReplay.Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Reads until ReadByte returns -1, so the stream must hold only this message. Both
            /// lists are created first so that repeated fields have somewhere to append. If a
            /// caller passes an instance whose lists already hold items, those items stay and the
            /// new ones are added after them.
            /// </summary>
            public static Response.NewKingdomReplay Deserialize(Stream stream, Response.NewKingdomReplay instance)
            {
                if (instance.Users == null)
                    instance.Users = new List<ReplayUserInfo>();
                if (instance.Scores == null)
                    instance.Scores = new List<ReplayScore>();
                while (true)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        break;
                    switch (keyByte)
                    {
                        // Key byte 18 is (2<<3)|2, which is field 2 holding a length-prefixed
                        // GroupInfo. If a group already exists, the bytes are read into that same
                        // object, so fields sent again replace their values and fields not sent
                        // keep theirs.
                        case 18:
                            if (instance.ReceiveGroup == null)
                            {
                                instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
                                continue;
                            }
                            else
                            {
                                GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
                                continue;
                            }
                        // Key bytes 40, 88, 96, 112 and 120 are varint fields 5, 11, 12, 14 and
                        // 15. Key byte 106 is field 13, a length-prefixed UTF-8 string. A repeated
                        // field keeps its last value.
                        case 40:
                            instance.Sequence = ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 88:
                            instance.UserNo = ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 96:
                            instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 106:
                            instance.Nick = ProtocolParser.ReadString(stream);
                            continue;
                        case 112:
                            instance.Type = ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 120:
                            instance.BattleModeType = ProtocolParser.ReadUInt64(stream);
                            continue;
                        default:
                            // Fields 16 to 19 have two-byte keys, such as 130,1, which can never
                            // equal a single key byte. They are therefore decoded here and matched
                            // on field number and wire type.
                            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                                    switch (key.Field) {
                                      case 0: throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                                  // Field 16 with wire type 2 is Comment. Its key is 130,1 because
                                  // (16<<3)|2 = 130 does not fit in seven bits, so a continuation
                                  // byte of 1 follows.
                                  case 16:
                                          if (key.WireType == Wire.LengthDelimited)
                                          {
						    instance.Comment = ProtocolParser.ReadString(stream);
						    continue;
						  }
						  else
						    break;
                        case 17:
						  if (key.WireType == Wire.LengthDelimited)
						  {
						    // Each field 17 entry is one length-prefixed ReplayUserInfo and is
						    // appended to the list, so the list keeps the order seen on the wire.
						    instance.Users.Add(MessageProtocol.ReplayUserInfo.DeserializeLengthDelimited(stream));
						    continue;
						  }
						  else
						    break;
						// This case 18 is field number 18 from a decoded key (bytes 146,1). It is
						// not key byte 18 from the outer switch, which means field 2.
						case 18:
						  if (key.WireType == Wire.LengthDelimited)
						  {
						    instance.Scores.Add(MessageProtocol.ReplayScore.DeserializeLengthDelimited(stream));
						    continue;
						  }
						  else
						    break;
						case 19:
						  if (key.WireType == Wire.LengthDelimited)
						  {
						    // Field 19, key 154,1, is read as a length-prefixed UTF-8 string.
						    instance.DownloadURL = ProtocolParser.ReadString(stream);
						    continue;
						  }
						  else
						    break;
						// Fields not named here are skipped according to their wire type, so extra
						// fields from a newer sender are passed over.
						default:
						  ProtocolParser.SkipKey(stream, key);
						  break;
					      }
                            continue;
                    }
                }
                return instance;
            }

			/// <summary>
			/// This reader is bounded by a varint length prefix. It ends exactly at the limit,
			/// throws if a field read runs past the limit, and throws EndOfStreamException if the
			/// stream ends first.
			/// </summary>
			public static Response.NewKingdomReplay DeserializeLengthDelimited(Stream stream, Response.NewKingdomReplay instance)
			{
				if (instance.Users == null)
					instance.Users = new List<ReplayUserInfo>();
				if (instance.Scores == null)
					instance.Scores = new List<ReplayScore>();
				// For example, a prefix of 40 that leaves Position at 2 gives a limit of 42. The
				// absolute limit requires a stream that reports Position.
				long limit = ProtocolParser.ReadUInt32(stream);
				limit += stream.Position;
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
					// Same field handling as the unbounded reader; only the stop rule is
					// different.
					case 18:
						if(instance.ReceiveGroup == null)
							instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
						else
							GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
						continue;
					case 40:
						instance.Sequence = ProtocolParser.ReadUInt64(stream);
						continue;
					case 88:
						instance.UserNo = ProtocolParser.ReadUInt64(stream);
						continue;
					case 96:
						instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
						continue;
					case 106:
						instance.Nick = ProtocolParser.ReadString(stream);
						continue;
					case 112:
						instance.Type = ProtocolParser.ReadUInt64(stream);
						continue;
					case 120:
						instance.BattleModeType = ProtocolParser.ReadUInt64(stream);
						continue;
					default:
					        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
					        switch (key.Field) {
					          case 0: throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						    case 16:
						      if (key.WireType == Wire.LengthDelimited)
						      {
						        instance.Comment = ProtocolParser.ReadString(stream);
						        continue;
						      }
						      else
						        break;
						    case 17:
						      if (key.WireType == Wire.LengthDelimited)
						      {
						        instance.Users.Add(MessageProtocol.ReplayUserInfo.DeserializeLengthDelimited(stream));
						        continue;
						      }
						      else
						        break;
						    case 18:
						      if (key.WireType == Wire.LengthDelimited)
						      {
						        instance.Scores.Add(MessageProtocol.ReplayScore.DeserializeLengthDelimited(stream));
						        continue;
						      }
						      else
						        break;
						    case 19:
						      if (key.WireType == Wire.LengthDelimited)
						      {
						        instance.DownloadURL = ProtocolParser.ReadString(stream);
						        continue;
						      }
						      else
						        break;
						    default:
						      ProtocolParser.SkipKey(stream, key);
						      break;
						  }
						  continue;
						}
					}
				
					return instance;
			}

		    /// <summary>
		    /// The caller gives the length here, and no prefix is read. With a length of 0 the loop
		    /// ends straight away, leaving only the two lists created.
		    /// </summary>
		    public static Response.NewKingdomReplay DeserializeLength(Stream stream, int length, Response.NewKingdomReplay instance)
		    {
			if (instance.Users == null)
				instance.Users = new List<ReplayUserInfo>();
			if (instance.Scores == null)
				instance.Scores = new List<ReplayScore>();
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
		    		case 18:
		    			if(instance.ReceiveGroup == null)
		    				instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
		    			else
		    				GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
		    		// In this reader break leaves only the switch, so the loop checks the limit
		    		// again and reads the next key.
		    		break;
				case 40:
					instance.Sequence = ProtocolParser.ReadUInt64(stream);
		    		break;
				case 88:
					instance.UserNo = ProtocolParser.ReadUInt64(stream);
		    		break;
				case 96:
					instance.KingdomNo = ProtocolParser.ReadUInt64(stream);
		    		break;
				case 106:
					instance.Nick = ProtocolParser.ReadString(stream);
		    		break;
				case 112:
					instance.Type = ProtocolParser.ReadUInt64(stream);
		    		break;
				case 120:
					instance.BattleModeType = ProtocolParser.ReadUInt64(stream);
		    		break;
				default:
				        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				        switch (key.Field) {
				          case 0: throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
					    case 16:
					      if (key.WireType == Wire.LengthDelimited)
					      {
					        instance.Comment = ProtocolParser.ReadString(stream);
					        continue;
					      }
					      else
					        break;
					    case 17:
					      if (key.WireType == Wire.LengthDelimited)
					      {
					        instance.Users.Add(MessageProtocol.ReplayUserInfo.DeserializeLengthDelimited(stream));
					        continue;
					      }
					      else
					        break;
					    case 18:
					      if (key.WireType == Wire.LengthDelimited)
					      {
					        instance.Scores.Add(MessageProtocol.ReplayScore.DeserializeLengthDelimited(stream));
					        continue;
					      }
					      else
					        break;
					    case 19:
					      if (key.WireType == Wire.LengthDelimited)
					      {
					        instance.DownloadURL = ProtocolParser.ReadString(stream);
					        continue;
					      }
					      else
					        break;
					    default:
					      ProtocolParser.SkipKey(stream, key);
					      break;
					  }
					  // Also leaves only the outer switch, so the limit check runs before the next
					  // key.
					  break;
					}
				}
		    	
				return instance;
			}

			/// <summary>
			/// Writes single-byte tags for fields below 16 and two-byte tags from 16 up.
			/// ReceiveGroup, Nick, Comment and DownloadURL must not be null. If one is null,
			/// ArgumentNullException is thrown after the earlier fields are already on the stream.
			/// </summary>
			public static void Serialize(Stream stream, Response.NewKingdomReplay instance)
			{
				// The pooled stream holds each nested message so its size is known before the size
				// prefix is written. It is pushed back only at the end, so a throw on the way
				// leaves it out of the pool.
				MemoryStream msField = ProtocolParser.Stack.Pop();
				if(instance.ReceiveGroup == null)
					throw new ArgumentNullException("ReceiveGroup", "Required by proto specification.");
				stream.WriteByte(18);
				// Cleared before every use, because the pooled stream may still hold bytes from an
				// earlier message.
				msField.SetLength(0);
				GroupInfo.Serialize(msField, instance.ReceiveGroup);
                                uint keyField_size = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, keyField_size);
				// GetBuffer may return a backing array longer than the data, so only the measured
				// size is copied.
				stream.Write(msField.GetBuffer(), 0, (int)keyField_size);
				// Numeric fields are written every time, including when they are zero. A reader
				// therefore always receives them.
				stream.WriteByte(40);
				ProtocolParser.WriteUInt64(stream, instance.Sequence);
				stream.WriteByte(88);
				ProtocolParser.WriteUInt64(stream, instance.UserNo);
				stream.WriteByte(96);
				ProtocolParser.WriteUInt64(stream, instance.KingdomNo);
				if (instance.Nick == null)
					throw new ArgumentNullException("Nick", "Required by proto specification.");
				stream.WriteByte(106);
				// The string is encoded as UTF-8 and written with its byte count in front, which
				// is the layout ReadString reads back.
				ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Nick));
				stream.WriteByte(112);
				ProtocolParser.WriteUInt64(stream, instance.Type);
				stream.WriteByte(120);
				ProtocolParser.WriteUInt64(stream, instance.BattleModeType);
				if(instance.Comment == null)
					throw new ArgumentNullException("Comment", "Required by proto specification.");
				// 130,1 is the two-byte key for field 16 as length-delimited, the same key the
				// reader decodes for Comment.
				stream.WriteByte(130);
				stream.WriteByte(1);
				ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Comment));
				// A null list writes nothing, just like an empty one. Each item gets its own key
				// and size prefix, so three users produce three separate field 17 entries.
				if (instance.Users != null)
					foreach (var Users_item in instance.Users)
					{
						stream.WriteByte(138);
						stream.WriteByte(1);
						msField.SetLength(0);
						MessageProtocol.ReplayUserInfo.Serialize(msField, Users_item);
                                                uint Users_item_size = (uint)msField.Length;
						ProtocolParser.WriteUInt32(stream, Users_item_size);
						stream.Write(msField.GetBuffer(), 0, (int)Users_item_size);
					}
				if (instance.Scores != null)
					foreach (var Scores_item in instance.Scores)
					{
						// 146,1 is (18<<3)|2 for Scores. The reader tells it apart from key byte
						// 18 (ReceiveGroup) because this key is two bytes long.
						stream.WriteByte(146);
						stream.WriteByte(1);
						msField.SetLength(0);
						MessageProtocol.ReplayScore.Serialize(msField, Scores_item);
                                                uint Scores_item_size = (uint)msField.Length;
						ProtocolParser.WriteUInt32(stream, Scores_item_size);
						stream.Write(msField.GetBuffer(), 0, (int)Scores_item_size);
					}
				if(instance.DownloadURL == null)
					throw new ArgumentNullException("DownloadURL", "Required by proto specification.");
				// 154,1 is (19<<3)|2 for DownloadURL, the last field written.
				stream.WriteByte(154);
				stream.WriteByte(1);
				ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.DownloadURL));
				// The pooled stream returns to the pool only when every field was written without
				// a throw.
				ProtocolParser.Stack.Push(msField);
			}
			
			/// <summary>
			/// ToArray copies only the bytes that were written, so the array holds just this
			/// message.
			/// </summary>
			public static byte[] SerializeToBytes(Response.NewKingdomReplay instance)
			{
				using (MemoryStream ms = new MemoryStream())
				{
					MessageProtocol.Response.NewKingdomReplay.Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			/// <summary>
			/// The message is serialized to an array first, because its length has to be known
			/// before the prefix can be written.
			/// </summary>
			public static void SerializeLengthDelimited(Stream stream, Response.NewKingdomReplay instance)
		        {
			    var data = MessageProtocol.Response.NewKingdomReplay.SerializeToBytes(instance);
			    ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			    stream.Write(data, 0, data.Length);
		        }

			/// <summary>
			/// Serialize needs this to be set. On read it is created if absent, or filled in if
			/// already present.
			/// </summary>
			public GroupInfo ReceiveGroup { get; set; }
			
			/// <summary>
			/// Field 5, written as a varint every time, including when it is zero.
			/// </summary>
			public ulong Sequence { get; set; }
			
			/// <summary>
			/// UInt64
			/// </summary>
			public ulong UserNo { get; set; }
			
			/// <summary>
			/// UInt64
			/// </summary>
			public ulong KingdomNo { get; set; }
			
			/// <summary>
			/// String
			/// </summary>
			public string Nick { get; set; }
			
			/// <summary>
			/// UInt64
			/// </summary>
			public ulong Type { get; set; }
			
			/// <summary>
			/// UInt64
			/// </summary>
			public ulong BattleModeType { get; set; }
			
			/// <summary>
			/// String
			/// </summary>
			public string Comment { get; set; }
			
			/// <summary>
			/// List<ReplayUserInfo>
			/// </summary>
			public List<MessageProtocol.ReplayUserInfo> Users { get; set; }
				
			/// <summary>
			/// List<ReplayScore>
			/// </summary>
			public List<MessageProtocol.ReplayScore> Scores { get; set; }
				
			/// <summary>
			/// String
			/// </summary>
			public string DownloadURL { get; set; }
			
		}
	}
}
