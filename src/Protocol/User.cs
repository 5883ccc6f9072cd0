/*
 * Holds one user's record and moves it to and from the protocol buffers wire format through the
 * SilentOrbit ProtocolParser helpers, using the same scheme as Kingdom. Serialize writes fields in
 * field-number order, each behind a one-byte key, and nests Card and Unit entries as
 * length-prefixed blocks built in a pooled scratch stream. The three instance-filling Deserialize
 * variants share one key switch and differ in where they stop: end of stream, a varint length
 * prefix, or a length the caller gives. The overloads that take no instance create a User and
 * forward to them, and every read resets UserType and Team to their NONE members first.
 */
namespace Protocol {
  /// <summary>
  /// Key bytes follow the field numbers in the property comments. Tier is field 4, so its key is 4
  /// &lt;&lt; 3 = 32. Cards is field 6 and length-delimited, so its key is 6 &lt;&lt; 3 | 2 = 50.
  /// PlacementUnits, field 9, gives 74.
  /// </summary>
  [global::System.Serializable()]
  public class User {
    ///<summary>
    /// Unique ID in numeric form
    ///bigint user_no = 1;
    ///</summary>
    public ulong UserNo { get; set; }
    
    ///<summary>
    ///string nick = 2;
    ///</summary>
    public string Nick { get; set; }
    
    ///<summary>
    ///int32 level = 3;
    ///</summary>
    public int Level { get; set; }
    
    ///<summary>
    ///int32 tier = 4;
    ///</summary>
    public int Tier { get; set; }
    
    ///<summary>
    ///int32 ladder_point = 5;
    ///</summary>
    public int LadderPoint { get; set; }
    
    ///<summary>
    ///repeated Card cards = 6;
    ///</summary>
    public global::System.Collections.Generic.List<Protocol.Card> Cards { get; set; }
    
    ///<summary>
    ///int32 location = 7;
    ///</summary>
    public int Location { get; set; }
    
    ///<summary>
    ///int32 emoticon = 8;
    ///</summary>
    public int Emoticon { get; set; }
    
    ///<summary>
    ///repeated Unit placement_units = 9;
    ///</summary>
    public global::System.Collections.Generic.List<Protocol.Unit> PlacementUnits { get; set; }
    
    ///<summary>
    /// Individual ID of the kingdom to which it belongs in numerical form
    ///bigint kingdom_no = 10;
    ///</summary>
    public ulong KingdomNo { get; set; }
    
    /// <summary>
    /// Carried on the wire as field 11 with key 88, as a plain varint holding the enum's numeric
    /// value.
    /// </summary>
    public Protocol.UserType UserType { get; set; } = Protocol.UserType.NONE_UT;
    
    /// <summary>
    /// Carried as field 12 with key 96, encoded the same way; NONE_TD is also the value each
    /// Deserialize variant sets before reading.
    /// </summary>
    public Protocol.TeamDirection Team { get; set; } = Protocol.TeamDirection.NONE_TD;
  
  
    
    /// <summary>
    /// Consumes the stream to its end as one message.
    /// </summary>
    public static User Deserialize(System.IO.Stream stream) {
      User instance = new User();
      Deserialize(stream, instance);
      return instance;
    }
    
    /// <summary>
    /// Reads a varint size first, matching what SerializeLengthDelimited writes.
    /// </summary>
    public static User DeserializeLengthDelimited(System.IO.Stream stream) {
      User instance = new User();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }
    
    /// <summary>
    /// For callers that already know the message size; no prefix is read.
    /// </summary>
    public static User DeserializeLength(System.IO.Stream stream, int length) {
      User instance = new User();
      DeserializeLength(stream, length, instance);
      return instance;
    }
    
    /// <summary>
    /// The whole array is read as one message.
    /// </summary>
    public static User Deserialize(byte[] buffer) {
      User instance = new User();
      using (var ms = new System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    /// <summary>
    /// Reuses instance: scalar fields missing from the buffer keep their old values and the lists
    /// grow, though UserType and Team are reset.
    /// </summary>
    public static User Deserialize(byte[] buffer, User instance) {
      using (var ms = new System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    
    /// <summary>
    /// Creates the lists only when null, then sets both enums to NONE. A missing field 11 or 12
    /// therefore reads as NONE rather than whatever the reused instance held, while the other
    /// scalars get no such reset. Reading stops without error when ReadByte returns -1.
    /// </summary>
    public static User Deserialize(System.IO.Stream stream, User instance) {
      if(instance.Cards == null)
        instance.Cards = new global::System.Collections.Generic.List<Protocol.Card>();
      if(instance.PlacementUnits == null)
        instance.PlacementUnits = new global::System.Collections.Generic.List<Protocol.Unit>();
      
        instance.UserType = Protocol.UserType.NONE_UT;
        instance.Team = Protocol.TeamDirection.NONE_TD;
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        switch (keyByte)
        {
          case 8:
            instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.Nick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 24:
            // The cast to int keeps the low 32 bits of the varint, which recovers negative values
            // written through the sign-extending ulong cast.
            instance.Level = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 32:
            instance.Tier = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.LadderPoint = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 50:
            // Each key 50 appends one length-prefixed Card, keeping wire order.
            instance.Cards.Add(Protocol.Card.DeserializeLengthDelimited(stream));
            continue;
          case 56:
            instance.Location = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 64:
            instance.Emoticon = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 74:
            instance.PlacementUnits.Add(Protocol.Unit.DeserializeLengthDelimited(stream));
            continue;
          case 80:
            instance.KingdomNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 88:
            // The varint is cast straight to the enum with no range check, so a number with no
            // named member is stored as is.
            instance.UserType = (Protocol.UserType) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 96:
            instance.Team = (Protocol.TeamDirection) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          default:
            // Keys for other fields, including any that need more than one byte, are decoded in
            // full and their values skipped by wire type. Field number 0 means the input is
            // misaligned, and the read stops with an exception.
            SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            if(field == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      return instance;
    }
    /// <summary>
    /// Bounded read: the Position after the varint prefix, plus the prefix value, sets the limit,
    /// so the stream must report Position. For example, a prefix of 20 that ends at Position 4
    /// means keys are read while Position is below 24; hitting end of stream first throws
    /// EndOfStreamException.
    /// </summary>
    public static User DeserializeLengthDelimited(System.IO.Stream stream, User instance) {
      if(instance.Cards == null)
        instance.Cards = new global::System.Collections.Generic.List<Protocol.Card>();
      if(instance.PlacementUnits == null)
        instance.PlacementUnits = new global::System.Collections.Generic.List<Protocol.Unit>();
      
      
        instance.UserType = Protocol.UserType.NONE_UT;
        instance.Team = Protocol.TeamDirection.NONE_TD;
      long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.Nick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 24:
            instance.Level = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 32:
            instance.Tier = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.LadderPoint = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 50:
            instance.Cards.Add(Protocol.Card.DeserializeLengthDelimited(stream));
            continue;
          case 56:
            instance.Location = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 64:
            instance.Emoticon = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 74:
            instance.PlacementUnits.Add(Protocol.Unit.DeserializeLengthDelimited(stream));
            continue;
          case 80:
            instance.KingdomNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 88:
            instance.UserType = (Protocol.UserType) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 96:
            instance.Team = (Protocol.TeamDirection) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          default:
            SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            if(field == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      // A value that straddles the limit leaves Position past it and is reported as an error here.
      if (stream.Position != limit)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      return instance;
    }
    
    /// <summary>
    /// Same as DeserializeLengthDelimited, but the limit is the current Position plus length, with
    /// no prefix read.
    /// </summary>
    public static User DeserializeLength(System.IO.Stream stream, int length, User instance) {
      if(instance.Cards == null)
        instance.Cards = new global::System.Collections.Generic.List<Protocol.Card>();
      if(instance.PlacementUnits == null)
        instance.PlacementUnits = new global::System.Collections.Generic.List<Protocol.Unit>();
      
      
        instance.UserType = Protocol.UserType.NONE_UT;
        instance.Team = Protocol.TeamDirection.NONE_TD;
      long limit = stream.Position + length;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.UserNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.Nick = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 24:
            instance.Level = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 32:
            instance.Tier = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.LadderPoint = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 50:
            instance.Cards.Add(Protocol.Card.DeserializeLengthDelimited(stream));
            continue;
          case 56:
            instance.Location = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 64:
            instance.Emoticon = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 74:
            instance.PlacementUnits.Add(Protocol.Unit.DeserializeLengthDelimited(stream));
            continue;
          case 80:
            instance.KingdomNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 88:
            instance.UserType = (Protocol.UserType) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 96:
            instance.Team = (Protocol.TeamDirection) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          default:
            SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            if(field == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      if (stream.Position != limit)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      return instance;
    }
    
    /// <summary>
    /// Writes every field except a null Nick and null or empty lists. Zeros and the NONE enum
    /// values are still written, so the output always contains keys 8, 24, 32, 40, 56, 64, 80, 88
    /// and 96. The scratch stream is popped from the shared stack here and pushed back once all
    /// fields are written.
    /// </summary>
    public static void Serialize(System.IO.Stream stream, User instance) {
      System.IO.MemoryStream _ms = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
      
      stream.WriteByte(8);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.UserNo);
      
      if(instance.Nick != null)
      {
        stream.WriteByte(18);
        // Nick goes out as UTF-8 behind a byte-count prefix; when it is null, the field is absent
        // and the property stays null on the next read.
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Nick));
      }
      
      stream.WriteByte(24);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Level);
      
      stream.WriteByte(32);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Tier);
      
      stream.WriteByte(40);
      // A negative int is sign-extended by the ulong cast and takes ten bytes; reading casts back
      // to int and recovers the value.
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.LadderPoint);
      
      if(instance.Cards != null)
        foreach(var i in instance.Cards)
        {
          stream.WriteByte(50);
          // Clearing before each card makes the stream's Length measure only this element.
          _ms.SetLength(0);
          Protocol.Card.Serialize(_ms, i);
          uint Cardsize = (uint)_ms.Length;
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, Cardsize);
          // GetBuffer's array may be longer than the data, so the copy is limited to Cardsize
          // bytes.
          stream.Write(_ms.GetBuffer(), 0, (int)Cardsize);
        }
      
      stream.WriteByte(56);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Location);
      
      stream.WriteByte(64);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Emoticon);
      
      if(instance.PlacementUnits != null)
        foreach(var i in instance.PlacementUnits)
        {
          stream.WriteByte(74);
          // Same reset and bounded copy for units, with the key for field 9.
          _ms.SetLength(0);
          Protocol.Unit.Serialize(_ms, i);
          uint PlacementUnitssize = (uint)_ms.Length;
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, PlacementUnitssize);
          stream.Write(_ms.GetBuffer(), 0, (int)PlacementUnitssize);
        }
      
      stream.WriteByte(80);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.KingdomNo);
      
      stream.WriteByte(88);
      // Writes the enum's underlying number as a varint, so NONE_UT is written like any other
      // value.
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.UserType);
      
      stream.WriteByte(96);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Team);
      
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(_ms);
    }
    
    /// <summary>
    /// Returns an exactly sized copy of the encoded bytes.
    /// </summary>
    public static byte[] SerializeToBytes(User instance) {
      using (var ms = new System.IO.MemoryStream())
      {
        User.Serialize(ms, instance);
        return ms.ToArray();
      }
    }
    public static void SerializeLengthDelimited(System.IO.Stream stream, User instance) {
      // Encodes to an array first because the size prefix must come before the body;
      // DeserializeLengthDelimited reads this form back.
      byte[] buffer = User.SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  }
}
