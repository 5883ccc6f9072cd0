// Stands in for BestHTTP's Socket.IO Packet: one received event with its arguments and binary attachments.
using System.Collections.Generic;

namespace BestHTTP.SocketIO
{
    public class Packet
    {
        /// <summary>
        /// The event's name, the first item of its JSON array; null for connect, disconnect and error.
        /// </summary>
        public string EventName { get; internal set; }

        /// <summary>
        /// The event's arguments after the name, parsed as JsonFx.Json.JsonReader.Deserialize parses
        /// (an object is a Dictionary&lt;string, object&gt;). A binary argument stays its
        /// {"_placeholder":true,"num":n} dictionary; its bytes are Attachments[n].
        /// </summary>
        public object[] DecodedArgs { get; internal set; }

        public List<byte[]> Attachments { get; internal set; }

        internal int AttachmentCount;

        internal Packet()
        {
            DecodedArgs = new object[0];
            Attachments = new List<byte[]>();
        }
    }
}
