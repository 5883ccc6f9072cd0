using System;
using SilentOrbit.ProtocolBuffers;
using System.Collections.Generic;
using System.IO;

namespace MessageProtocol
{
    public partial class Response
    {
        public partial class IndividualDonationUpdate
        {
            /// <summary>
            /// Writes fields as protobuf tag bytes (field number shifted left 3, OR wire type)
            /// followed by the value; required strings and the group throw ArgumentNullException
            /// before their tag is written, so a failure can leave a partly written stream.
            /// </summary>
            public static void Serialize(global::System.IO.Stream stream, Response.IndividualDonationUpdate instance)
            {
                // A pooled MemoryStream used to measure nested messages before their length prefix
                // is written; it is only returned to the pool at the end, so an exception thrown
                // on the way never returns it.
                MemoryStream msField = ProtocolParser.Stack.Pop();
                stream.WriteByte((byte)8);
                ProtocolParser.WriteUInt32(stream, (uint)instance.DonationType);

                if (instance.ReceiveGroup == null)
                    throw new ArgumentNullException("ReceiveGroup", "Required by proto specification.");
                stream.WriteByte((byte)18);
                // Reset the pooled buffer, because it may still hold bytes from an earlier
                // message.
                msField.SetLength(0);
                GroupInfo.Serialize(msField, instance.ReceiveGroup);
                uint keyField_size = (uint)msField.Length;
                ProtocolParser.WriteUInt32(stream, keyField_size);
                // GetBuffer returns the whole backing array, which can be longer than the content,
                // so only the measured length is copied.
                stream.Write(msField.GetBuffer(), 0, (int)keyField_size);
                stream.WriteByte((byte)24);
                ProtocolParser.WriteUInt64(stream, instance.DonationRegisterUserNo);
                if (instance.DonationRegisterUserNick == null)
                    throw new ArgumentNullException("DonationRegisterUserNick", "Required by proto specification.");
                stream.WriteByte((byte)34);
                ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.DonationRegisterUserNick));
                if (instance.DonationRegisterUserId == null)
                    throw new ArgumentNullException("DonationRegisterUserId", "Required by proto specification.");
                // Tag 50 is field 6, written before field 5 (tag 40); protobuf readers accept
                // fields in any order.
                stream.WriteByte((byte)50);
                ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.DonationRegisterUserId));
                stream.WriteByte((byte)40);
                ProtocolParser.WriteUInt64(stream, instance.Sequence);
                stream.WriteByte((byte)56);
                // Times are signed longs cast to ulong, so a negative value becomes a ten-byte
                // varint.
                ProtocolParser.WriteUInt64(stream, (ulong)instance.RegisterTime);
                stream.WriteByte((byte)64);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.RemainingTime);
                stream.WriteByte((byte)72);
                ProtocolParser.WriteUInt64(stream, (ulong)instance.EndTime);
                if (instance.ChattingMessage == null)
                    throw new ArgumentNullException("ChattingMessage", "Required by proto specification.");
                // Field numbers from 16 up need two varint bytes: 162,1 is (20<<3)|2 = 162, which
                // is field 20, length-delimited.
                stream.WriteByte((byte)162);
                stream.WriteByte((byte)1);
                ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.ChattingMessage));
                stream.WriteByte((byte)168);
                stream.WriteByte((byte)1);
                ProtocolParser.WriteUInt32(stream, (uint)instance.DonationCardTableNo);
                stream.WriteByte((byte)184);
                stream.WriteByte((byte)1);
                ProtocolParser.WriteUInt32(stream, (uint)instance.DonationCardQuantity);
                stream.WriteByte((byte)192);
                stream.WriteByte((byte)1);
                ProtocolParser.WriteUInt32(stream, (uint)instance.DonationCardLimitQuantity);
                // 176,1 is field 22, written after field 24 (192,1); order on the wire does not
                // matter to the reader.
                stream.WriteByte((byte)176);
                stream.WriteByte((byte)1);
                ProtocolParser.WriteUInt32(stream, (uint)instance.ReceiverCardNo);
                stream.WriteByte((byte)200);
                stream.WriteByte((byte)1);
                ProtocolParser.WriteUInt32(stream, (uint)instance.ReceiverCardQuantity);
                // A null list is written as no entries, the same as an empty list.
                if (instance.DonationProgressList != null)
                    foreach (var DonationProgressList_item in instance.DonationProgressList)
                    {
                        stream.WriteByte((byte)210);
                        stream.WriteByte((byte)1);
                        msField.SetLength(0);
                        DonationProgress.Serialize(msField, DonationProgressList_item);
                        uint DonationProgressList_item_size = (uint)msField.Length;
                        ProtocolParser.WriteUInt32(stream, DonationProgressList_item_size);
                        stream.Write(msField.GetBuffer(), 0, (int)DonationProgressList_item_size);
                    }

                ProtocolParser.Stack.Push(msField);
            }

            /// <summary>
            /// Builds a fresh stream, so the returned array holds only this message.
            /// </summary>
            public static byte[] SerializeToBytes(Response.IndividualDonationUpdate instance)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    Response.IndividualDonationUpdate.Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            /// <summary>
            /// Prefixes the message with its byte count as a varint, so several messages can share
            /// one stream.
            /// </summary>
            public static void SerializeLengthDelimited(Stream stream, Response.IndividualDonationUpdate instance)
            {
                var data = Response.IndividualDonationUpdate.SerializeToBytes(instance);
                ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }
#if SECOND_COPY // the same 16 properties stand in Response.ChangeNickname.IndividualDonationUpdate.cs, which is built

            /// <summary>
            /// UInt32
            /// </summary>
            public uint DonationType { get; set; }

            /// <summary>
            /// GroupInfo
            /// </summary>
            public GroupInfo ReceiveGroup { get; set; }

            /// <summary>
            /// UInt64
            /// </summary>
            public ulong DonationRegisterUserNo { get; set; }

            /// <summary>
            /// String
            /// </summary>
            public string DonationRegisterUserNick { get; set; }

            /// <summary>
            /// String
            /// </summary>
            public string DonationRegisterUserId { get; set; }

            /// <summary>
            /// UInt64
            /// </summary>
            public ulong Sequence { get; set; }

            /// <summary>
            /// UInt64
            /// </summary>
            public long RegisterTime { get; set; }

            /// <summary>
            /// UInt64
            /// </summary>
            public long RemainingTime { get; set; }

            /// <summary>
            /// UInt64
            /// </summary>
            public long EndTime { get; set; }

            /// <summary>
            /// String
            /// </summary>
            public string ChattingMessage { get; set; }

            /// <summary>
            /// UInt32
            /// </summary>
            public uint DonationCardTableNo { get; set; }

            /// <summary>
            /// UInt32
            /// </summary>
            public uint DonationCardQuantity { get; set; }

            /// <summary>
            /// UInt32
            /// </summary>
            public uint DonationCardLimitQuantity { get; set; }

            /// <summary>
            /// UInt32
            /// </summary>
            public uint ReceiverCardNo { get; set; }

            /// <summary>
            /// UInt32
            /// </summary>
            public uint ReceiverCardQuantity { get; set; }

            /// <summary>
            /// List<DonationProgress>
            /// </summary>
            public List<DonationProgress> DonationProgressList { get; set; }
#endif
        }
    }
}
