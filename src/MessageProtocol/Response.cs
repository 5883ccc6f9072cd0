/*
 * Reads protobuf-encoded bytes into a Response message. A Response holds a packet-type enum, a set
 * of optional sub-messages each tied to a field number, and a repeated list of notices. The three
 * core readers differ only in where a message ends. Deserialize(stream, instance) reads until the
 * stream reports its end, DeserializeLengthDelimited reads a length prefix and stops at that
 * offset, and DeserializeLength stops after a byte count the caller gives. The other static
 * overloads create a new Response or wrap a byte array in a MemoryStream, then hand off to one of
 * these. Each core reader merges into the instance it receives: the packet type is overwritten,
 * sub-messages already present are filled in place and notices are appended, so reusing an
 * instance adds to its earlier data.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::SilentOrbit.ProtocolBuffers;
using pbc = global::System.Collections.Generic;
namespace MessageProtocol {
  [global::System.Serializable]
  public partial class Response {
      
    /// <summary>
    /// The body is empty. Every deserializer below creates the notice list itself when it is null,
    /// so an instance made here can be passed to them directly.
    /// </summary>
    public Response() {}

    /// <summary>
    /// The whole stream is treated as one message with no length prefix. Parsing continues until
    /// the stream ends, so any bytes after this message in the stream would be read as more fields
    /// of it.
    /// </summary>
    public static Response Deserialize(global::System.IO.Stream stream) {
      var instance = new Response();
      // Delegates to the merging overload. That overload also creates the empty notice list, so
      // the returned object has a non-null list even when the stream holds no notices.
      Deserialize(stream, instance);
      return instance;
    }
    
    /// <summary>
    /// Use this when the message is preceded by its length, as when several messages are written
    /// one after another on one stream. Only the prefixed number of bytes is consumed, and the
    /// stream is left at the start of whatever follows.
    /// </summary>
    public static Response DeserializeLengthDelimited(global::System.IO.Stream stream) {
      var instance = new Response();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    /// <summary>
    /// No prefix is read here; the caller supplies the byte count, for example from framing handled
    /// outside this class. Reading stops at the current Position plus length.
    /// </summary>
    public static Response DeserializeLength(global::System.IO.Stream stream, int length) {
      var instance = new Response();
      DeserializeLength(stream, length, instance);
      return instance;
    }
    
    /// <summary>
    /// An empty array returns a Response whose only content is an empty notice list, because the
    /// first ReadByte on the MemoryStream returns -1 and the loop ends. A null array makes the
    /// MemoryStream constructor throw before any parsing.
    /// </summary>
    public static Response Deserialize(byte[] buffer) {
      var instance = new Response();
      // The using block disposes the MemoryStream once parsing finishes, and also when the parser
      // throws partway through.
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Merges the buffer into an existing object rather than a new one. It returns that same
    /// reference, which lets a call be chained or assigned.
    /// </summary>
    public static Response Deserialize(byte[] buffer, Response instance) {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Parses key/value pairs until end of stream. Each pair either sets the packet type, fills or
    /// merges one sub-message, appends a notice or is skipped.
    /// </summary>
    public static Response Deserialize(global::System.IO.Stream stream, Response instance) {
      // The list must exist before case 1101 appends to it. Creating it up front also guarantees a
      // non-null list after parsing, even when no notices arrive.
      if(instance.NoticeField == null)
          instance.NoticeField = new pbc::List<Response.Notice>();
      // The loop has no bound of its own. It ends only when ReadByte reports end of stream or when
      // one of the readers throws.
      while(true) {
        // ReadByte returns -1 only at end of stream. In this unbounded reader that is the normal
        // end of the message, unlike in the two bounded readers below, where it is an error.
        int ib = stream.ReadByte();
        if (ib == -1)
          break;
        // 8 is the one-byte key for field 1 with the varint wire type, since (1 << 3) | 0 = 8. The
        // packet type is therefore read without going through ReadKey, and a second occurrence
        // overwrites the first.
        if (ib == 8) {
          // The varint is cast straight to the enum. A number with no named member still casts
          // without error and is stored as it is.
          instance.PacketType = (global::MessageProtocol.PacketType) pb::ProtocolParser.ReadUInt64(stream);
          continue;
        }
        // ReadKey finishes decoding the key from the byte already taken. Fields above 15 need more
        // than one byte: field 101 with the length-delimited type is (101 << 3) | 2 = 810, sent as
        // the varint bytes 0xAA 0x06.
        var key = pb::ProtocolParser.ReadKey((byte)ib, stream);
        switch(key.Field) {
          // Field number 0 is not valid in the wire format. A zero key means the stream is
          // misaligned or corrupt, so parsing stops with an exception rather than guessing.
          case 0: throw new pb::ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          default:
            // Unknown field numbers are skipped according to their wire type, and the loop resumes
            // at the next key. This includes field 1 sent with a wire type other than varint,
            // because its first byte is then not 8.
            pb::ProtocolParser.SkipKey(stream, key);
            break;
          // When the sub-message is already set, its reader fills the existing object. Two
          // occurrences of field 101 therefore merge into one object instead of the second
          // replacing the first.
          case 101: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.JoinField == null) {
                instance.JoinField = MessageProtocol.Response.Join.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.Join.DeserializeLengthDelimited(stream, instance.JoinField);
              }
              // continue returns to the top of the while loop, skipping the rest of the switch.
              // The byte position is then at the first key after the sub-message.
              continue;
            }
            break;
          }
          case 201: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.ChattingField == null) {
                instance.ChattingField = MessageProtocol.Response.Chatting.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.Chatting.DeserializeLengthDelimited(stream, instance.ChattingField);
              }
              continue;
            }
            break;
          }
          // The case labels are not in numeric order. The switch picks a case by field number
          // alone, so the order of the cases has no effect on the result.
          case 902: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.LoginField == null) {
                instance.LoginField = MessageProtocol.Response.Login.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.Login.DeserializeLengthDelimited(stream, instance.LoginField);
              }
              continue;
            }
            break;
          }
          case 903: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.LogoutField == null) {
                instance.LogoutField = MessageProtocol.Response.Logout.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.Logout.DeserializeLengthDelimited(stream, instance.LogoutField);
              }
              continue;
            }
            break;
          }
          case 711: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomJoinField == null) {
                instance.KingdomJoinField = MessageProtocol.Response.KingdomJoin.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomJoin.DeserializeLengthDelimited(stream, instance.KingdomJoinField);
              }
              continue;
            }
            break;
          }
          case 712: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomLeaveField == null) {
                instance.KingdomLeaveField = MessageProtocol.Response.KingdomLeave.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomLeave.DeserializeLengthDelimited(stream, instance.KingdomLeaveField);
              }
              continue;
            }
            break;
          }
          case 713: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomBanishField == null) {
                instance.KingdomBanishField = MessageProtocol.Response.KingdomBanish.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomBanish.DeserializeLengthDelimited(stream, instance.KingdomBanishField);
              }
              continue;
            }
            break;
          }
          case 714: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomMemberPromoteField == null) {
                instance.KingdomMemberPromoteField = MessageProtocol.Response.KingdomMemberPromote.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomMemberPromote.DeserializeLengthDelimited(stream, instance.KingdomMemberPromoteField);
              }
              continue;
            }
            break;
          }
          case 715: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomMasterDelegationField == null) {
                instance.KingdomMasterDelegationField = MessageProtocol.Response.KingdomMasterDelegation.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomMasterDelegation.DeserializeLengthDelimited(stream, instance.KingdomMasterDelegationField);
              }
              continue;
            }
            break;
          }
          case 716: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomMemberDemoteField == null) {
                instance.KingdomMemberDemoteField = MessageProtocol.Response.KingdomMemberDemote.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomMemberDemote.DeserializeLengthDelimited(stream, instance.KingdomMemberDemoteField);
              }
              continue;
            }
            break;
          }
          case 717: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomJoinAcceptField == null) {
                instance.KingdomJoinAcceptField = MessageProtocol.Response.KingdomJoinAccept.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomJoinAccept.DeserializeLengthDelimited(stream, instance.KingdomJoinAcceptField);
              }
              continue;
            }
            break;
          }
          case 718: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomJoinRejectField == null) {
                instance.KingdomJoinRejectField = MessageProtocol.Response.KingdomJoinReject.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomJoinReject.DeserializeLengthDelimited(stream, instance.KingdomJoinRejectField);
              }
              continue;
            }
            break;
          }
          case 721: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.ChangeNicknameField == null) {
                instance.ChangeNicknameField = MessageProtocol.Response.ChangeNickname.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.ChangeNickname.DeserializeLengthDelimited(stream, instance.ChangeNicknameField);
              }
              continue;
            }
            break;
          }
          case 501: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.IndividualDonationUpdateField == null) {
                instance.IndividualDonationUpdateField = MessageProtocol.Response.IndividualDonationUpdate.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.IndividualDonationUpdate.DeserializeLengthDelimited(stream, instance.IndividualDonationUpdateField);
              }
              continue;
            }
            break;
          }
          case 701: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.NewKingdomReplayField == null) {
                instance.NewKingdomReplayField = MessageProtocol.Response.NewKingdomReplay.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.NewKingdomReplay.DeserializeLengthDelimited(stream, instance.NewKingdomReplayField);
              }
              continue;
            }
            break;
          }
          case 1000: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.LatencyField == null) {
                instance.LatencyField = MessageProtocol.Response.Latency.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
              }
              continue;
            }
            break;
          }
          case 1101: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              // The notice field repeats: each occurrence builds a new Notice and appends it, so
              // list order follows stream order. An instance that is reused for a second parse
              // keeps the notices it already had and gains the new ones after them.
              instance.NoticeField.Add(MessageProtocol.Response.Notice.DeserializeLengthDelimited(stream));
              continue;
            }
            break;
          }
        }
        
      }
      
      // Returns the same object that was passed in, now holding the merged data.
      return instance;
    }
  

    /// <summary>
    /// Same field handling as the unbounded reader, but the message ends at a length read from the
    /// stream. This makes it usable for messages nested in others or packed one after another.
    /// </summary>
    public static Response DeserializeLengthDelimited(global::System.IO.Stream stream, Response instance) {
      if(instance.NoticeField == null)
          instance.NoticeField = new pbc::List<Response.Notice>();
      // The prefix is a varint counting only the bytes after it. Because it is read as an unsigned
      // 32-bit value into a long, the limit can never fall below the current position.
      long limit = pb::ProtocolParser.ReadUInt32(stream);
      // The relative length becomes an absolute end offset. For example, a prefix of 5 that leaves
      // Position at 1 gives a limit of 6. This needs a stream whose Position can be read, such as
      // a MemoryStream.
      limit += stream.Position;
      while(true) {
        // The limit is checked before each key. A prefix of 0 therefore ends the message at once,
        // without reading any byte that belongs to whatever comes next.
        if (stream.Position >= limit) {
          // Landing exactly on the limit is the normal end. Landing past it means the last value
          // read crossed the prefixed length, and that is reported as an error instead of being
          // returned.
          if (stream.Position == limit)
            break;
          else
            throw new pb::ProtocolBufferException("Read past max limit");
        }
        // Reaching end of stream before the limit is an error here, because the prefix promised
        // more bytes than the stream holds.
        int ib = stream.ReadByte();
        if (ib == -1)
          throw new global::System.IO.EndOfStreamException();
        if (ib == 8) {
          // ReadUInt64 does not know about the limit. A varint that runs past the limit is still
          // read in full, and the check at the top of the loop then throws.
          instance.PacketType = (global::MessageProtocol.PacketType) pb::ProtocolParser.ReadUInt64(stream);
          continue;
        }
        var key = pb::ProtocolParser.ReadKey((byte)ib, stream);
        switch(key.Field) {
          case 0: throw new pb::ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          default:
            // SkipKey moves Position past the whole unknown field. The limit comparison at the top
            // of the loop therefore still sees the true offset.
            pb::ProtocolParser.SkipKey(stream, key);
            break;
          case 101: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.JoinField == null) {
                // The nested reader reads its own prefix and stops at its own limit. This outer
                // loop then resumes just after the sub-message, with its own limit unchanged.
                instance.JoinField = MessageProtocol.Response.Join.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.Join.DeserializeLengthDelimited(stream, instance.JoinField);
              }
              continue;
            }
            break;
          }
          case 201: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.ChattingField == null) {
                instance.ChattingField = MessageProtocol.Response.Chatting.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.Chatting.DeserializeLengthDelimited(stream, instance.ChattingField);
              }
              continue;
            }
            break;
          }
          case 902: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.LoginField == null) {
                instance.LoginField = MessageProtocol.Response.Login.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.Login.DeserializeLengthDelimited(stream, instance.LoginField);
              }
              continue;
            }
            break;
          }
          case 903: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.LogoutField == null) {
                instance.LogoutField = MessageProtocol.Response.Logout.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.Logout.DeserializeLengthDelimited(stream, instance.LogoutField);
              }
              continue;
            }
            break;
          }
          case 711: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomJoinField == null) {
                instance.KingdomJoinField = MessageProtocol.Response.KingdomJoin.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomJoin.DeserializeLengthDelimited(stream, instance.KingdomJoinField);
              }
              continue;
            }
            break;
          }
          case 712: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomLeaveField == null) {
                instance.KingdomLeaveField = MessageProtocol.Response.KingdomLeave.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomLeave.DeserializeLengthDelimited(stream, instance.KingdomLeaveField);
              }
              continue;
            }
            break;
          }
          case 713: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomBanishField == null) {
                instance.KingdomBanishField = MessageProtocol.Response.KingdomBanish.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomBanish.DeserializeLengthDelimited(stream, instance.KingdomBanishField);
              }
              continue;
            }
            break;
          }
          case 714: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomMemberPromoteField == null) {
                instance.KingdomMemberPromoteField = MessageProtocol.Response.KingdomMemberPromote.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomMemberPromote.DeserializeLengthDelimited(stream, instance.KingdomMemberPromoteField);
              }
              continue;
            }
            break;
          }
          case 715: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomMasterDelegationField == null) {
                instance.KingdomMasterDelegationField = MessageProtocol.Response.KingdomMasterDelegation.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomMasterDelegation.DeserializeLengthDelimited(stream, instance.KingdomMasterDelegationField);
              }
              continue;
            }
            break;
          }
          case 716: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomMemberDemoteField == null) {
                instance.KingdomMemberDemoteField = MessageProtocol.Response.KingdomMemberDemote.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomMemberDemote.DeserializeLengthDelimited(stream, instance.KingdomMemberDemoteField);
              }
              continue;
            }
            break;
          }
          case 717: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomJoinAcceptField == null) {
                instance.KingdomJoinAcceptField = MessageProtocol.Response.KingdomJoinAccept.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomJoinAccept.DeserializeLengthDelimited(stream, instance.KingdomJoinAcceptField);
              }
              continue;
            }
            break;
          }
          case 718: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomJoinRejectField == null) {
                instance.KingdomJoinRejectField = MessageProtocol.Response.KingdomJoinReject.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomJoinReject.DeserializeLengthDelimited(stream, instance.KingdomJoinRejectField);
              }
              continue;
            }
            break;
          }
          case 721: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.ChangeNicknameField == null) {
                instance.ChangeNicknameField = MessageProtocol.Response.ChangeNickname.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.ChangeNickname.DeserializeLengthDelimited(stream, instance.ChangeNicknameField);
              }
              continue;
            }
            break;
          }
          case 501: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.IndividualDonationUpdateField == null) {
                instance.IndividualDonationUpdateField = MessageProtocol.Response.IndividualDonationUpdate.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.IndividualDonationUpdate.DeserializeLengthDelimited(stream, instance.IndividualDonationUpdateField);
              }
              continue;
            }
            break;
          }
          case 701: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.NewKingdomReplayField == null) {
                instance.NewKingdomReplayField = MessageProtocol.Response.NewKingdomReplay.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.NewKingdomReplay.DeserializeLengthDelimited(stream, instance.NewKingdomReplayField);
              }
              continue;
            }
            break;
          }
          case 1000: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.LatencyField == null) {
                instance.LatencyField = MessageProtocol.Response.Latency.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
              }
              continue;
            }
            break;
          }
          case 1101: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              // Each notice carries its own length prefix. Several notices can follow each other
              // inside this message's limit, and each one is appended in turn.
              instance.NoticeField.Add(MessageProtocol.Response.Notice.DeserializeLengthDelimited(stream));
              continue;
            }
            break;
          }
        }
        
      }
      
      // On return, the stream sits exactly at the limit, which is the first byte after this
      // message.
      return instance;
    }
  

    /// <summary>
    /// Identical to the length-delimited reader except that the caller passes the length, so no
    /// prefix is consumed from the stream.
    /// </summary>
    public static Response DeserializeLength(global::System.IO.Stream stream, int length, Response instance) {
      if(instance.NoticeField == null)
          instance.NoticeField = new pbc::List<Response.Notice>();
        // The length is used as given. A length of 0 makes limit equal Position, so the method
        // returns at once. A negative length, such as Position 10 with length -1, gives limit 9
        // and throws on the first check.
        long limit = stream.Position + length;
        while(true) {
        if (stream.Position >= limit) {
          if (stream.Position == limit)
            break;
          else
            throw new pb::ProtocolBufferException("Read past max limit");
        }
        // Each ReadByte advances Position by one, which keeps the limit check exact at the next
        // pass.
        int ib = stream.ReadByte();
        if (ib == -1)
          throw new global::System.IO.EndOfStreamException();
        // A packet type read here can be followed by another occurrence within the same length,
        // and the later value is the one kept.
        if (ib == 8) {
          instance.PacketType = (global::MessageProtocol.PacketType) pb::ProtocolParser.ReadUInt64(stream);
          continue;
        }
        // The key can span several bytes for large field numbers. Only after ReadKey returns is
        // Position past the whole key.
        var key = pb::ProtocolParser.ReadKey((byte)ib, stream);
        switch(key.Field) {
          case 0: throw new pb::ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          default:
            // An unknown field inside the range is skipped in full. If it extends past the given
            // length, the check at the top of the loop throws on the next pass.
            pb::ProtocolParser.SkipKey(stream, key);
            break;
          case 101: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.JoinField == null) {
                // A new sub-message is created only when the field is null. Otherwise the existing
                // one is extended, so data from an earlier call on the same instance is kept.
                instance.JoinField = MessageProtocol.Response.Join.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.Join.DeserializeLengthDelimited(stream, instance.JoinField);
              }
              continue;
            }
            break;
          }
          case 201: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.ChattingField == null) {
                instance.ChattingField = MessageProtocol.Response.Chatting.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.Chatting.DeserializeLengthDelimited(stream, instance.ChattingField);
              }
              continue;
            }
            break;
          }
          case 902: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.LoginField == null) {
                instance.LoginField = MessageProtocol.Response.Login.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.Login.DeserializeLengthDelimited(stream, instance.LoginField);
              }
              continue;
            }
            break;
          }
          case 903: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.LogoutField == null) {
                instance.LogoutField = MessageProtocol.Response.Logout.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.Logout.DeserializeLengthDelimited(stream, instance.LogoutField);
              }
              continue;
            }
            break;
          }
          case 711: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomJoinField == null) {
                instance.KingdomJoinField = MessageProtocol.Response.KingdomJoin.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomJoin.DeserializeLengthDelimited(stream, instance.KingdomJoinField);
              }
              continue;
            }
            break;
          }
          case 712: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomLeaveField == null) {
                instance.KingdomLeaveField = MessageProtocol.Response.KingdomLeave.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomLeave.DeserializeLengthDelimited(stream, instance.KingdomLeaveField);
              }
              continue;
            }
            break;
          }
          case 713: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomBanishField == null) {
                instance.KingdomBanishField = MessageProtocol.Response.KingdomBanish.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomBanish.DeserializeLengthDelimited(stream, instance.KingdomBanishField);
              }
              continue;
            }
            break;
          }
          case 714: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomMemberPromoteField == null) {
                instance.KingdomMemberPromoteField = MessageProtocol.Response.KingdomMemberPromote.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomMemberPromote.DeserializeLengthDelimited(stream, instance.KingdomMemberPromoteField);
              }
              continue;
            }
            break;
          }
          case 715: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomMasterDelegationField == null) {
                instance.KingdomMasterDelegationField = MessageProtocol.Response.KingdomMasterDelegation.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomMasterDelegation.DeserializeLengthDelimited(stream, instance.KingdomMasterDelegationField);
              }
              continue;
            }
            break;
          }
          case 716: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomMemberDemoteField == null) {
                instance.KingdomMemberDemoteField = MessageProtocol.Response.KingdomMemberDemote.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomMemberDemote.DeserializeLengthDelimited(stream, instance.KingdomMemberDemoteField);
              }
              continue;
            }
            break;
          }
          case 717: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomJoinAcceptField == null) {
                instance.KingdomJoinAcceptField = MessageProtocol.Response.KingdomJoinAccept.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomJoinAccept.DeserializeLengthDelimited(stream, instance.KingdomJoinAcceptField);
              }
              continue;
            }
            break;
          }
          case 718: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.KingdomJoinRejectField == null) {
                instance.KingdomJoinRejectField = MessageProtocol.Response.KingdomJoinReject.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.KingdomJoinReject.DeserializeLengthDelimited(stream, instance.KingdomJoinRejectField);
              }
              continue;
            }
            break;
          }
          case 721: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.ChangeNicknameField == null) {
                instance.ChangeNicknameField = MessageProtocol.Response.ChangeNickname.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.ChangeNickname.DeserializeLengthDelimited(stream, instance.ChangeNicknameField);
              }
              continue;
            }
            break;
          }
          case 501: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.IndividualDonationUpdateField == null) {
                instance.IndividualDonationUpdateField = MessageProtocol.Response.IndividualDonationUpdate.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.IndividualDonationUpdate.DeserializeLengthDelimited(stream, instance.IndividualDonationUpdateField);
              }
              continue;
            }
            break;
          }
          case 701: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.NewKingdomReplayField == null) {
                instance.NewKingdomReplayField = MessageProtocol.Response.NewKingdomReplay.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.NewKingdomReplay.DeserializeLengthDelimited(stream, instance.NewKingdomReplayField);
              }
              continue;
            }
            break;
          }
          case 1000: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              if (instance.LatencyField == null) {
                instance.LatencyField = MessageProtocol.Response.Latency.DeserializeLengthDelimited(stream);
              } else {
                MessageProtocol.Response.Latency.DeserializeLengthDelimited(stream, instance.LatencyField);
              }
              continue;
            }
            break;
          }
          case 1101: {
            if (key.WireType == pb::Wire.LengthDelimited) {
              // Notices from this call are added after any that were already in the list.
              instance.NoticeField.Add(MessageProtocol.Response.Notice.DeserializeLengthDelimited(stream));
              continue;
            }
            break;
          }
        }
        
      }
      
      // Reached only after the loop has stopped at exactly the limit. The stream is left
      // positioned for the caller to read whatever follows the given length.
      return instance;
    }
  
  }
  
}

#endregion
#pragma warning restore 1591, 0612, 3021
