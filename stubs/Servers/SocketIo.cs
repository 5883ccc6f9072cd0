// Stand-in for the Socket.IO side of the message and matchmaking servers: Engine.IO v4 / Socket.IO v5 over a
// websocket only, the wire of the client replacement (stubs/Plugins/BestHTTP/SocketIO/SocketManager.cs). The server
// opens with "0{sid,...}", answers the client's "40" with "40{sid}", then checks the session that the query's
// userno and key name: a refused one gets 42["serverError",{"code":N}] and "41", an accepted one
// 42["connectSuccess"]. A binary event is "45<n>-[name,{"_placeholder":true,"num":0}...]" then n raw binary
// frames; only the first attachment is read, as the client does. No pings: the client never times a link out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Servers
{
    // One client link and the user it logged in as.
    public class SioClient
    {
        public User User;
        readonly WebSocket _ws;
        readonly object _sendLock = new object();

        public SioClient(WebSocket ws) { _ws = ws; }

        public long UserNo => User.UserNo;

        public void Emit(string name, object arg = null) =>
            Send("42" + JsonSerializer.Serialize(arg == null ? new object[] { name } : new object[] { name, arg }), null);

        // The protobuf bytes as the one attachment of a "binaryEvent".
        public void EmitBinary(byte[] bytes) => Send("451-[\"binaryEvent\",{\"_placeholder\":true,\"num\":0}]", bytes);

        internal void Send(string text, byte[] attachment)
        {
            // The text frame and its attachment go out with no other frame between them. A link
            // that has gone down drops the write; its reading side ends the session.
            lock (_sendLock)
            {
                try
                {
                    _ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
                    if (attachment != null)
                        _ws.SendAsync(new ArraySegment<byte>(attachment), WebSocketMessageType.Binary, true, CancellationToken.None).Wait();
                }
                catch (Exception)
                {
                }
            }
        }
    }

    public static class SocketIo
    {
        // Serves one websocket upgrade until the link closes. The callbacks run under Store.Lock.
        public static async Task Serve(HttpContext ctx, Action<SioClient> onOpen, Action<SioClient, byte[]> onBinary, Action<SioClient> onClose)
        {
            if (!ctx.WebSockets.IsWebSocketRequest)
            {
                ctx.Response.StatusCode = 400;
                return;
            }
            WebSocket ws = await ctx.WebSockets.AcceptWebSocketAsync();
            var client = new SioClient(ws);
            string sid = Store.NewKey();
            client.Send("0{\"sid\":\"" + sid + "\",\"upgrades\":[],\"pingInterval\":25000,\"pingTimeout\":20000,\"maxPayload\":1000000}", null);

            var buffer = new byte[8192];
            var message = new MemoryStream();
            int attachments = 0, due = 0;
            try
            {
                while (true)
                {
                    WebSocketReceiveResult r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (r.MessageType == WebSocketMessageType.Close) break;
                    message.Write(buffer, 0, r.Count);
                    if (!r.EndOfMessage) continue;
                    byte[] data = message.ToArray();
                    message.SetLength(0);

                    if (r.MessageType == WebSocketMessageType.Binary)
                    {
                        if (due > 0 && due-- == attachments)
                            Run(() => onBinary(client, data));
                        continue;
                    }
                    string text = Encoding.UTF8.GetString(data);
                    if (text == "2") client.Send("3", null);
                    else if (text.StartsWith("41") || text == "1") break;
                    else if (text.StartsWith("40") && client.User == null)
                    {
                        client.Send("40{\"sid\":\"" + sid + "\"}", null);
                        if (!LogIn(client, ctx.Request.Query["userno"], ctx.Request.Query["key"])) break;
                        Run(() => onOpen(client));
                    }
                    else if (text.StartsWith("45") && client.User != null)
                    {
                        attachments = due = int.Parse(text.Substring(2, text.IndexOf('-') - 2));
                    }
                }
            }
            catch (Exception)
            {
                // The client went away without a close frame.
            }
            if (client.User != null) Run(() => onClose(client));
            try
            {
                await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
            }
            catch (Exception)
            {
            }
        }

        // The same key check as every game request (Store.CheckKey), its refusal sent as serverError.
        static bool LogIn(SioClient client, string userNo, string key)
        {
            var query = new Dictionary<string, string> { ["userNo"] = userNo, ["key"] = key };
            var req = new Req { Body = JsonSerializer.SerializeToElement(query) };
            try
            {
                lock (Store.Lock) client.User = Store.CheckKey(req);
            }
            catch (ApiError e)
            {
                client.Emit("serverError", new { code = (int)e.Code });
                client.Send("41", null);
                return false;
            }
            client.Emit("connectSuccess");
            return true;
        }

        static void Run(Action a)
        {
            try
            {
                lock (Store.Lock) a();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[Servers] Socket.IO: " + e);
            }
        }
    }
}
