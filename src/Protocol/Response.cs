/*
 * Encodes and decodes the Response message and the acknowledgement messages nested inside it,
 * using the Protocol Buffers wire format through the SilentOrbit ProtocolParser helpers. Every
 * type has the same shape. The public Deserialize overloads only decide where reading stops: at
 * the end of the stream, at a varint length prefix, or at a length the caller passes in. They then
 * hand off to a private ReadFields loop that dispatches on single key bytes. Serialize writes key
 * bytes and values in field-number order, and borrows a scratch MemoryStream from the shared
 * ProtocolParser.Stack pool to length-prefix nested messages. The nested types reuse the outer
 * class's private ReadKeyByte, SkipUnknown and WriteBuffer helpers.
 */
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Protocol
{
    /// <summary>
    /// Top-level envelope with three scalar fields (Seq, Error, Time) that Serialize writes every
    /// time. It also has eleven sub-message slots, fields 4 to 14, which are written only when
    /// non-null. Nothing in the class limits how many slots are set, so a decoded Response may
    /// carry several sub-messages or none.
    /// </summary>
    [global::System.Serializable]
    public class Response
    {
        /// <summary>
        /// A new instance has every sub-message slot null and Error at its enum's zero value until
        /// a Deserialize overload or the caller assigns them.
        /// </summary>
        public Response() {}

        /// <summary>
        /// Reads with no limit, so the message is taken to run to the end of the stream. Bytes of
        /// any following message would be parsed as more fields of this one. Use the
        /// length-delimited form when several messages share one stream.
        /// </summary>
        public static Response Deserialize(Stream stream)
        {
            Response instance = new Response();
            Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// Expects a varint byte count before the body, as SerializeLengthDelimited writes it.
        /// Reading stops exactly at that count, so messages framed this way can be read back to
        /// back from one stream.
        /// </summary>
        public static Response DeserializeLengthDelimited(Stream stream)
        {
            Response instance = new Response();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        /// <summary>
        /// For framing where the body length is already known, for example from an outer header. No
        /// length is read from the stream itself.
        /// </summary>
        public static Response DeserializeLength(Stream stream, int length)
        {
            Response instance = new Response();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        /// <summary>
        /// Wraps the array in a MemoryStream and reads to its end. The array must hold exactly one
        /// message body with no length prefix in front.
        /// </summary>
        public static Response Deserialize(byte[] buffer)
        {
            Response instance = new Response();
            using (MemoryStream ms = new MemoryStream(buffer))
            {
                Deserialize(ms, instance);
            }
            return instance;
        }

        /// <summary>
        /// Fills a caller-supplied instance instead of a new one. Fields missing from the bytes
        /// keep whatever the instance already held, except Error, which the stream overload resets.
        /// </summary>
        public static Response Deserialize(byte[] buffer, Response instance)
        {
            using (MemoryStream ms = new MemoryStream(buffer))
            {
                Deserialize(ms, instance);
            }
            return instance;
        }

        public static Response Deserialize(Stream stream, Response instance)
        {
            // Error is the only field reset before reading. A reused instance gets NONE_E when the
            // incoming bytes omit field 2. Seq, Time and every sub-message slot keep their
            // previous values when absent.
            instance.Error = ErrorCode.NONE_E;
            return ReadFields(stream, instance, null);
        }

        public static Response DeserializeLengthDelimited(Stream stream, Response instance)
        {
            instance.Error = ErrorCode.NONE_E;
            // The prefix counts only the body bytes after itself, so the limit is taken from
            // Position after the varint has been consumed. Example: at Position 40, a one-byte
            // prefix of 12 moves Position to 41, which gives a limit of 53. The stream must
            // support Position.
            long limit = ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            return ReadFields(stream, instance, limit);
        }

        public static Response DeserializeLength(Stream stream, int length, Response instance)
        {
            instance.Error = ErrorCode.NONE_E;
            // Here the caller's length is counted from the current Position, because no prefix is
            // consumed. A length of 0 makes ReadKeyByte report the end at once, so only the Error
            // reset takes effect.
            long limit = stream.Position + length;
            return ReadFields(stream, instance, limit);
        }

        /// <summary>
        /// Reads one field per pass until ReadKeyByte returns -1. Each case label is a whole key
        /// byte, (field number &lt;&lt; 3) | wire type. Keys 8, 16 and 24 are fields 1 to 3 as
        /// varints. Keys 34 to 114, in steps of 8, are fields 4 to 14 as length-delimited blocks,
        /// for example 4 &lt;&lt; 3 | 2 = 34. A scalar field that appears twice keeps the last
        /// value read.
        /// </summary>
        private static Response ReadFields(Stream stream, Response instance, long? limit)
        {
            while (true)
            {
                int keyByte = ReadKeyByte(stream, limit);
                if (keyByte == -1)
                    break;

                switch (keyByte)
                {
                    case 8:
                        instance.Seq = ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        // Enums travel as varints and are narrowed to int before the enum cast. A
                        // negative value written as a sign-extended 64-bit varint therefore comes
                        // back intact: -1 arrives as 0xFFFFFFFFFFFFFFFF, and (int) of that is -1.
                        instance.Error = (ErrorCode)(int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        // The unsigned varint value is reinterpreted as long, which undoes the
                        // (ulong) cast in Serialize, so negative times round-trip.
                        instance.Time = (long)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 34:
                        // If a Ping object is already present, from a reused instance or from an
                        // earlier field 4 in the same bytes, the new bytes are merged into it
                        // instead of replacing it. The nested reader consumes its own length
                        // prefix and stops at the length it declares.
                        if (instance.Ping == null)
                            instance.Ping = PingAck.DeserializeLengthDelimited(stream);
                        else
                            PingAck.DeserializeLengthDelimited(stream, instance.Ping);
                        continue;
                    // The remaining sub-message cases follow the same create-or-merge rule as
                    // field 4, each on its own key: 42 is field 5, 50 is field 6, and so on up to
                    // 114 for field 14.
                    case 42:
                        if (instance.Matching == null)
                            instance.Matching = MatchingAck.DeserializeLengthDelimited(stream);
                        else
                            MatchingAck.DeserializeLengthDelimited(stream, instance.Matching);
                        continue;
                    case 50:
                        if (instance.Leave == null)
                            instance.Leave = LeaveAck.DeserializeLengthDelimited(stream);
                        else
                            LeaveAck.DeserializeLengthDelimited(stream, instance.Leave);
                        continue;
                    case 58:
                        if (instance.GameStart == null)
                            instance.GameStart = GameStartAck.DeserializeLengthDelimited(stream);
                        else
                            GameStartAck.DeserializeLengthDelimited(stream, instance.GameStart);
                        continue;
                    case 66:
                        if (instance.GameResult == null)
                            instance.GameResult = GameResultAck.DeserializeLengthDelimited(stream);
                        else
                            GameResultAck.DeserializeLengthDelimited(stream, instance.GameResult);
                        continue;
                    case 74:
                        if (instance.UnitSummon == null)
                            instance.UnitSummon = UnitSummonAck.DeserializeLengthDelimited(stream);
                        else
                            UnitSummonAck.DeserializeLengthDelimited(stream, instance.UnitSummon);
                        continue;
                    case 82:
                        if (instance.TileChange == null)
                            instance.TileChange = TileChangeAck.DeserializeLengthDelimited(stream);
                        else
                            TileChangeAck.DeserializeLengthDelimited(stream, instance.TileChange);
                        continue;
                    case 90:
                        if (instance.DestroyUnit == null)
                            instance.DestroyUnit = DestroyUnitAck.DeserializeLengthDelimited(stream);
                        else
                            DestroyUnitAck.DeserializeLengthDelimited(stream, instance.DestroyUnit);
                        continue;
                    case 98:
                        if (instance.Freeze == null)
                            instance.Freeze = FreezeAck.DeserializeLengthDelimited(stream);
                        else
                            FreezeAck.DeserializeLengthDelimited(stream, instance.Freeze);
                        continue;
                    case 106:
                        if (instance.PlunderCard == null)
                            instance.PlunderCard = PlunderCardAck.DeserializeLengthDelimited(stream);
                        else
                            PlunderCardAck.DeserializeLengthDelimited(stream, instance.PlunderCard);
                        continue;
                    case 114:
                        if (instance.Emoticon == null)
                            instance.Emoticon = EmoticonAck.DeserializeLengthDelimited(stream);
                        else
                            EmoticonAck.DeserializeLengthDelimited(stream, instance.Emoticon);
                        continue;
                }

                // Reached only when no case matched, because every case ends in continue. Unknown
                // keys are skipped rather than rejected, so bytes carrying extra fields still
                // decode. Field numbers above 15 need more than one key byte, so their first byte
                // never equals a case label and they also land here.
                SkipUnknown(stream, keyByte);
            }
            return instance;
        }

        /// <summary>
        /// Writes fields in ascending field order. Seq, Error and Time are written even when they
        /// are zero, so every encoded Response holds at least six bytes: three key bytes and three
        /// one-byte varints. A sub-message's byte length must come before its body, so each one is
        /// first serialized into the pooled buffer and then copied out with a length prefix.
        /// </summary>
        public static void Serialize(Stream stream, Response instance)
        {
            // The buffer is taken from the shared pool and given back at the end. Nested Serialize
            // calls pop a buffer of their own, so this one is not overwritten while in use. It is
            // reused for each sub-message in turn.
            MemoryStream buffer = ProtocolParser.Stack.Pop();
            stream.WriteByte(8);
            // Varint encoding uses seven bits per byte. Seq 5 is written as the single byte 0x05,
            // and Seq 300 as the two bytes 0xAC 0x02.
            ProtocolParser.WriteUInt64(stream, instance.Seq);
            stream.WriteByte(16);
            // Casting through int and then ulong sign-extends a negative enum value into a
            // ten-byte varint, which the (int) narrowing in ReadFields reverses.
            ProtocolParser.WriteUInt64(stream, (ulong)(int)instance.Error);
            stream.WriteByte(24);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.Time);
            if (instance.Ping != null)
            {
                stream.WriteByte(34);
                // Truncating to zero drops the previous sub-message's bytes and moves the write
                // position back to the start. Without this, WriteBuffer would copy leftover bytes
                // from an earlier, longer message.
                buffer.SetLength(0);
                PingAck.Serialize(buffer, instance.Ping);
                // The key byte was written to the outer stream just before this, so the outer
                // stream ends up holding key, varint length and body, in that order.
                WriteBuffer(stream, buffer);
            }
            // A null slot is left out entirely. On reading, an absent slot stays null in a new
            // instance or keeps the object of a reused one.
            if (instance.Matching != null)
            {
                stream.WriteByte(42);
                buffer.SetLength(0);
                MatchingAck.Serialize(buffer, instance.Matching);
                WriteBuffer(stream, buffer);
            }
            if (instance.Leave != null)
            {
                stream.WriteByte(50);
                buffer.SetLength(0);
                LeaveAck.Serialize(buffer, instance.Leave);
                WriteBuffer(stream, buffer);
            }
            if (instance.GameStart != null)
            {
                stream.WriteByte(58);
                buffer.SetLength(0);
                GameStartAck.Serialize(buffer, instance.GameStart);
                WriteBuffer(stream, buffer);
            }
            if (instance.GameResult != null)
            {
                stream.WriteByte(66);
                buffer.SetLength(0);
                GameResultAck.Serialize(buffer, instance.GameResult);
                WriteBuffer(stream, buffer);
            }
            if (instance.UnitSummon != null)
            {
                stream.WriteByte(74);
                buffer.SetLength(0);
                UnitSummonAck.Serialize(buffer, instance.UnitSummon);
                WriteBuffer(stream, buffer);
            }
            if (instance.TileChange != null)
            {
                stream.WriteByte(82);
                buffer.SetLength(0);
                TileChangeAck.Serialize(buffer, instance.TileChange);
                WriteBuffer(stream, buffer);
            }
            if (instance.DestroyUnit != null)
            {
                stream.WriteByte(90);
                buffer.SetLength(0);
                DestroyUnitAck.Serialize(buffer, instance.DestroyUnit);
                WriteBuffer(stream, buffer);
            }
            if (instance.Freeze != null)
            {
                stream.WriteByte(98);
                buffer.SetLength(0);
                FreezeAck.Serialize(buffer, instance.Freeze);
                WriteBuffer(stream, buffer);
            }
            if (instance.PlunderCard != null)
            {
                stream.WriteByte(106);
                buffer.SetLength(0);
                PlunderCardAck.Serialize(buffer, instance.PlunderCard);
                WriteBuffer(stream, buffer);
            }
            if (instance.Emoticon != null)
            {
                stream.WriteByte(114);
                buffer.SetLength(0);
                EmoticonAck.Serialize(buffer, instance.Emoticon);
                WriteBuffer(stream, buffer);
            }
            // Gives the buffer back so the next Serialize call can reuse it.
            ProtocolParser.Stack.Push(buffer);
        }

        /// <summary>
        /// Serializes into a fresh MemoryStream and copies out exactly the written bytes with
        /// ToArray. The result has no length prefix and is the form Deserialize(byte[]) expects.
        /// </summary>
        public static byte[] SerializeToBytes(Response instance)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// The body is built in full first, because the varint prefix must give its size before it.
        /// Example: a 6-byte body is written as 0x06 followed by the six bytes, seven bytes in all,
        /// which DeserializeLengthDelimited reads back.
        /// </summary>
        public static void SerializeLengthDelimited(Stream stream, Response instance)
        {
            byte[] data = SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }

        // Returns the next key byte, or -1 when the message is complete.
        private static int ReadKeyByte(Stream stream, long? limit)
        {
            // With no limit, the stream's own end marks the end of the message, so ReadByte's -1
            // passes straight through as the stop signal.
            if (!limit.HasValue)
                return stream.ReadByte();

            // Landing exactly on the limit is the normal end of a bounded message. Landing past it
            // means the last field's value ran beyond the declared length, which is treated as a
            // framing error.
            if (stream.Position >= limit.Value)
            {
                if (stream.Position == limit.Value)
                    return -1;
                throw new ProtocolBufferException("Read past max limit");
            }

            int keyByte = stream.ReadByte();
            // Inside a limit, running out of bytes means the data stopped short of its declared
            // length. End of stream is an error here, not a stop signal.
            if (keyByte == -1)
                throw new EndOfStreamException();
            return keyByte;
        }

        private static void SkipUnknown(Stream stream, int keyByte)
        {
            // The first key byte has already been consumed, so it is passed in along with the
            // stream. The parsed key carries the wire type that SkipKey uses to pass over the
            // value.
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            // Field number 0 is not valid in the wire format. A zero field usually means the
            // reader is out of step with the data, so parsing stops instead of skipping.
            if (key.Field == 0)
                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            ProtocolParser.SkipKey(stream, key);
        }

        /// <summary>
        /// Writes one length-delimited payload: a varint byte count, then the bytes. It reads the
        /// pooled buffer's backing array through GetBuffer, which avoids the copy that ToArray
        /// makes. That array can be larger than the data, so only Length bytes are written.
        /// </summary>
        private static void WriteBuffer(Stream stream, MemoryStream buffer)
        {
            uint length = (uint)buffer.Length;
            ProtocolParser.WriteUInt32(stream, length);
            stream.Write(buffer.GetBuffer(), 0, (int)length);
        }

        /// <summary>
        /// Field 1, key 8, sent as an unsigned varint.
        /// </summary>
        private ulong _Seq;
        public ulong Seq
        {
            get { return _Seq; }
            set { _Seq = value; }
        }

        /// <summary>
        /// Field 2, key 16. The instance-taking Deserialize overloads reset it to NONE_E before
        /// reading.
        /// </summary>
        private ErrorCode _Error;
        public ErrorCode Error
        {
            get { return _Error; }
            set { _Error = value; }
        }

        /// <summary>
        /// Field 3, key 24. It is held signed and sent as its unsigned bit pattern.
        /// </summary>
        private long _Time;
        public long Time
        {
            get { return _Time; }
            set { _Time = value; }
        }

        /// <summary>
        /// Field 4, key 34. Null means absent: Serialize skips it, and ReadFields creates the
        /// object only when the field arrives.
        /// </summary>
        private PingAck _Ping = null;
        public PingAck Ping
        {
            get { return _Ping; }
            set { _Ping = value; }
        }

        /// <summary>
        /// Fields 5 to 14 follow in declaration order on keys 42 to 114, with the same
        /// null-means-absent rule as Ping.
        /// </summary>
        private MatchingAck _Matching = null;
        public MatchingAck Matching
        {
            get { return _Matching; }
            set { _Matching = value; }
        }

        private LeaveAck _Leave = null;
        public LeaveAck Leave
        {
            get { return _Leave; }
            set { _Leave = value; }
        }
        
        private GameStartAck _GameStart = null;
        public GameStartAck GameStart
        {
            get { return _GameStart; }
            set { _GameStart = value; }
        }

        private GameResultAck _GameResult = null;
        public GameResultAck GameResult
        {
            get { return _GameResult; }
            set { _GameResult = value; }
        }

        private UnitSummonAck _UnitSummon = null;
        public UnitSummonAck UnitSummon
        {
            get { return _UnitSummon; }
            set { _UnitSummon = value; }
        }

        private TileChangeAck _TileChange = null;
        public TileChangeAck TileChange
        {
            get { return _TileChange; }
            set { _TileChange = value; }
        }

        private DestroyUnitAck _DestroyUnit = null;
        public DestroyUnitAck DestroyUnit
        {
            get { return _DestroyUnit; }
            set { _DestroyUnit = value; }
        }

        private FreezeAck _Freeze = null;
        public FreezeAck Freeze
        {
            get { return _Freeze; }
            set { _Freeze = value; }
        }
        
        private PlunderCardAck _PlunderCard = null;
        public PlunderCardAck PlunderCard
        {
            get { return _PlunderCard; }
            set { _PlunderCard = value; }
        }
        
        private EmoticonAck _Emoticon = null;
        public EmoticonAck Emoticon
        {
            get { return _Emoticon; }
            set { _Emoticon = value; }
        }

        // 연결 확인 패킷.
        [global::System.Serializable]
        public class PingAck
        {
            /// <summary>
            /// Single-field message holding HandShake as field 1, a varint bool on key 8. It has no
            /// SetDefaults, so reading into a reused instance leaves HandShake unchanged when field
            /// 1 is missing.
            /// </summary>
            public PingAck() {}

            public static PingAck Deserialize(Stream stream)
            {
                PingAck instance = new PingAck();
                Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// This is the path Response.ReadFields takes for key 34. It reads the varint prefix
            /// and bounds the read to it.
            /// </summary>
            public static PingAck DeserializeLengthDelimited(Stream stream)
            {
                PingAck instance = new PingAck();
                DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            public static PingAck DeserializeLength(Stream stream, int length)
            {
                PingAck instance = new PingAck();
                DeserializeLength(stream, length, instance);
                return instance;
            }

            public static PingAck Deserialize(byte[] buffer)
            {
                PingAck instance = new PingAck();
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static PingAck Deserialize(byte[] buffer, PingAck instance)
            {
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static PingAck Deserialize(Stream stream, PingAck instance)
            {
                return ReadFields(stream, instance, null);
            }

            public static PingAck DeserializeLengthDelimited(Stream stream, PingAck instance)
            {
                long limit = ProtocolParser.ReadUInt32(stream);
                limit += stream.Position;
                return ReadFields(stream, instance, limit);
            }

            public static PingAck DeserializeLength(Stream stream, int length, PingAck instance)
            {
                long limit = stream.Position + length;
                return ReadFields(stream, instance, limit);
            }

            private static PingAck ReadFields(Stream stream, PingAck instance, long? limit)
            {
                while (true)
                {
                    int keyByte = ReadKeyByte(stream, limit);
                    if (keyByte == -1)
                        break;

                    // The only key recognised. Any other is skipped, including field 1 sent with a
                    // different wire type, because that produces a different key byte.
                    if (keyByte == 8)
                    {
                        instance.HandShake = ProtocolParser.ReadBool(stream);
                        continue;
                    }

                    SkipUnknown(stream, keyByte);
                }
                return instance;
            }

            public static void Serialize(Stream stream, PingAck instance)
            {
                MemoryStream buffer = ProtocolParser.Stack.Pop();
                stream.WriteByte(8);
                // HandShake is written even when false, so the body is always the key byte 8
                // followed by the bool's one-byte varint.
                ProtocolParser.WriteBool(stream, instance.HandShake);
                ProtocolParser.Stack.Push(buffer);
            }

            public static byte[] SerializeToBytes(PingAck instance)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            public static void SerializeLengthDelimited(Stream stream, PingAck instance)
            {
                byte[] data = SerializeToBytes(instance);
                ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }

            private bool _HandShake;
            public bool HandShake
            {
                get { return _HandShake; }
                set { _HandShake = value; }
            }
        }

        // 매칭 후 매치를 시작하도록 각 플레이어에게 보내는 패킷.
        [global::System.Serializable]
        public class MatchingAck
        {
            /// <summary>
            /// Holds a room number, repeated User and Kingdom sub-messages, a last packet sequence,
            /// a stage number and a game status. Users and Kingdoms are repeated fields, so each
            /// element is its own length-delimited entry under key 18 or 26, not a packed list.
            /// </summary>
            public MatchingAck() {}

            public static MatchingAck Deserialize(Stream stream)
            {
                MatchingAck instance = new MatchingAck();
                Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// This is the path Response.ReadFields takes for key 42.
            /// </summary>
            public static MatchingAck DeserializeLengthDelimited(Stream stream)
            {
                MatchingAck instance = new MatchingAck();
                DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            public static MatchingAck DeserializeLength(Stream stream, int length)
            {
                MatchingAck instance = new MatchingAck();
                DeserializeLength(stream, length, instance);
                return instance;
            }

            public static MatchingAck Deserialize(byte[] buffer)
            {
                MatchingAck instance = new MatchingAck();
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static MatchingAck Deserialize(byte[] buffer, MatchingAck instance)
            {
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static MatchingAck Deserialize(Stream stream, MatchingAck instance)
            {
                // SetDefaults runs before reading so that the lists exist for ReadFields to append
                // to, and so that Status falls back to NONE_GS when field 6 is absent.
                SetDefaults(instance);
                return ReadFields(stream, instance, null);
            }

            public static MatchingAck DeserializeLengthDelimited(Stream stream, MatchingAck instance)
            {
                SetDefaults(instance);
                long limit = ProtocolParser.ReadUInt32(stream);
                limit += stream.Position;
                return ReadFields(stream, instance, limit);
            }

            public static MatchingAck DeserializeLength(Stream stream, int length, MatchingAck instance)
            {
                SetDefaults(instance);
                long limit = stream.Position + length;
                return ReadFields(stream, instance, limit);
            }

            /// <summary>
            /// Existing lists are kept, not cleared, so reading into a reused instance appends the
            /// new Users and Kingdoms after the old ones. Only Status is reset; RoomNo,
            /// LastPacketSeq and StageNo keep their old values when absent.
            /// </summary>
            private static void SetDefaults(MatchingAck instance)
            {
                if (instance.Users == null)
                    instance.Users = new List<User>();
                if (instance.Kingdoms == null)
                    instance.Kingdoms = new List<Kingdom>();
                instance.Status = GameStatus.NONE_GS;
            }

            private static MatchingAck ReadFields(Stream stream, MatchingAck instance, long? limit)
            {
                while (true)
                {
                    int keyByte = ReadKeyByte(stream, limit);
                    if (keyByte == -1)
                        break;

                    switch (keyByte)
                    {
                        case 8:
                            instance.RoomNo = ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 18:
                            // Adds one User for each occurrence of field 2, in the order they
                            // appear in the stream. This relies on SetDefaults having created the
                            // list.
                            instance.Users.Add(User.DeserializeLengthDelimited(stream));
                            continue;
                        case 26:
                            instance.Kingdoms.Add(Kingdom.DeserializeLengthDelimited(stream));
                            continue;
                        case 32:
                            instance.LastPacketSeq = ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 40:
                            // Narrowed from the 64-bit varint to int. Serialize's (ulong) cast
                            // sign-extends, so negative stage numbers round-trip.
                            instance.StageNo = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 48:
                            instance.Status = (GameStatus)(int)ProtocolParser.ReadUInt64(stream);
                            continue;
                    }

                    SkipUnknown(stream, keyByte);
                }
                return instance;
            }

            public static void Serialize(Stream stream, MatchingAck instance)
            {
                // One pooled buffer serves every User and Kingdom. Each element is encoded,
                // length-prefixed and copied out before the next one overwrites the buffer.
                MemoryStream buffer = ProtocolParser.Stack.Pop();
                stream.WriteByte(8);
                ProtocolParser.WriteUInt64(stream, instance.RoomNo);
                // A null list and an empty list both produce no bytes, so a reader cannot tell
                // them apart; after reading, the list is empty either way.
                if (instance.Users != null)
                {
                    foreach (User user in instance.Users)
                    {
                        stream.WriteByte(18);
                        buffer.SetLength(0);
                        User.Serialize(buffer, user);
                        WriteBuffer(stream, buffer);
                    }
                }
                if (instance.Kingdoms != null)
                {
                    foreach (Kingdom kingdom in instance.Kingdoms)
                    {
                        stream.WriteByte(26);
                        buffer.SetLength(0);
                        Kingdom.Serialize(buffer, kingdom);
                        WriteBuffer(stream, buffer);
                    }
                }
                // The scalars after the lists keep the ascending field order. ReadFields accepts
                // fields in any order, but the output keeps its key bytes sorted.
                stream.WriteByte(32);
                ProtocolParser.WriteUInt64(stream, instance.LastPacketSeq);
                stream.WriteByte(40);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.StageNo);
                stream.WriteByte(48);
                ProtocolParser.WriteUInt64(stream, (ulong)(int)instance.Status);
                ProtocolParser.Stack.Push(buffer);
            }

            public static byte[] SerializeToBytes(MatchingAck instance)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            public static void SerializeLengthDelimited(Stream stream, MatchingAck instance)
            {
                byte[] data = SerializeToBytes(instance);
                ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }
            
            private ulong _RoomNo;
            public ulong RoomNo
            {
                get { return _RoomNo; }
                set { _RoomNo = value; }
            }

            /// <summary>
            /// Field 2. It is non-null after any Deserialize overload that takes an instance,
            /// because SetDefaults runs first.
            /// </summary>
            private global::System.Collections.Generic.List<User> _Users;
            public global::System.Collections.Generic.List<User> Users
            {
                get { return _Users; }
                set { _Users = value; }
            }
            
            private global::System.Collections.Generic.List<Kingdom> _Kingdoms;
            public global::System.Collections.Generic.List<Kingdom> Kingdoms
            {
                get { return _Kingdoms; }
                set { _Kingdoms = value; }
            }
    
            private ulong _LastPacketSeq;
            public ulong LastPacketSeq
            {
                get { return _LastPacketSeq; }
                set { _LastPacketSeq = value; }
            }
            
            private int _StageNo;
            public int StageNo
            {
                get { return _StageNo; }
                set { _StageNo = value; }
            }

            private GameStatus _Status;
            public GameStatus Status
            {
                get { return _Status; }
                set { _Status = value; }
            }
        }

        /// <summary>
        /// Single-field message holding UserNo as field 1 on key 8. Like PingAck it has no
        /// SetDefaults, so a reused instance keeps its old UserNo when field 1 is missing.
        /// </summary>
        [global::System.Serializable]
        public class LeaveAck
        {
            public LeaveAck() {}

            public static LeaveAck Deserialize(Stream stream)
            {
                LeaveAck instance = new LeaveAck();
                Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// This is the path Response.ReadFields takes for key 50.
            /// </summary>
            public static LeaveAck DeserializeLengthDelimited(Stream stream)
            {
                LeaveAck instance = new LeaveAck();
                DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            public static LeaveAck DeserializeLength(Stream stream, int length)
            {
                LeaveAck instance = new LeaveAck();
                DeserializeLength(stream, length, instance);
                return instance;
            }

            public static LeaveAck Deserialize(byte[] buffer)
            {
                LeaveAck instance = new LeaveAck();
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static LeaveAck Deserialize(byte[] buffer, LeaveAck instance)
            {
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static LeaveAck Deserialize(Stream stream, LeaveAck instance)
            {
                return ReadFields(stream, instance, null);
            }

            public static LeaveAck DeserializeLengthDelimited(Stream stream, LeaveAck instance)
            {
                long limit = ProtocolParser.ReadUInt32(stream);
                limit += stream.Position;
                return ReadFields(stream, instance, limit);
            }

            public static LeaveAck DeserializeLength(Stream stream, int length, LeaveAck instance)
            {
                long limit = stream.Position + length;
                return ReadFields(stream, instance, limit);
            }

            private static LeaveAck ReadFields(Stream stream, LeaveAck instance, long? limit)
            {
                while (true)
                {
                    int keyByte = ReadKeyByte(stream, limit);
                    if (keyByte == -1)
                        break;

                    if (keyByte == 8)
                    {
                        instance.UserNo = ProtocolParser.ReadUInt64(stream);
                        continue;
                    }

                    SkipUnknown(stream, keyByte);
                }
                return instance;
            }

            public static void Serialize(Stream stream, LeaveAck instance)
            {
                MemoryStream buffer = ProtocolParser.Stack.Pop();
                stream.WriteByte(8);
                // UserNo is written unconditionally, so even 0 costs two bytes: key 8, then 0x00.
                ProtocolParser.WriteUInt64(stream, instance.UserNo);
                ProtocolParser.Stack.Push(buffer);
            }

            public static byte[] SerializeToBytes(LeaveAck instance)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            public static void SerializeLengthDelimited(Stream stream, LeaveAck instance)
            {
                byte[] data = SerializeToBytes(instance);
                ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }
            
            private ulong _UserNo;
            public ulong UserNo
            {
                get { return _UserNo; }
                set { _UserNo = value; }
            }
        }

        // 게임 시작 패킷.
        [global::System.Serializable]
        public class GameStartAck
        {
            /// <summary>
            /// Holds a start time, a user, mana, a team, a status, and six repeated lists of Unit
            /// and Line entries split into allied and enemy sides. Mana is the only field that is
            /// neither a varint nor length-delimited: it uses the fixed 32-bit wire type 5.
            /// </summary>
            public GameStartAck() {}

            public static GameStartAck Deserialize(Stream stream)
            {
                GameStartAck instance = new GameStartAck();
                Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// This is the path Response.ReadFields takes for key 58.
            /// </summary>
            public static GameStartAck DeserializeLengthDelimited(Stream stream)
            {
                GameStartAck instance = new GameStartAck();
                DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            public static GameStartAck DeserializeLength(Stream stream, int length)
            {
                GameStartAck instance = new GameStartAck();
                DeserializeLength(stream, length, instance);
                return instance;
            }

            public static GameStartAck Deserialize(byte[] buffer)
            {
                GameStartAck instance = new GameStartAck();
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static GameStartAck Deserialize(byte[] buffer, GameStartAck instance)
            {
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static GameStartAck Deserialize(Stream stream, GameStartAck instance)
            {
                // As in MatchingAck, defaults come first so that all six lists exist before
                // ReadFields appends to them.
                SetDefaults(instance);
                return ReadFields(stream, instance, null);
            }

            public static GameStartAck DeserializeLengthDelimited(Stream stream, GameStartAck instance)
            {
                SetDefaults(instance);
                long limit = ProtocolParser.ReadUInt32(stream);
                limit += stream.Position;
                return ReadFields(stream, instance, limit);
            }

            public static GameStartAck DeserializeLength(Stream stream, int length, GameStartAck instance)
            {
                SetDefaults(instance);
                long limit = stream.Position + length;
                return ReadFields(stream, instance, limit);
            }

            /// <summary>
            /// Team and Status are reset to their NONE values. The six lists are created only when
            /// null and are never cleared, so a reused instance accumulates units and lines across
            /// reads. StartTime, UserNo and Mana are not reset.
            /// </summary>
            private static void SetDefaults(GameStartAck instance)
            {
                instance.Team = TeamDirection.NONE_TD;
                instance.Status = GameStatus.NONE_GS;
                if (instance.AlliesUnits == null)
                    instance.AlliesUnits = new List<Unit>();
                if (instance.EnemiesUnits == null)
                    instance.EnemiesUnits = new List<Unit>();
                if (instance.AlliesLines == null)
                    instance.AlliesLines = new List<Line>();
                if (instance.EnemiesLines == null)
                    instance.EnemiesLines = new List<Line>();
                if (instance.AlliesFixedLines == null)
                    instance.AlliesFixedLines = new List<Line>();
                if (instance.EnemiesFixedLines == null)
                    instance.EnemiesFixedLines = new List<Line>();
            }

            private static GameStartAck ReadFields(Stream stream, GameStartAck instance, long? limit)
            {
                // The BinaryReader is needed only for the fixed32 Mana field. It is not disposed,
                // because disposing it would also close the caller's stream.
                BinaryReader reader = new BinaryReader(stream);
                while (true)
                {
                    int keyByte = ReadKeyByte(stream, limit);
                    if (keyByte == -1)
                        break;

                    switch (keyByte)
                    {
                        case 8:
                            instance.StartTime = (long)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 16:
                            instance.UserNo = ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 29:
                            // Key 29 is field 3 with wire type 5 (3 << 3 | 5). ReadSingle takes
                            // four little-endian bytes as an IEEE float, matching
                            // BinaryWriter.Write(float) in Serialize.
                            instance.Mana = reader.ReadSingle();
                            continue;
                        case 32:
                            instance.Team = (TeamDirection)(int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 40:
                            instance.Status = (GameStatus)(int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 50:
                            // Fields 6 to 11 each append one element. Allied and enemy units share
                            // the Unit type and differ only by key (50 against 58), and the same
                            // holds for the four Line lists on keys 66, 74, 82 and 90.
                            instance.AlliesUnits.Add(Unit.DeserializeLengthDelimited(stream));
                            continue;
                        case 58:
                            instance.EnemiesUnits.Add(Unit.DeserializeLengthDelimited(stream));
                            continue;
                        case 66:
                            instance.AlliesLines.Add(Line.DeserializeLengthDelimited(stream));
                            continue;
                        case 74:
                            instance.EnemiesLines.Add(Line.DeserializeLengthDelimited(stream));
                            continue;
                        case 82:
                            instance.AlliesFixedLines.Add(Line.DeserializeLengthDelimited(stream));
                            continue;
                        case 90:
                            instance.EnemiesFixedLines.Add(Line.DeserializeLengthDelimited(stream));
                            continue;
                    }

                    SkipUnknown(stream, keyByte);
                }
                return instance;
            }

            public static void Serialize(Stream stream, GameStartAck instance)
            {
                // The writer exists for the single float field. Like the reader it is left
                // undisposed so the stream stays open.
                BinaryWriter writer = new BinaryWriter(stream);
                MemoryStream buffer = ProtocolParser.Stack.Pop();
                stream.WriteByte(8);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.StartTime);
                stream.WriteByte(16);
                ProtocolParser.WriteUInt64(stream, instance.UserNo);
                // The key byte goes to the stream directly, then the writer adds the four float
                // bytes. The reader expects exactly key 29 followed by four raw bytes, so this
                // order is required.
                stream.WriteByte(29);
                writer.Write(instance.Mana);
                stream.WriteByte(32);
                ProtocolParser.WriteUInt64(stream, (ulong)(int)instance.Team);
                stream.WriteByte(40);
                ProtocolParser.WriteUInt64(stream, (ulong)(int)instance.Status);
                // Each list is written in full before the next, so all allied units precede the
                // enemy units on the wire. ReadFields does not depend on that order.
                if (instance.AlliesUnits != null)
                {
                    foreach (Unit unit in instance.AlliesUnits)
                    {
                        stream.WriteByte(50);
                        buffer.SetLength(0);
                        Unit.Serialize(buffer, unit);
                        WriteBuffer(stream, buffer);
                    }
                }
                if (instance.EnemiesUnits != null)
                {
                    foreach (Unit unit in instance.EnemiesUnits)
                    {
                        stream.WriteByte(58);
                        buffer.SetLength(0);
                        Unit.Serialize(buffer, unit);
                        WriteBuffer(stream, buffer);
                    }
                }
                if (instance.AlliesLines != null)
                {
                    foreach (Line line in instance.AlliesLines)
                    {
                        stream.WriteByte(66);
                        buffer.SetLength(0);
                        Line.Serialize(buffer, line);
                        WriteBuffer(stream, buffer);
                    }
                }
                if (instance.EnemiesLines != null)
                {
                    foreach (Line line in instance.EnemiesLines)
                    {
                        stream.WriteByte(74);
                        buffer.SetLength(0);
                        Line.Serialize(buffer, line);
                        WriteBuffer(stream, buffer);
                    }
                }
                if (instance.AlliesFixedLines != null)
                {
                    foreach (Line line in instance.AlliesFixedLines)
                    {
                        stream.WriteByte(82);
                        buffer.SetLength(0);
                        Line.Serialize(buffer, line);
                        WriteBuffer(stream, buffer);
                    }
                }
                if (instance.EnemiesFixedLines != null)
                {
                    foreach (Line line in instance.EnemiesFixedLines)
                    {
                        stream.WriteByte(90);
                        buffer.SetLength(0);
                        Line.Serialize(buffer, line);
                        WriteBuffer(stream, buffer);
                    }
                }
                ProtocolParser.Stack.Push(buffer);
            }

            public static byte[] SerializeToBytes(GameStartAck instance)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            public static void SerializeLengthDelimited(Stream stream, GameStartAck instance)
            {
                byte[] data = SerializeToBytes(instance);
                ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }
            
            private long _StartTime;
            public long StartTime
            {
                get { return _StartTime; }
                set { _StartTime = value; }
            }

            private ulong _UserNo;
            public ulong UserNo
            {
                get { return _UserNo; }
                set { _UserNo = value; }
            }
            
            private float _Mana;
            public float Mana
            {
                get { return _Mana; }
                set { _Mana = value; }
            }
            
            private TeamDirection _Team;
            public TeamDirection Team
            {
                get { return _Team; }
                set { _Team = value; }
            }
            
            private GameStatus _Status;
            public GameStatus Status
            {
                get { return _Status; }
                set { _Status = value; }
            }

            private global::System.Collections.Generic.List<Unit> _AlliesUnits;
            public global::System.Collections.Generic.List<Unit> AlliesUnits
            {
                get { return _AlliesUnits; }
                set { _AlliesUnits = value; }
            }
            
            private global::System.Collections.Generic.List<Unit> _EnemiesUnits;
            public global::System.Collections.Generic.List<Unit> EnemiesUnits
            {
                get { return _EnemiesUnits; }
                set { _EnemiesUnits = value; }
            }
            
            private global::System.Collections.Generic.List<Line> _AlliesLines;
            public global::System.Collections.Generic.List<Line> AlliesLines
            {
                get { return _AlliesLines; }
                set { _AlliesLines = value; }
            }
            
            private global::System.Collections.Generic.List<Line> _EnemiesLines;
            public global::System.Collections.Generic.List<Line> EnemiesLines
            {
                get { return _EnemiesLines; }
                set { _EnemiesLines = value; }
            }
            
            private global::System.Collections.Generic.List<Line> _AlliesFixedLines;
            public global::System.Collections.Generic.List<Line> AlliesFixedLines
            {
                get { return _AlliesFixedLines; }
                set { _AlliesFixedLines = value; }
            }
            
            private global::System.Collections.Generic.List<Line> _EnemiesFixedLines;
            public global::System.Collections.Generic.List<Line> EnemiesFixedLines
            {
                get { return _EnemiesFixedLines; }
                set { _EnemiesFixedLines = value; }
            }
        }

        // 게임 종료 패킷.
        [global::System.Serializable]
        public class GameResultAck
        {
            /// <summary>
            /// End-of-game summary made of eleven varint fields, fields 1 to 11 on keys 8 to 88,
            /// with no sub-messages. Serialize writes all eleven, so the body is at least 22 bytes
            /// long.
            /// </summary>
            public GameResultAck() {}

            public static GameResultAck Deserialize(Stream stream)
            {
                GameResultAck instance = new GameResultAck();
                Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// This is the path Response.ReadFields takes for key 66.
            /// </summary>
            public static GameResultAck DeserializeLengthDelimited(Stream stream)
            {
                GameResultAck instance = new GameResultAck();
                DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            public static GameResultAck DeserializeLength(Stream stream, int length)
            {
                GameResultAck instance = new GameResultAck();
                DeserializeLength(stream, length, instance);
                return instance;
            }

            public static GameResultAck Deserialize(byte[] buffer)
            {
                GameResultAck instance = new GameResultAck();
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static GameResultAck Deserialize(byte[] buffer, GameResultAck instance)
            {
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static GameResultAck Deserialize(Stream stream, GameResultAck instance)
            {
                SetDefaults(instance);
                return ReadFields(stream, instance, null);
            }

            public static GameResultAck DeserializeLengthDelimited(Stream stream, GameResultAck instance)
            {
                SetDefaults(instance);
                long limit = ProtocolParser.ReadUInt32(stream);
                limit += stream.Position;
                return ReadFields(stream, instance, limit);
            }

            public static GameResultAck DeserializeLength(Stream stream, int length, GameResultAck instance)
            {
                SetDefaults(instance);
                long limit = stream.Position + length;
                return ReadFields(stream, instance, limit);
            }

            /// <summary>
            /// Only the three enum fields are reset. The eight int and long fields keep a reused
            /// instance's values when they are absent.
            /// </summary>
            private static void SetDefaults(GameResultAck instance)
            {
                instance.Status = GameStatus.NONE_GS;
                instance.WinTeamDir = TeamDirection.NONE_TD;
                instance.EndType = GameEndType.NONE_GT;
            }

            private static GameResultAck ReadFields(Stream stream, GameResultAck instance, long? limit)
            {
                while (true)
                {
                    int keyByte = ReadKeyByte(stream, limit);
                    if (keyByte == -1)
                        break;

                    switch (keyByte)
                    {
                        case 8:
                            instance.EndTime = (long)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 16:
                            instance.Status = (GameStatus)(int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 24:
                            instance.WinTeamDir = (TeamDirection)(int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 32:
                            instance.WinScore = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 40:
                            instance.LoseScore = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 48:
                            instance.EndType = (GameEndType)(int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 56:
                            instance.BattleType = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 64:
                            instance.TilePoint = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 72:
                            instance.ShopItemNo = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 80:
                            // The (int) cast restores negative deltas. A delta of -3 arrives as
                            // 0xFFFFFFFFFFFFFFFD, ten varint bytes, and narrows back to -3.
                            instance.LadderPointDelta = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 88:
                            instance.GoldRewardQty = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                    }

                    SkipUnknown(stream, keyByte);
                }
                return instance;
            }

            public static void Serialize(Stream stream, GameResultAck instance)
            {
                MemoryStream buffer = ProtocolParser.Stack.Pop();
                stream.WriteByte(8);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.EndTime);
                stream.WriteByte(16);
                ProtocolParser.WriteUInt64(stream, (ulong)(int)instance.Status);
                stream.WriteByte(24);
                ProtocolParser.WriteUInt64(stream, (ulong)(int)instance.WinTeamDir);
                stream.WriteByte(32);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.WinScore);
                stream.WriteByte(40);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.LoseScore);
                stream.WriteByte(48);
                ProtocolParser.WriteUInt64(stream, (ulong)(int)instance.EndType);
                stream.WriteByte(56);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.BattleType);
                stream.WriteByte(64);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.TilePoint);
                stream.WriteByte(72);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.ShopItemNo);
                stream.WriteByte(80);
                // Converting int to ulong sign-extends, so any negative value produces the
                // ten-byte form, while non-negative values below 128 take a single byte.
                ProtocolParser.WriteUInt64(stream, (ulong)instance.LadderPointDelta);
                stream.WriteByte(88);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.GoldRewardQty);
                ProtocolParser.Stack.Push(buffer);
            }

            public static byte[] SerializeToBytes(GameResultAck instance)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            public static void SerializeLengthDelimited(Stream stream, GameResultAck instance)
            {
                byte[] data = SerializeToBytes(instance);
                ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }

            private long _EndTime;
            public long EndTime
            {
                get { return _EndTime; }
                set { _EndTime = value; }
            }
            
            private GameStatus _Status;
            public GameStatus Status
            {
                get { return _Status; }
                set { _Status = value; }
            }
            
            private TeamDirection _WinTeamDir;
            public TeamDirection WinTeamDir
            {
                get { return _WinTeamDir; }
                set { _WinTeamDir = value; }
            }
            
            private int _WinScore;
            public int WinScore
            {
                get { return _WinScore; }
                set { _WinScore = value; }
            }
            
            private int _LoseScore;
            public int LoseScore
            {
                get { return _LoseScore; }
                set { _LoseScore = value; }
            }
            
            private GameEndType _EndType;
            public GameEndType EndType
            {
                get { return _EndType; }
                set { _EndType = value; }
            }
            
            private int _BattleType;
            public int BattleType
            {
                get { return _BattleType; }
                set { _BattleType = value; }
            }
            
            private int _TilePoint;
            public int TilePoint
            {
                get { return _TilePoint; }
                set { _TilePoint = value; }
            }
            
            private int _ShopItemNo;
            public int ShopItemNo
            {
                get { return _ShopItemNo; }
                set { _ShopItemNo = value; }
            }
            
            private int _LadderPointDelta;
            public int LadderPointDelta
            {
                get { return _LadderPointDelta; }
                set { _LadderPointDelta = value; }
            }
            
            private int _GoldRewardQty;
            public int GoldRewardQty
            {
                get { return _GoldRewardQty; }
                set { _GoldRewardQty = value; }
            }
        }

        // 유닛 소환.
        [global::System.Serializable]
        public class UnitSummonAck
        {
            /// <summary>
            /// Describes one summon: the user, the card and table numbers, the resulting Units,
            /// line and tile indices, a spawn time, and a CurrMana float sent as fixed32 on key 69.
            /// </summary>
            public UnitSummonAck() {}

            public static UnitSummonAck Deserialize(Stream stream)
            {
                UnitSummonAck instance = new UnitSummonAck();
                Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// This is the path Response.ReadFields takes for key 74.
            /// </summary>
            public static UnitSummonAck DeserializeLengthDelimited(Stream stream)
            {
                UnitSummonAck instance = new UnitSummonAck();
                DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            public static UnitSummonAck DeserializeLength(Stream stream, int length)
            {
                UnitSummonAck instance = new UnitSummonAck();
                DeserializeLength(stream, length, instance);
                return instance;
            }

            public static UnitSummonAck Deserialize(byte[] buffer)
            {
                UnitSummonAck instance = new UnitSummonAck();
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static UnitSummonAck Deserialize(byte[] buffer, UnitSummonAck instance)
            {
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static UnitSummonAck Deserialize(Stream stream, UnitSummonAck instance)
            {
                SetDefaults(instance);
                return ReadFields(stream, instance, null);
            }

            public static UnitSummonAck DeserializeLengthDelimited(Stream stream, UnitSummonAck instance)
            {
                SetDefaults(instance);
                long limit = ProtocolParser.ReadUInt32(stream);
                limit += stream.Position;
                return ReadFields(stream, instance, limit);
            }

            public static UnitSummonAck DeserializeLength(Stream stream, int length, UnitSummonAck instance)
            {
                SetDefaults(instance);
                long limit = stream.Position + length;
                return ReadFields(stream, instance, limit);
            }

            /// <summary>
            /// Creates Units only when it is null, so a reused instance keeps its old units ahead
            /// of the new ones. Every other field, including the float, keeps its old value when
            /// absent.
            /// </summary>
            private static void SetDefaults(UnitSummonAck instance)
            {
                if (instance.Units == null)
                    instance.Units = new List<Unit>();
            }

            private static UnitSummonAck ReadFields(Stream stream, UnitSummonAck instance, long? limit)
            {
                // The BinaryReader serves only CurrMana and is left undisposed so the stream stays
                // open.
                BinaryReader reader = new BinaryReader(stream);
                while (true)
                {
                    int keyByte = ReadKeyByte(stream, limit);
                    if (keyByte == -1)
                        break;

                    switch (keyByte)
                    {
                        case 8:
                            instance.UserNo = ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 16:
                            instance.CardNo = ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 24:
                            instance.TableNo = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 34:
                            // Key 34 here is this message's own field 4, length-delimited. It is
                            // unrelated to the key 34 that Response uses for Ping.
                            instance.Units.Add(Unit.DeserializeLengthDelimited(stream));
                            continue;
                        case 40:
                            instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 48:
                            instance.TileIdx = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 56:
                            instance.SpawnTime = (long)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 69:
                            // Key 69 is field 8 with wire type 5 (8 << 3 | 5 = 69). Four bytes are
                            // read as a little-endian float.
                            instance.CurrMana = reader.ReadSingle();
                            continue;
                    }

                    SkipUnknown(stream, keyByte);
                }
                return instance;
            }

            public static void Serialize(Stream stream, UnitSummonAck instance)
            {
                BinaryWriter writer = new BinaryWriter(stream);
                MemoryStream buffer = ProtocolParser.Stack.Pop();
                stream.WriteByte(8);
                ProtocolParser.WriteUInt64(stream, instance.UserNo);
                stream.WriteByte(16);
                ProtocolParser.WriteUInt64(stream, instance.CardNo);
                stream.WriteByte(24);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.TableNo);
                // Units, field 4, sits between scalar fields 3 and 5 so the output stays in field
                // order.
                if (instance.Units != null)
                {
                    foreach (Unit unit in instance.Units)
                    {
                        stream.WriteByte(34);
                        buffer.SetLength(0);
                        Unit.Serialize(buffer, unit);
                        WriteBuffer(stream, buffer);
                    }
                }
                stream.WriteByte(40);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.LineIdx);
                stream.WriteByte(48);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.TileIdx);
                stream.WriteByte(56);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.SpawnTime);
                // The key byte precedes the four float bytes, mirroring the read side.
                stream.WriteByte(69);
                writer.Write(instance.CurrMana);
                ProtocolParser.Stack.Push(buffer);
            }

            public static byte[] SerializeToBytes(UnitSummonAck instance)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            public static void SerializeLengthDelimited(Stream stream, UnitSummonAck instance)
            {
                byte[] data = SerializeToBytes(instance);
                ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }

            private ulong _UserNo;
            public ulong UserNo
            {
                get { return _UserNo; }
                set { _UserNo = value; }
            }

            private ulong _CardNo;
            public ulong CardNo
            {
                get { return _CardNo; }
                set { _CardNo = value; }
            }

            private int _TableNo;
            public int TableNo
            {
                get { return _TableNo; }
                set { _TableNo = value; }
            }

            private global::System.Collections.Generic.List<Unit> _Units;
            public global::System.Collections.Generic.List<Unit> Units
            {
                get { return _Units; }
                set { _Units = value; }
            }

            private int _LineIdx;
            public int LineIdx
            {
                get { return _LineIdx; }
                set { _LineIdx = value; }
            }

            private int _TileIdx;
            public int TileIdx
            {
                get { return _TileIdx; }
                set { _TileIdx = value; }
            }

            private long _SpawnTime;
            public long SpawnTime
            {
                get { return _SpawnTime; }
                set { _SpawnTime = value; }
            }
            
            private float _CurrMana;
            public float CurrMana
            {
                get { return _CurrMana; }
                set { _CurrMana = value; }
            }
        }

        // 타일 변경 패킷.
        [global::System.Serializable]
        public class TileChangeAck
        {
            /// <summary>
            /// Four varint fields: owner user, line and tile indices, and change time. There is no
            /// SetDefaults, so every field keeps a reused instance's value when it is absent.
            /// </summary>
            public TileChangeAck() {}

            public static TileChangeAck Deserialize(Stream stream)
            {
                TileChangeAck instance = new TileChangeAck();
                Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// This is the path Response.ReadFields takes for key 82.
            /// </summary>
            public static TileChangeAck DeserializeLengthDelimited(Stream stream)
            {
                TileChangeAck instance = new TileChangeAck();
                DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            public static TileChangeAck DeserializeLength(Stream stream, int length)
            {
                TileChangeAck instance = new TileChangeAck();
                DeserializeLength(stream, length, instance);
                return instance;
            }

            public static TileChangeAck Deserialize(byte[] buffer)
            {
                TileChangeAck instance = new TileChangeAck();
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static TileChangeAck Deserialize(byte[] buffer, TileChangeAck instance)
            {
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static TileChangeAck Deserialize(Stream stream, TileChangeAck instance)
            {
                return ReadFields(stream, instance, null);
            }

            public static TileChangeAck DeserializeLengthDelimited(Stream stream, TileChangeAck instance)
            {
                long limit = ProtocolParser.ReadUInt32(stream);
                limit += stream.Position;
                return ReadFields(stream, instance, limit);
            }

            public static TileChangeAck DeserializeLength(Stream stream, int length, TileChangeAck instance)
            {
                long limit = stream.Position + length;
                return ReadFields(stream, instance, limit);
            }

            private static TileChangeAck ReadFields(Stream stream, TileChangeAck instance, long? limit)
            {
                while (true)
                {
                    int keyByte = ReadKeyByte(stream, limit);
                    if (keyByte == -1)
                        break;

                    switch (keyByte)
                    {
                        case 8:
                            instance.OwnerUserNo = ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 16:
                            instance.LineIdx = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 24:
                            instance.TileIdx = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 32:
                            // The unsigned varint is reinterpreted as long, which undoes the
                            // (ulong) cast in Serialize.
                            instance.ChangedTime = (long)ProtocolParser.ReadUInt64(stream);
                            continue;
                    }

                    SkipUnknown(stream, keyByte);
                }
                return instance;
            }

            public static void Serialize(Stream stream, TileChangeAck instance)
            {
                MemoryStream buffer = ProtocolParser.Stack.Pop();
                stream.WriteByte(8);
                ProtocolParser.WriteUInt64(stream, instance.OwnerUserNo);
                stream.WriteByte(16);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.LineIdx);
                stream.WriteByte(24);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.TileIdx);
                stream.WriteByte(32);
                // The body is at least eight bytes: four key bytes, each followed by a varint of
                // one byte or more.
                ProtocolParser.WriteUInt64(stream, (ulong)instance.ChangedTime);
                ProtocolParser.Stack.Push(buffer);
            }

            public static byte[] SerializeToBytes(TileChangeAck instance)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            public static void SerializeLengthDelimited(Stream stream, TileChangeAck instance)
            {
                byte[] data = SerializeToBytes(instance);
                ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }

            private ulong _OwnerUserNo;
            public ulong OwnerUserNo
            {
                get { return _OwnerUserNo; }
                set { _OwnerUserNo = value; }
            }

            private int _LineIdx;
            public int LineIdx
            {
                get { return _LineIdx; }
                set { _LineIdx = value; }
            }

            private int _TileIdx;
            public int TileIdx
            {
                get { return _TileIdx; }
                set { _TileIdx = value; }
            }

            private long _ChangedTime;
            public long ChangedTime
            {
                get { return _ChangedTime; }
                set { _ChangedTime = value; }
            }
        }

        /// <summary>
        /// Five fields: the destroying user, a unit sequence, a summon type, a return user, and
        /// ReturnMana as fixed32 on key 45 (field 5, wire type 5). There is no SetDefaults, so a
        /// reused instance keeps any field the bytes omit.
        /// </summary>
        [global::System.Serializable]
        public class DestroyUnitAck
        {
            public DestroyUnitAck() {}

            public static DestroyUnitAck Deserialize(Stream stream)
            {
                DestroyUnitAck instance = new DestroyUnitAck();
                Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// This is the path Response.ReadFields takes for key 90.
            /// </summary>
            public static DestroyUnitAck DeserializeLengthDelimited(Stream stream)
            {
                DestroyUnitAck instance = new DestroyUnitAck();
                DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            public static DestroyUnitAck DeserializeLength(Stream stream, int length)
            {
                DestroyUnitAck instance = new DestroyUnitAck();
                DeserializeLength(stream, length, instance);
                return instance;
            }

            public static DestroyUnitAck Deserialize(byte[] buffer)
            {
                DestroyUnitAck instance = new DestroyUnitAck();
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static DestroyUnitAck Deserialize(byte[] buffer, DestroyUnitAck instance)
            {
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static DestroyUnitAck Deserialize(Stream stream, DestroyUnitAck instance)
            {
                return ReadFields(stream, instance, null);
            }

            public static DestroyUnitAck DeserializeLengthDelimited(Stream stream, DestroyUnitAck instance)
            {
                long limit = ProtocolParser.ReadUInt32(stream);
                limit += stream.Position;
                return ReadFields(stream, instance, limit);
            }

            public static DestroyUnitAck DeserializeLength(Stream stream, int length, DestroyUnitAck instance)
            {
                long limit = stream.Position + length;
                return ReadFields(stream, instance, limit);
            }

            private static DestroyUnitAck ReadFields(Stream stream, DestroyUnitAck instance, long? limit)
            {
                // The BinaryReader serves only the ReturnMana float and is not disposed, so the
                // caller's stream stays open.
                BinaryReader reader = new BinaryReader(stream);
                while (true)
                {
                    int keyByte = ReadKeyByte(stream, limit);
                    if (keyByte == -1)
                        break;

                    switch (keyByte)
                    {
                        case 8:
                            instance.DestroyUserNo = ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 16:
                            instance.UnitSeq = ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 24:
                            instance.SummonType = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 32:
                            instance.ReturnUserNo = ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 45:
                            // Reads four raw bytes as a little-endian float, paired with
                            // writer.Write in Serialize.
                            instance.ReturnMana = reader.ReadSingle();
                            continue;
                    }

                    SkipUnknown(stream, keyByte);
                }
                return instance;
            }

            public static void Serialize(Stream stream, DestroyUnitAck instance)
            {
                BinaryWriter writer = new BinaryWriter(stream);
                MemoryStream buffer = ProtocolParser.Stack.Pop();
                stream.WriteByte(8);
                ProtocolParser.WriteUInt64(stream, instance.DestroyUserNo);
                stream.WriteByte(16);
                ProtocolParser.WriteUInt64(stream, instance.UnitSeq);
                stream.WriteByte(24);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.SummonType);
                stream.WriteByte(32);
                ProtocolParser.WriteUInt64(stream, instance.ReturnUserNo);
                // Key 45 goes out before the writer adds the four float bytes, the order
                // ReadFields expects.
                stream.WriteByte(45);
                writer.Write(instance.ReturnMana);
                ProtocolParser.Stack.Push(buffer);
            }

            public static byte[] SerializeToBytes(DestroyUnitAck instance)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            public static void SerializeLengthDelimited(Stream stream, DestroyUnitAck instance)
            {
                byte[] data = SerializeToBytes(instance);
                ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }

            private ulong _DestroyUserNo;
            public ulong DestroyUserNo
            {
                get { return _DestroyUserNo; }
                set { _DestroyUserNo = value; }
            }

            private ulong _UnitSeq;
            public ulong UnitSeq
            {
                get { return _UnitSeq; }
                set { _UnitSeq = value; }
            }

            private int _SummonType;
            public int SummonType
            {
                get { return _SummonType; }
                set { _SummonType = value; }
            }
            
            private ulong _ReturnUserNo;
            public ulong ReturnUserNo
            {
                get { return _ReturnUserNo; }
                set { _ReturnUserNo = value; }
            }
            
            private float _ReturnMana;
            public float ReturnMana
            {
                get { return _ReturnMana; }
                set { _ReturnMana = value; }
            }
        }

        // 유닛 동결
        [global::System.Serializable]
        public class FreezeAck
        {
            /// <summary>
            /// One bool, Freeze, as field 1 on key 8. It has the same shape as PingAck, and a
            /// reused instance likewise keeps its value when the field is missing.
            /// </summary>
            public FreezeAck() {}

            public static FreezeAck Deserialize(Stream stream)
            {
                FreezeAck instance = new FreezeAck();
                Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// This is the path Response.ReadFields takes for key 98.
            /// </summary>
            public static FreezeAck DeserializeLengthDelimited(Stream stream)
            {
                FreezeAck instance = new FreezeAck();
                DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            public static FreezeAck DeserializeLength(Stream stream, int length)
            {
                FreezeAck instance = new FreezeAck();
                DeserializeLength(stream, length, instance);
                return instance;
            }

            public static FreezeAck Deserialize(byte[] buffer)
            {
                FreezeAck instance = new FreezeAck();
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static FreezeAck Deserialize(byte[] buffer, FreezeAck instance)
            {
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static FreezeAck Deserialize(Stream stream, FreezeAck instance)
            {
                return ReadFields(stream, instance, null);
            }

            public static FreezeAck DeserializeLengthDelimited(Stream stream, FreezeAck instance)
            {
                long limit = ProtocolParser.ReadUInt32(stream);
                limit += stream.Position;
                return ReadFields(stream, instance, limit);
            }

            public static FreezeAck DeserializeLength(Stream stream, int length, FreezeAck instance)
            {
                long limit = stream.Position + length;
                return ReadFields(stream, instance, limit);
            }

            private static FreezeAck ReadFields(Stream stream, FreezeAck instance, long? limit)
            {
                while (true)
                {
                    int keyByte = ReadKeyByte(stream, limit);
                    if (keyByte == -1)
                        break;

                    if (keyByte == 8)
                    {
                        // Any key other than 8 is skipped, including field 1 sent under another
                        // wire type.
                        instance.Freeze = ProtocolParser.ReadBool(stream);
                        continue;
                    }

                    SkipUnknown(stream, keyByte);
                }
                return instance;
            }

            public static void Serialize(Stream stream, FreezeAck instance)
            {
                MemoryStream buffer = ProtocolParser.Stack.Pop();
                stream.WriteByte(8);
                // Written even when false, so the body is always two bytes.
                ProtocolParser.WriteBool(stream, instance.Freeze);
                ProtocolParser.Stack.Push(buffer);
            }

            public static byte[] SerializeToBytes(FreezeAck instance)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            public static void SerializeLengthDelimited(Stream stream, FreezeAck instance)
            {
                byte[] data = SerializeToBytes(instance);
                ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }

            private bool _Freeze;
            public bool Freeze
            {
                get { return _Freeze; }
                set { _Freeze = value; }
            }
        }
        
        // 카드 약탈
        [global::System.Serializable]
        public class PlunderCardAck
        {
            /// <summary>
            /// Three int varints and a bool: plunder card table number, quantity, exchange gold and
            /// a Selected flag, all written on every Serialize.
            /// </summary>
            public PlunderCardAck() {}

            public static PlunderCardAck Deserialize(Stream stream)
            {
                PlunderCardAck instance = new PlunderCardAck();
                Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// This is the path Response.ReadFields takes for key 106.
            /// </summary>
            public static PlunderCardAck DeserializeLengthDelimited(Stream stream)
            {
                PlunderCardAck instance = new PlunderCardAck();
                DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            public static PlunderCardAck DeserializeLength(Stream stream, int length)
            {
                PlunderCardAck instance = new PlunderCardAck();
                DeserializeLength(stream, length, instance);
                return instance;
            }

            public static PlunderCardAck Deserialize(byte[] buffer)
            {
                PlunderCardAck instance = new PlunderCardAck();
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static PlunderCardAck Deserialize(byte[] buffer, PlunderCardAck instance)
            {
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static PlunderCardAck Deserialize(Stream stream, PlunderCardAck instance)
            {
                return ReadFields(stream, instance, null);
            }

            public static PlunderCardAck DeserializeLengthDelimited(Stream stream, PlunderCardAck instance)
            {
                long limit = ProtocolParser.ReadUInt32(stream);
                limit += stream.Position;
                return ReadFields(stream, instance, limit);
            }

            public static PlunderCardAck DeserializeLength(Stream stream, int length, PlunderCardAck instance)
            {
                long limit = stream.Position + length;
                return ReadFields(stream, instance, limit);
            }

            private static PlunderCardAck ReadFields(Stream stream, PlunderCardAck instance, long? limit)
            {
                while (true)
                {
                    int keyByte = ReadKeyByte(stream, limit);
                    if (keyByte == -1)
                        break;

                    switch (keyByte)
                    {
                        case 8:
                            instance.PlunderCardTableNo = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 16:
                            instance.PlunderCardQty = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 24:
                            instance.ExchangeGold = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 32:
                            // Field 4 uses key 32 because a bool is wire type 0, a varint read
                            // back here as a flag.
                            instance.Selected = ProtocolParser.ReadBool(stream);
                            continue;
                    }

                    SkipUnknown(stream, keyByte);
                }
                return instance;
            }

            public static void Serialize(Stream stream, PlunderCardAck instance)
            {
                MemoryStream buffer = ProtocolParser.Stack.Pop();
                stream.WriteByte(8);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.PlunderCardTableNo);
                stream.WriteByte(16);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.PlunderCardQty);
                stream.WriteByte(24);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.ExchangeGold);
                stream.WriteByte(32);
                // The bool is the last field, so the body ends with key 32 and its one-byte
                // varint.
                ProtocolParser.WriteBool(stream, instance.Selected);
                ProtocolParser.Stack.Push(buffer);
            }

            public static byte[] SerializeToBytes(PlunderCardAck instance)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            public static void SerializeLengthDelimited(Stream stream, PlunderCardAck instance)
            {
                byte[] data = SerializeToBytes(instance);
                ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }

            private int _PlunderCardTableNo;
            public int PlunderCardTableNo
            {
                get { return _PlunderCardTableNo; }
                set { _PlunderCardTableNo = value; }
            }

            private int _PlunderCardQty;
            public int PlunderCardQty
            {
                get { return _PlunderCardQty; }
                set { _PlunderCardQty = value; }
            }

            private int _ExchangeGold;
            public int ExchangeGold
            {
                get { return _ExchangeGold; }
                set { _ExchangeGold = value; }
            }
            
            private bool _Selected;
            public bool Selected
            {
                get { return _Selected; }
                set { _Selected = value; }
            }
        }
        
        // 이모티콘 공유
        [global::System.Serializable]
        public class EmoticonAck
        {
            /// <summary>
            /// A user number plus two int values, all sent as varints on keys 8, 16 and 24. There
            /// is no SetDefaults, so absent fields keep a reused instance's values.
            /// </summary>
            public EmoticonAck() {}

            public static EmoticonAck Deserialize(Stream stream)
            {
                EmoticonAck instance = new EmoticonAck();
                Deserialize(stream, instance);
                return instance;
            }

            /// <summary>
            /// This is the path Response.ReadFields takes for key 114.
            /// </summary>
            public static EmoticonAck DeserializeLengthDelimited(Stream stream)
            {
                EmoticonAck instance = new EmoticonAck();
                DeserializeLengthDelimited(stream, instance);
                return instance;
            }

            public static EmoticonAck DeserializeLength(Stream stream, int length)
            {
                EmoticonAck instance = new EmoticonAck();
                DeserializeLength(stream, length, instance);
                return instance;
            }

            public static EmoticonAck Deserialize(byte[] buffer)
            {
                EmoticonAck instance = new EmoticonAck();
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static EmoticonAck Deserialize(byte[] buffer, EmoticonAck instance)
            {
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    Deserialize(ms, instance);
                }
                return instance;
            }

            public static EmoticonAck Deserialize(Stream stream, EmoticonAck instance)
            {
                return ReadFields(stream, instance, null);
            }

            public static EmoticonAck DeserializeLengthDelimited(Stream stream, EmoticonAck instance)
            {
                long limit = ProtocolParser.ReadUInt32(stream);
                limit += stream.Position;
                return ReadFields(stream, instance, limit);
            }

            public static EmoticonAck DeserializeLength(Stream stream, int length, EmoticonAck instance)
            {
                long limit = stream.Position + length;
                return ReadFields(stream, instance, limit);
            }

            private static EmoticonAck ReadFields(Stream stream, EmoticonAck instance, long? limit)
            {
                while (true)
                {
                    int keyByte = ReadKeyByte(stream, limit);
                    if (keyByte == -1)
                        break;

                    switch (keyByte)
                    {
                        case 8:
                            instance.UserNo = ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 16:
                            // Narrowed from the 64-bit varint to int. A negative index written by
                            // Serialize's sign-extending cast comes back unchanged.
                            instance.EmoticonIdx = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 24:
                            instance.EmoticonTableNo = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                    }

                    SkipUnknown(stream, keyByte);
                }
                return instance;
            }

            public static void Serialize(Stream stream, EmoticonAck instance)
            {
                MemoryStream buffer = ProtocolParser.Stack.Pop();
                stream.WriteByte(8);
                ProtocolParser.WriteUInt64(stream, instance.UserNo);
                stream.WriteByte(16);
                // Converting int to ulong sign-extends, so a negative index becomes a ten-byte
                // varint instead of failing.
                ProtocolParser.WriteUInt64(stream, (ulong)instance.EmoticonIdx);
                stream.WriteByte(24);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.EmoticonTableNo);
                ProtocolParser.Stack.Push(buffer);
            }

            public static byte[] SerializeToBytes(EmoticonAck instance)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            public static void SerializeLengthDelimited(Stream stream, EmoticonAck instance)
            {
                byte[] data = SerializeToBytes(instance);
                ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }

            private ulong _UserNo;
            public ulong UserNo
            {
                get { return _UserNo; }
                set { _UserNo = value; }
            }

            private int _EmoticonIdx;
            public int EmoticonIdx
            {
                get { return _EmoticonIdx; }
                set { _EmoticonIdx = value; }
            }

            private int _EmoticonTableNo;
            public int EmoticonTableNo
            {
                get { return _EmoticonTableNo; }
                set { _EmoticonTableNo = value; }
            }
        }
    }
}
