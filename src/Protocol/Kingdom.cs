/*
 * Holds one kingdom's record and converts it to and from the protocol buffers wire format through
 * the SilentOrbit ProtocolParser helpers. Serialize writes each field as a one-byte key followed
 * by its value. The key is the field number shifted left three bits, ORed with the wire type, and
 * the value is either a varint or a length-prefixed block. Each nested Card and Unit is encoded
 * into a pooled scratch stream so its size can be written ahead of it. The three instance-filling
 * Deserialize variants share one key switch and differ only in where they stop: end of stream, a
 * varint length read from the stream, or a length passed in. The overloads that take no instance
 * create a new Kingdom and forward to those.
 */
namespace Protocol {
  /// <summary>
  /// The numbered comments on the properties give the field number behind each key byte. For
  /// example, KingdomLevel is field 3 with wire type 0, so its key is 3 &lt;&lt; 3 | 0 = 24. Cards
  /// is field 4 with wire type 2, so its key is 4 &lt;&lt; 3 | 2 = 34.
  /// </summary>
  [global::System.Serializable()]
  public class Kingdom {
    ///<summary>
    /// Individual ID in numerical form
    ///bigint kingdom_no = 1;
    ///</summary>
    public ulong KingdomNo { get; set; }
    
    ///<summary>
    ///string kingdom_name = 2;
    ///</summary>
    public string KingdomName { get; set; }
    
    ///<summary>
    ///int32 level = 3;
    ///</summary>
    public int KingdomLevel { get; set; }
    
    ///<summary>
    ///repeated Card cards = 4;
    ///</summary>
    public global::System.Collections.Generic.List<Protocol.Card> Cards { get; set; }
    
    ///<summary>
    /// Deployed Units List
    ///repeated Unit placement_units = 5;
    ///</summary>
    public global::System.Collections.Generic.List<Protocol.Unit> PlacementUnits { get; set; }
    
    ///<summary>
    /// Current score, not stacked
    ///int32 round_score = 6;
    ///</summary>
    public int RoundScore { get; set; }
    
    ///<summary>
    /// Cumulative season score
    ///int32 season_score = 7;
    ///</summary>
    public int SeasonScore { get; set; }
    
    ///<summary>
    /// mark info
    ///int32 kingdom_mark_symbol = 8;
    ///</summary>
    public int KingdomMarkSymbol { get; set; }
    
    ///<summary>
    ///int32 kingdom_mark_symbol_color = 9;
    ///</summary>
    public int KingdomMarkSymbolColor { get; set; }
    
    ///<summary>
    ///int32 kingdom_mark_pattern = 10;
    ///</summary>
    public int KingdomMarkPattern { get; set; }
    
    ///<summary>
    ///int32 kingdom_mark_pattern_color = 11;
    ///</summary>
    public int KingdomMarkPatternColor { get; set; }
    
    ///<summary>
    ///int32 kingdom_mark_border = 12;
    ///</summary>
    public int KingdomMarkBorder { get; set; }
    
    ///<summary>
    ///int32 kingdom_location = 13;
    ///</summary>
    public int KingdomLocation { get; set; }
    
  
    /// <summary>
    /// Reads the whole remaining stream as one Kingdom, so the stream must hold nothing after this
    /// message.
    /// </summary>
    public static Kingdom Deserialize(System.IO.Stream stream) {
      Kingdom instance = new Kingdom();
      Deserialize(stream, instance);
      return instance;
    }
    
    /// <summary>
    /// Expects a varint byte count before the message, which is what SerializeLengthDelimited
    /// writes.
    /// </summary>
    public static Kingdom DeserializeLengthDelimited(System.IO.Stream stream) {
      Kingdom instance = new Kingdom();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }
    
    /// <summary>
    /// For a message whose byte count the caller already knows, so no prefix is read from the
    /// stream.
    /// </summary>
    public static Kingdom DeserializeLength(System.IO.Stream stream, int length) {
      Kingdom instance = new Kingdom();
      DeserializeLength(stream, length, instance);
      return instance;
    }
    
    /// <summary>
    /// Treats the entire array as a single message; the MemoryStream is disposed as soon as reading
    /// ends.
    /// </summary>
    public static Kingdom Deserialize(byte[] buffer) {
      Kingdom instance = new Kingdom();
      using (var ms = new System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    /// <summary>
    /// Fills the given instance instead of a new one, so fields absent from the buffer keep their
    /// earlier values and both lists are appended to.
    /// </summary>
    public static Kingdom Deserialize(byte[] buffer, Kingdom instance) {
      using (var ms = new System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    
    /// <summary>
    /// Loops until ReadByte reports end of stream. Lists are created only when null, so reusing an
    /// instance adds to its existing Cards and PlacementUnits rather than replacing them, and
    /// scalar fields missing from the input are left untouched.
    /// </summary>
    public static Kingdom Deserialize(System.IO.Stream stream, Kingdom instance) {
      if(instance.Cards == null)
        instance.Cards = new global::System.Collections.Generic.List<Protocol.Card>();
      if(instance.PlacementUnits == null)
        instance.PlacementUnits = new global::System.Collections.Generic.List<Protocol.Unit>();
      
      while (true)
      {
        // Every known field number here is below 16, so each known key fits in one byte and can be
        // matched directly; a key that needs more bytes falls to the default branch.
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        switch (keyByte)
        {
          case 8:
            instance.KingdomNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.KingdomName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 24:
            // Int32 fields come back as a 64-bit varint and are cast down, which restores
            // negatives. For example, -1 is written as the ten-byte varint for 0xFFFFFFFFFFFFFFFF,
            // and the cast keeps the low 32 bits, giving -1 again.
            instance.KingdomLevel = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          // Each occurrence of key 34 adds one Card, read with its own length prefix, so repeated
          // entries keep their order from the wire.
          case 34:
            instance.Cards.Add(Protocol.Card.DeserializeLengthDelimited(stream));
            continue;
          case 42:
            instance.PlacementUnits.Add(Protocol.Unit.DeserializeLengthDelimited(stream));
            continue;
          case 48:
            instance.RoundScore = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 56:
            instance.SeasonScore = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 64:
            instance.KingdomMarkSymbol = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 72:
            instance.KingdomMarkSymbolColor = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 80:
            instance.KingdomMarkPattern = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 88:
            instance.KingdomMarkPatternColor = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 96:
            instance.KingdomMarkBorder = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 104:
            instance.KingdomLocation = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          default:
            // ReadKey finishes decoding a key from the byte already consumed, and SkipKey then
            // moves past its value according to the wire type, so fields this class does not know
            // are ignored rather than failing the read.
            SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            // Field number 0 is not valid in the wire format, so it means the input is corrupt or
            // the reader has lost its place.
            if(field == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      return instance;
    }
    /// <summary>
    /// Uses the same field handling as Deserialize but stops at a limit instead of end of stream,
    /// so the stream must support Position. Running out of bytes before the limit throws
    /// EndOfStreamException.
    /// </summary>
    public static Kingdom DeserializeLengthDelimited(System.IO.Stream stream, Kingdom instance) {
      if(instance.Cards == null)
        instance.Cards = new global::System.Collections.Generic.List<Protocol.Card>();
      if(instance.PlacementUnits == null)
        instance.PlacementUnits = new global::System.Collections.Generic.List<Protocol.Unit>();
      
      long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      // The limit is counted from just after the prefix. For example, if the prefix is 5 and
      // reading it leaves Position at 10, limit becomes 15, and keys are read while Position is
      // below 15.
      limit += stream.Position;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.KingdomNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.KingdomName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 24:
            instance.KingdomLevel = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 34:
            instance.Cards.Add(Protocol.Card.DeserializeLengthDelimited(stream));
            continue;
          case 42:
            instance.PlacementUnits.Add(Protocol.Unit.DeserializeLengthDelimited(stream));
            continue;
          case 48:
            instance.RoundScore = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 56:
            instance.SeasonScore = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 64:
            instance.KingdomMarkSymbol = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 72:
            instance.KingdomMarkSymbolColor = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 80:
            instance.KingdomMarkPattern = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 88:
            instance.KingdomMarkPatternColor = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 96:
            instance.KingdomMarkBorder = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 104:
            instance.KingdomLocation = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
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
      // A value that runs across the limit leaves Position beyond it, and that case is reported
      // here as an error.
      if (stream.Position != limit)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      return instance;
    }
    
    /// <summary>
    /// Works like DeserializeLengthDelimited, but the byte count comes from length, counted from
    /// the current Position, and no prefix is read.
    /// </summary>
    public static Kingdom DeserializeLength(System.IO.Stream stream, int length, Kingdom instance) {
      if(instance.Cards == null)
        instance.Cards = new global::System.Collections.Generic.List<Protocol.Card>();
      if(instance.PlacementUnits == null)
        instance.PlacementUnits = new global::System.Collections.Generic.List<Protocol.Unit>();
      
      long limit = stream.Position + length;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch (keyByte)
        {
          case 8:
            instance.KingdomNo = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.KingdomName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 24:
            instance.KingdomLevel = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 34:
            instance.Cards.Add(Protocol.Card.DeserializeLengthDelimited(stream));
            continue;
          case 42:
            instance.PlacementUnits.Add(Protocol.Unit.DeserializeLengthDelimited(stream));
            continue;
          case 48:
            instance.RoundScore = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 56:
            instance.SeasonScore = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 64:
            instance.KingdomMarkSymbol = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 72:
            instance.KingdomMarkSymbolColor = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 80:
            instance.KingdomMarkPattern = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 88:
            instance.KingdomMarkPatternColor = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 96:
            instance.KingdomMarkBorder = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 104:
            instance.KingdomLocation = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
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
    /// Writes fields in field-number order. Scalar fields are always written, even when zero, while
    /// KingdomName is left out when null, so a null name is still null after a round trip. The
    /// scratch stream used for nested elements is taken from the parser's shared stack here and
    /// pushed back at the end.
    /// </summary>
    public static void Serialize(System.IO.Stream stream, Kingdom instance) {
      System.IO.MemoryStream _ms = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
      
      stream.WriteByte(8);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.KingdomNo);
      
      if(instance.KingdomName != null)
      {
        stream.WriteByte(18);
        // The name is written as UTF-8 bytes behind a varint byte count, which is the form
        // ReadString reads back. The count is in bytes, not characters, so "é" takes 2.
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.KingdomName));
      }
      
      stream.WriteByte(24);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomLevel);
      
      if(instance.Cards != null)
        foreach(var i in instance.Cards)
        {
          stream.WriteByte(34);
          // Clearing the scratch stream before each element keeps one Card's bytes from mixing
          // with the previous one's and makes Length measure only this element.
          _ms.SetLength(0);
          Protocol.Card.Serialize(_ms, i);
          uint Cardsize = (uint)_ms.Length;
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, Cardsize);
          // GetBuffer returns the whole internal array, which can be longer than the data, so only
          // Cardsize bytes are copied.
          stream.Write(_ms.GetBuffer(), 0, (int)Cardsize);
        }
      
      if(instance.PlacementUnits != null)
        foreach(var i in instance.PlacementUnits)
        {
          stream.WriteByte(42);
          _ms.SetLength(0);
          Protocol.Unit.Serialize(_ms, i);
          uint PlacementUnitssize = (uint)_ms.Length;
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, PlacementUnitssize);
          // Same bounded copy as for cards, using this unit's own size.
          stream.Write(_ms.GetBuffer(), 0, (int)PlacementUnitssize);
        }
      
      stream.WriteByte(48);
      // Casting a negative int to ulong sign-extends it, so a negative score takes ten bytes on
      // the wire.
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.RoundScore);
      
      stream.WriteByte(56);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.SeasonScore);
      
      stream.WriteByte(64);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkSymbol);
      
      stream.WriteByte(72);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkSymbolColor);
      
      stream.WriteByte(80);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkPattern);
      
      stream.WriteByte(88);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkPatternColor);
      
      stream.WriteByte(96);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomMarkBorder);
      
      stream.WriteByte(104);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.KingdomLocation);
      
      // Hands the scratch stream back to the shared stack for later Serialize calls.
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(_ms);
    }
    
    public static byte[] SerializeToBytes(Kingdom instance) {
      using (var ms = new System.IO.MemoryStream())
      {
        Kingdom.Serialize(ms, instance);
        // ToArray copies only the bytes written, unlike GetBuffer.
        return ms.ToArray();
      }
    }
    public static void SerializeLengthDelimited(System.IO.Stream stream, Kingdom instance) {
      // The message is encoded into an array first because its size must be known before the
      // varint prefix can be written. The output is the form DeserializeLengthDelimited expects.
      byte[] buffer = Kingdom.SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  }
}
