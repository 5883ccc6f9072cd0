/*
 * Encodes a Response message, and decodes its nested Join and Chatting messages, in the protocol
 * buffer wire format using the SilentOrbit ProtocolParser helpers. Serialize writes PacketType,
 * then each non-null nested message as a key, a varint length and the nested bytes. Each nested
 * message is measured in a scratch MemoryStream taken from ProtocolParser.Stack and returned at
 * the end. The nested types share one field switch across three read modes: to end of stream, to a
 * varint length prefix, or to a length the caller gives. Join holds whole Response messages in its
 * record lists, so encoding and decoding can recurse through Response and Join.
 */
#pragma warning disable 1591, 0612, 3021

namespace MessageProtocol {
	using System;
	using System.Collections.Generic;
	using System.IO;

	public partial class Response {
		/// <summary>
		/// Writes the fields in a fixed order: PacketType first, then each non-null nested message,
		/// then every Notice. Nested messages are written as wire type 2 records, which need their
		/// byte length before their body, so each one is first serialized into the scratch stream
		/// to learn that length.
		/// </summary>
		public static void Serialize(Stream stream, Response instance) {
			MemoryStream ms;
			// Borrows a reusable scratch buffer from the shared stack instead of allocating one
			// per call. Nested Serialize calls pop their own buffers, so recursion into Join and
			// back into Response never writes into this one.
			ms = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			// Key 0x08 is field 1 with wire type 0 (1 << 3 | 0). PacketType is written
			// unconditionally, so even a default value costs these bytes.
			stream.WriteByte(0x8);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.PacketType);
			if(instance.JoinField != null) {
				// Keys above field 15 need two varint bytes. Here 0xAA 0x06 is 0x2A + 6 * 128 =
				// 810, and 810 >> 3 = 101 with wire type 810 & 7 = 2, so Join is field 101.
				stream.WriteByte(0xAA);
				stream.WriteByte(0x6);
				// Truncates the scratch stream, because it still holds the previous nested
				// message; without this the measured length would include stale bytes.
				ms.SetLength(0);
				Response.Join.Serialize(ms, instance.JoinField);
				// The length must be taken after the nested message is fully written and before
				// anything goes to the output, because the varint length precedes the body on the
				// wire.
				uint msLen1 = (uint)ms.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen1);
				// GetBuffer exposes the whole backing array, which can be larger than the data, so
				// only msLen1 bytes are copied.
				stream.Write(ms.GetBuffer(), 0, (int)msLen1);
			}
			if(instance.ChattingField != null) {
				// 0xCA 0x0C is 74 + 12 * 128 = 1610, which is field 201 with wire type 2.
				stream.WriteByte(0xCA);
				stream.WriteByte(0xC);
				ms.SetLength(0);
				Response.Chatting.Serialize(ms, instance.ChattingField);
				uint msLen2 = (uint)ms.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen2);
				stream.Write(ms.GetBuffer(), 0, (int)msLen2);
			}
			if(instance.LoginField != null) {
				// 0xB2 0x38 is 50 + 56 * 128 = 7218, which is field 902 with wire type 2.
				stream.WriteByte(0xB2);
				stream.WriteByte(0x38);
				ms.SetLength(0);
				Response.Login.Serialize(ms, instance.LoginField);
				uint msLen3 = (uint)ms.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen3);
				stream.Write(ms.GetBuffer(), 0, (int)msLen3);
			}
			if(instance.LogoutField != null) {
				// 0xBA 0x38 is 58 + 7168 = 7226, which is field 903, one past Login.
				stream.WriteByte(0xBA);
				stream.WriteByte(0x38);
				ms.SetLength(0);
				Response.Logout.Serialize(ms, instance.LogoutField);
				uint msLen4 = (uint)ms.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen4);
				stream.Write(ms.GetBuffer(), 0, (int)msLen4);
			}
			if(instance.KingdomJoinField != null) {
				// 0xBA 0x2C is 58 + 44 * 128 = 5690, which is field 711. Each following kingdom
				// key raises the first byte by 8, which is one field number: 712, 713 and so on up
				// to 718 for KingdomJoinReject.
				stream.WriteByte(0xBA);
				stream.WriteByte(0x2C);
				ms.SetLength(0);
				Response.KingdomJoin.Serialize(ms, instance.KingdomJoinField);
				uint msLen12 = (uint)ms.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen12);
				stream.Write(ms.GetBuffer(), 0, (int)msLen12);
			}
			if(instance.KingdomLeaveField != null) {
				stream.WriteByte(0xC2);
				stream.WriteByte(0x2C);
				ms.SetLength(0);
				Response.KingdomLeave.Serialize(ms, instance.KingdomLeaveField);
				uint msLen13 = (uint)ms.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen13);
				stream.Write(ms.GetBuffer(), 0, (int)msLen13);
			}
			if(instance.KingdomBanishField != null) {
				stream.WriteByte(0xCA);
				stream.WriteByte(0x2C);
				ms.SetLength(0);
				Response.KingdomBanish.Serialize(ms, instance.KingdomBanishField);
				uint msLen14 = (uint)ms.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen14);
				stream.Write(ms.GetBuffer(), 0, (int)msLen14);
			}
			if(instance.KingdomMemberPromoteField != null) {
				stream.WriteByte(0xD2);
				stream.WriteByte(0x2C);
				ms.SetLength(0);
				Response.KingdomMemberPromote.Serialize(ms, instance.KingdomMemberPromoteField);
				uint msLen15 = (uint)ms.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen15);
				stream.Write(ms.GetBuffer(), 0, (int)msLen15);
			}
			if(instance.KingdomMasterDelegationField != null) {
				stream.WriteByte(0xDA);
				stream.WriteByte(0x2C);
				ms.SetLength(0);
				Response.KingdomMasterDelegation.Serialize(ms, instance.KingdomMasterDelegationField);
				uint msLen16 = (uint)ms.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen16);
				stream.Write(ms.GetBuffer(), 0, (int)msLen16);
			}
			if(instance.KingdomMemberDemoteField != null) {
				stream.WriteByte(0xE2);
				stream.WriteByte(0x2C);
				ms.SetLength(0);
				Response.KingdomMemberDemote.Serialize(ms, instance.KingdomMemberDemoteField);
				uint msLen17 = (uint)ms.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen17);
				stream.Write(ms.GetBuffer(), 0, (int)msLen17);
			}
			if(instance.KingdomJoinAcceptField != null) {
				stream.WriteByte(0xEA);
				stream.WriteByte(0x2C);
				ms.SetLength(0);
				Response.KingdomJoinAccept.Serialize(ms, instance.KingdomJoinAcceptField);
				uint msLen18 = (uint)ms.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen18);
				stream.Write(ms.GetBuffer(), 0, (int)msLen18);
			}
			if(instance.KingdomJoinRejectField != null) {
				stream.WriteByte(0xF2);
				stream.WriteByte(0x2C);
				ms.SetLength(0);
				Response.KingdomJoinReject.Serialize(ms, instance.KingdomJoinRejectField);
				uint msLen19 = (uint)ms.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen19);
				stream.Write(ms.GetBuffer(), 0, (int)msLen19);
			}
			if(instance.ChangeNicknameField != null) {
				// 0x8A 0x2D is 10 + 45 * 128 = 5770, which is field 721 with wire type 2.
				stream.WriteByte(0x8A);
				stream.WriteByte(0x2D);
				ms.SetLength(0);
				Response.ChangeNickname.Serialize(ms, instance.ChangeNicknameField);
				uint msLen20 = (uint)ms.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen20);
				stream.Write(ms.GetBuffer(), 0, (int)msLen20);
			}
			if(instance.IndividualDonationUpdateField != null) {
				// 0xAA 0x1F is 42 + 31 * 128 = 4010, which is field 501 with wire type 2.
				stream.WriteByte(0xAA);
				stream.WriteByte(0x1F);
				ms.SetLength(0);
				Response.IndividualDonationUpdate.Serialize(ms, instance.IndividualDonationUpdateField);
				uint msLen21 = (uint)ms.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen21);
				stream.Write(ms.GetBuffer(), 0, (int)msLen21);
			}
			if(instance.NewKingdomReplayField != null) {
				// 0xEA 0x2B is 106 + 43 * 128 = 5610, which is field 701 with wire type 2.
				stream.WriteByte(0xEA);
				stream.WriteByte(0x2B);
				ms.SetLength(0);
				Response.NewKingdomReplay.Serialize(ms, instance.NewKingdomReplayField);
				uint msLen25 = (uint)ms.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen25);
				stream.Write(ms.GetBuffer(), 0, (int)msLen25);
			}
			if(instance.LatencyField != null) {
				// 0xC2 0x3E is 66 + 62 * 128 = 8002, which is field 1000 with wire type 2.
				stream.WriteByte(0xC2);
				stream.WriteByte(0x3E);
				ms.SetLength(0);
				Response.Latency.Serialize(ms, instance.LatencyField);
				uint msLen42 = (uint)ms.Length;
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen42);
				stream.Write(ms.GetBuffer(), 0, (int)msLen42);
			}
			// Notice is a repeated field. Each element gets its own key 0xEA 0x44 (106 + 68 * 128
			// = 8810, field 1101) and its own length, in list order. A null list and an empty list
			// both write nothing.
			if(instance.NoticeField != null)
				foreach(var i in instance.NoticeField) {
					stream.WriteByte(0xEA);
					stream.WriteByte(0x44);
					ms.SetLength(0);
					Response.Notice.Serialize(ms, i);
					uint msLen200 = (uint)ms.Length;
					SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen200);
					stream.Write(ms.GetBuffer(), 0, (int)msLen200);
				}
			// Returns the scratch buffer to the shared stack so the next Serialize call at any
			// nesting level can reuse it.
			SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(ms);
		}

		/// <summary>
		/// Serializes into a fresh MemoryStream. ToArray copies only the bytes written, unlike the
		/// GetBuffer copies above.
		/// </summary>
		public static byte[] SerializeToBytes(Response instance) {
			using(var ms = new System.IO.MemoryStream()) {
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Prefixes the encoded message with its byte count as a varint, the form the
		/// DeserializeLengthDelimited readers expect. For example, a 300-byte message gets the
		/// prefix 0xAC 0x02: the low seven bits are 44 with the continuation bit set, and the
		/// remaining 300 &gt;&gt; 7 is 2.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, Response instance) {
			var data = SerializeToBytes(instance);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

		/// <summary>
		/// Field 1, written as a varint and never omitted.
		/// </summary>
		public PacketType PacketType {get;set;}
		/// <summary>
		/// Each nested message property below is optional on the wire. Null means the field is
		/// absent and Serialize writes no bytes for it.
		/// </summary>
		public Response.Join JoinField {get;set;}
		public Response.Chatting ChattingField {get;set;}
		public Response.Login LoginField {get;set;}
		public Response.Logout LogoutField {get;set;}
		public Response.KingdomJoin KingdomJoinField {get;set;}
		public Response.KingdomLeave KingdomLeaveField {get;set;}
		public Response.KingdomBanish KingdomBanishField {get;set;}
		public Response.KingdomMemberPromote KingdomMemberPromoteField {get;set;}
		public Response.KingdomMasterDelegation KingdomMasterDelegationField {get;set;}
		public Response.KingdomMemberDemote KingdomMemberDemoteField {get;set;}
		public Response.KingdomJoinAccept KingdomJoinAcceptField {get;set;}
		public Response.KingdomJoinReject KingdomJoinRejectField {get;set;}
		public Response.ChangeNickname ChangeNicknameField {get;set;}
		public Response.IndividualDonationUpdate IndividualDonationUpdateField {get;set;}
		public Response.NewKingdomReplay NewKingdomReplayField {get;set;}
		public Response.Latency LatencyField {get;set;}
		/// <summary>
		/// Repeated field 1101. Each element is written as a separate record rather than as one
		/// packed block.
		/// </summary>
		public List<Response.Notice> NoticeField {get;set;}

		/// <summary>
		/// Nested message with one required group (field 2) and five repeated fields. Three of
		/// those fields hold complete Response messages, which makes the format recursive.
		/// </summary>
		[global::System.Serializable]
		public class Join {
			public Join() {
			}

			/// <summary>
			/// Reads fields until the stream ends, so the stream must contain exactly one Join and
			/// nothing after it.
			/// </summary>
			public static Response.Join Deserialize(Stream stream)
			{
				var instance = new Response.Join();
				Deserialize(stream, instance);
				return instance;
			}

			/// <summary>
			/// Reads a varint length first and stops after that many bytes, for a Join embedded
			/// inside a larger stream.
			/// </summary>
			public static Response.Join DeserializeLengthDelimited(Stream stream)
			{
				Response.Join instance = new Response.Join();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			/// <summary>
			/// Reads exactly length bytes from the current position without reading a prefix, for
			/// callers that already know the size.
			/// </summary>
			public static Response.Join DeserializeLength(Stream stream, int length)
			{
				Response.Join instance = new Response.Join();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static Response.Join Deserialize(byte[] buffer)
			{
				var instance = new Response.Join();
				using(var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Decodes into an existing instance. Lists are appended to and JoinGroup is merged
			/// rather than replaced.
			/// </summary>
			public static Response.Join Deserialize(byte[] buffer, Response.Join instance)
			{
				using(var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// The loop ends only when ReadByte returns -1 at a key position. An end of stream
			/// there is the normal stop, not an error.
			/// </summary>
			public static Response.Join Deserialize(Stream stream, Response.Join instance)
			{
				// Creates any missing list before reading, so repeated fields can Add directly and
				// callers always get non-null lists, even if no items were present.
				if(instance.ChatRecordList == null)
					instance.ChatRecordList = new List<Response>();
				if(instance.DonationRecordList == null)
					instance.DonationRecordList = new List<Response>();
				if(instance.ServerMessageRecordList == null)
					instance.ServerMessageRecordList = new List<Response>();
				if(instance.ReceiveDonationList == null)
					instance.ReceiveDonationList = new List<ReceiveDonationInfo>();
				if(instance.OnUserNoList == null)
					instance.OnUserNoList = new List<ulong>();
				while(true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
				// Switching on the raw first byte works because keys for fields 1 to 15 fit in one
				// byte. For example, 18 = 2 << 3 | 2 is field 2 with wire type 2.
				switch(keyByte)
				{
					case 18:
						// A repeated occurrence of field 2 merges into the existing group,
						// following protocol buffer merge rules, instead of replacing it.
						if(instance.JoinGroup == null)
							instance.JoinGroup = GroupInfo.DeserializeLengthDelimited(stream);
						else
							GroupInfo.DeserializeLengthDelimited(stream, instance.JoinGroup);
						continue;
					case 42:
						// 42 is field 5 with wire type 2. Each item is a full Response read with
						// its own length prefix, which recurses into Response decoding.
						instance.ChatRecordList.Add(Response.DeserializeLengthDelimited(stream));
						continue;
					case 58:
						instance.DonationRecordList.Add(Response.DeserializeLengthDelimited(stream));
						continue;
					case 74:
						instance.ServerMessageRecordList.Add(Response.DeserializeLengthDelimited(stream));
						continue;
					case 90:
						// 90 is field 11. Each occurrence adds one ReceiveDonationInfo read with
						// its own length prefix.
						instance.ReceiveDonationList.Add(ReceiveDonationInfo.DeserializeLengthDelimited(stream));
						continue;
					case 104:
						// 104 is field 13 with wire type 0. Each occurrence carries one varint and
						// adds one value.
						instance.OnUserNoList.Add(SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
						continue;
		 			default:
						// Unknown field
						SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						// Field number 0 is never valid in protocol buffers. Seeing it usually
						// means the reader has lost its place, so decoding stops instead of
						// skipping.
						if(field == 0)
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						else
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
					}
				}
				return instance;
			}

			/// <summary>
			/// Read an embedded message field value from the stream
			/// </summary>
			public static Response.Join DeserializeLengthDelimited(Stream stream, Response.Join instance)
			{
				if(instance.ChatRecordList == null)
					instance.ChatRecordList = new List<Response>();
				if(instance.DonationRecordList == null)
					instance.DonationRecordList = new List<Response>();
				if(instance.ServerMessageRecordList == null)
					instance.ServerMessageRecordList = new List<Response>();
				if(instance.ReceiveDonationList == null)
					instance.ReceiveDonationList = new List<ReceiveDonationInfo>();
				if(instance.OnUserNoList == null)
					instance.OnUserNoList = new List<ulong>();
				// The varint length is added to the current Position to fix the end offset, so the
				// stream must support Position.
				long length = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				long limit = stream.Position + length;
				while(true)
				{
					// Reading stops exactly at the limit. Being past it means the last field ran
					// beyond the declared length, and that raises an error.
					if(stream.Position >= limit)
						if(stream.Position == limit)
							break;
						else
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					int keyByte = stream.ReadByte();
					// Unlike Deserialize, running out of data before the limit is an error here,
					// because the length promised more bytes.
					if(keyByte == -1)
						throw new System.IO.EndOfStreamException();
				switch(keyByte)
				{
					case 18:
						if(instance.JoinGroup == null)
							instance.JoinGroup = GroupInfo.DeserializeLengthDelimited(stream);
						else
							GroupInfo.DeserializeLengthDelimited(stream, instance.JoinGroup);
						continue;
					case 42:
						instance.ChatRecordList.Add(Response.DeserializeLengthDelimited(stream));
						continue;
					case 58:
						instance.DonationRecordList.Add(Response.DeserializeLengthDelimited(stream));
						continue;
					case 74:
						instance.ServerMessageRecordList.Add(Response.DeserializeLengthDelimited(stream));
						continue;
					case 90:
						instance.ReceiveDonationList.Add(ReceiveDonationInfo.DeserializeLengthDelimited(stream));
						continue;
					case 104:
						instance.OnUserNoList.Add(SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
						continue;
		 			default:
						// Unknown field
						SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if(field == 0)
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						else
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
					}
				}
				return instance;
			}

			/// <summary>
			/// Read an embedded message value from the stream
			/// </summary>
			public static Response.Join DeserializeLength(Stream stream, int length, Response.Join instance)
			{
				if(instance.ChatRecordList == null)
					instance.ChatRecordList = new List<Response>();
				if(instance.DonationRecordList == null)
					instance.DonationRecordList = new List<Response>();
				if(instance.ServerMessageRecordList == null)
					instance.ServerMessageRecordList = new List<Response>();
				if(instance.ReceiveDonationList == null)
					instance.ReceiveDonationList = new List<ReceiveDonationInfo>();
				if(instance.OnUserNoList == null)
					instance.OnUserNoList = new List<ulong>();
				// The length comes from the caller instead of the stream, but the limit checks are
				// the same as in DeserializeLengthDelimited.
				long limit = stream.Position + length;
				while(true)
				{
					if(stream.Position >= limit)
						if(stream.Position == limit)
							break;
						else
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					int keyByte = stream.ReadByte();
					if(keyByte == -1)
						throw new System.IO.EndOfStreamException();
				switch(keyByte)
				{
					case 18:
						if(instance.JoinGroup == null)
							instance.JoinGroup = GroupInfo.DeserializeLengthDelimited(stream);
						else
							GroupInfo.DeserializeLengthDelimited(stream, instance.JoinGroup);
						continue;
					case 42:
						instance.ChatRecordList.Add(Response.DeserializeLengthDelimited(stream));
						continue;
					case 58:
						instance.DonationRecordList.Add(Response.DeserializeLengthDelimited(stream));
						continue;
					case 74:
						instance.ServerMessageRecordList.Add(Response.DeserializeLengthDelimited(stream));
						continue;
					case 90:
						instance.ReceiveDonationList.Add(ReceiveDonationInfo.DeserializeLengthDelimited(stream));
						continue;
					case 104:
						instance.OnUserNoList.Add(SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
						continue;
		 			default:
						// Unknown field
						SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if(field == 0)
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						else
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
					}
				}
				return instance;
			}

			/// <summary>
			/// Writes JoinGroup first, then every item of each list in list order. Null lists are
			/// skipped, and an empty list writes nothing.
			/// </summary>
			public static void Serialize(Stream stream, Response.Join instance)
			{
				MemoryStream ms;
				ms = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
				// JoinGroup is required. A null value throws before any byte is written to stream.
				if(instance.JoinGroup == null)
					throw new System.ArgumentNullException("JoinGroup", "Required by proto specification.");
					// 0x12 is field 2 with wire type 2. The group is measured in the scratch
					// buffer, then written as a length followed by its bytes.
					stream.WriteByte(0x12);
					ms.SetLength(0);
					GroupInfo.Serialize(ms, instance.JoinGroup);
					uint msLen26 = (uint)ms.Length;
					SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen26);
					stream.Write(ms.GetBuffer(), 0, (int)msLen26);
				if(instance.ChatRecordList != null)
					foreach(var i in instance.ChatRecordList) {
						// 0x2A is field 5. Each record is a whole Response serialized recursively.
						// That call pops its own scratch buffer, so ms still holds only this
						// record afterwards.
						stream.WriteByte(0x2A);
						ms.SetLength(0);
						Response.Serialize(ms, i);
						uint msLen200 = (uint)ms.Length;
						SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen200);
						stream.Write(ms.GetBuffer(), 0, (int)msLen200);
					}
				if(instance.DonationRecordList != null)
					foreach(var i in instance.DonationRecordList) {
						// 0x3A is field 7, with the same recursive Response encoding as the chat
						// records.
						stream.WriteByte(0x3A);
						ms.SetLength(0);
						Response.Serialize(ms, i);
						uint msLen201 = (uint)ms.Length;
						SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen201);
						stream.Write(ms.GetBuffer(), 0, (int)msLen201);
					}
				if(instance.ServerMessageRecordList != null)
					foreach(var i in instance.ServerMessageRecordList) {
						// 0x4A is field 9, again one length-prefixed Response per item.
						stream.WriteByte(0x4A);
						ms.SetLength(0);
						Response.Serialize(ms, i);
						uint msLen202 = (uint)ms.Length;
						SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen202);
						stream.Write(ms.GetBuffer(), 0, (int)msLen202);
					}
				if(instance.ReceiveDonationList != null)
					foreach(var i in instance.ReceiveDonationList) {
						// 0x5A is field 11. Each ReceiveDonationInfo is written with its own
						// length.
						stream.WriteByte(0x5A);
						ms.SetLength(0);
						ReceiveDonationInfo.Serialize(ms, i);
						uint msLen203 = (uint)ms.Length;
						SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen203);
						stream.Write(ms.GetBuffer(), 0, (int)msLen203);
					}
				if(instance.OnUserNoList != null)
					foreach(var i in instance.OnUserNoList) {
						// 0x68 is field 13 with wire type 0. Each number is written as a bare
						// varint with its own key and no length.
						stream.WriteByte(0x68);
						SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)i);
					}
				// Returns the scratch buffer to the shared stack.
				SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(ms);
			}

			/// <summary>
			/// Serializes into a fresh stream and returns an array holding only the bytes written.
			/// </summary>
			public static byte[] SerializeToBytes(Response.Join instance)
			{
				using(var ms = new System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			/// <summary>
			/// Writes the varint byte count, then the body, which is the framing
			/// DeserializeLengthDelimited reads back.
			/// </summary>
			public static void SerializeLengthDelimited(Stream stream, Response.Join instance)
			{
				var data = SerializeToBytes(instance);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
				stream.Write(data, 0, data.Length);
			}

			/// <summary>
			/// Required when writing. Serialize throws if it is null.
			/// </summary>
			public GroupInfo JoinGroup {get;set;}
			/// <summary>
			/// The three record lists each hold complete Response messages, in the order they were
			/// read or will be written.
			/// </summary>
			public List<Response> ChatRecordList {get;set;}
			public List<Response> DonationRecordList {get;set;}
			public List<Response> ServerMessageRecordList {get;set;}
			public List<ReceiveDonationInfo> ReceiveDonationList {get;set;}
			/// <summary>
			/// Each value is read and written as a plain varint under field 13.
			/// </summary>
			public List<ulong> OnUserNoList {get;set;}

		}

		[global::System.Serializable]
		public partial class Chatting {
			public Chatting() {
			}

			public static Response.Chatting Deserialize(Stream stream)
			{
				var instance = new Response.Chatting();
				Deserialize(stream, instance);
				return instance;
			}

			public static Response.Chatting DeserializeLengthDelimited(Stream stream)
			{
				Response.Chatting instance = new Response.Chatting();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static Response.Chatting DeserializeLength(Stream stream, int length)
			{
				Response.Chatting instance = new Response.Chatting();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static Response.Chatting Deserialize(byte[] buffer)
			{
				var instance = new Response.Chatting();
				using(var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static Response.Chatting Deserialize(byte[] buffer, Response.Chatting instance)
			{
				using(var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Reads fields until end of stream. Scalar fields are overwritten by each new
			/// occurrence, so the last value wins, while Sender and ReceiveGroup merge into
			/// existing objects.
			/// </summary>
			public static Response.Chatting Deserialize(Stream stream, Response.Chatting instance)
			{
				while(true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
				switch(keyByte)
				{
					// 10 is field 1 with wire type 2. Sender is read with its length prefix and
					// merged if already set.
					case 10:
						if(instance.Sender == null)
							instance.Sender = User.DeserializeLengthDelimited(stream);
						else
							User.DeserializeLengthDelimited(stream, instance.Sender);
						continue;
					case 18:
						// 18 is field 2. ReceiveGroup follows the same create-or-merge rule as
						// Sender.
						if(instance.ReceiveGroup == null)
							instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
						else
							GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
						continue;
					case 34:
						// 34 is field 4 with wire type 2. ReadString reads a length and then that
						// many bytes of text.
						instance.Message = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 40:
						// 40 is field 5 with wire type 0, a single varint.
						instance.Sequence = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
		 			default:
						// Unknown field
						SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if(field == 0)
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						else
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
					}
				}
				return instance;
			}

			/// <summary>
			/// Read an embedded message field value from the stream
			/// </summary>
			public static Response.Chatting DeserializeLengthDelimited(Stream stream, Response.Chatting instance)
			{
				// Reads a varint length and stops after that many bytes. The stream must support
				// Position.
				long length = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				long limit = stream.Position + length;
				while(true)
				{
					if(stream.Position >= limit)
						if(stream.Position == limit)
							break;
						else
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					// A key byte must exist while the position is still inside the declared
					// length, so an early end of stream throws.
					int keyByte = stream.ReadByte();
					if(keyByte == -1)
						throw new System.IO.EndOfStreamException();
				switch(keyByte)
				{
					case 10:
						if(instance.Sender == null)
							instance.Sender = User.DeserializeLengthDelimited(stream);
						else
							User.DeserializeLengthDelimited(stream, instance.Sender);
						continue;
					case 18:
						if(instance.ReceiveGroup == null)
							instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
						else
							GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
						continue;
					case 34:
						instance.Message = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 40:
						instance.Sequence = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
		 			default:
						// Unknown field
						SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if(field == 0)
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						else
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
					}
				}
				return instance;
			}

			/// <summary>
			/// Read an embedded message value from the stream
			/// </summary>
			public static Response.Chatting DeserializeLength(Stream stream, int length, Response.Chatting instance)
			{
				// The caller gives the length, so no prefix is read. The same limit checks then
				// apply.
				long limit = stream.Position + length;
				while(true)
				{
					if(stream.Position >= limit)
						if(stream.Position == limit)
							break;
						else
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
					int keyByte = stream.ReadByte();
					if(keyByte == -1)
						throw new System.IO.EndOfStreamException();
				switch(keyByte)
				{
					case 10:
						if(instance.Sender == null)
							instance.Sender = User.DeserializeLengthDelimited(stream);
						else
							User.DeserializeLengthDelimited(stream, instance.Sender);
						continue;
					case 18:
						if(instance.ReceiveGroup == null)
							instance.ReceiveGroup = GroupInfo.DeserializeLengthDelimited(stream);
						else
							GroupInfo.DeserializeLengthDelimited(stream, instance.ReceiveGroup);
						continue;
					case 34:
						instance.Message = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 40:
						instance.Sequence = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
		 			default:
						// Unknown field
						SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if(field == 0)
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						else
							SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
					}
				}
				return instance;
			}
		}
	}

}

#pragma warning restore 1591, 0612, 3021
