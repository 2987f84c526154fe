// Stand-in for the relay server: rooms on 127.0.0.1 speaking what XOServRoom sends and reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace Relay {

    /// <summary>
    /// The relay: the host creates a room and sends to it; players join and say things to the host.
    /// </summary>
    public class RelayServer {
        private readonly Dictionary<int, Room> rooms = new Dictionary<int, Room>();
        private readonly Random random = new Random();
        private WebSocketServer server;

        /// <summary>
        /// Listens on ws://127.0.0.1:port/ (a free port when 0) and returns the port.
        /// </summary>
        public int Start(int port) {
            if (port == 0) {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint) probe.LocalEndpoint).Port;
                probe.Stop();
            }
            server = new WebSocketServer(IPAddress.Loopback, port);
            // no sweeping: a host that is slow to answer a ping keeps its room, as on the real relay
            server.KeepClean = false;
            server.AddWebSocketService<HostSession>("/", s => s.relay = this);
            server.Start();
            return port;
        }

        public void Stop() {
            server.Stop();
        }

        /// <summary>
        /// The rooms that exist now.
        /// </summary>
        public int[] Rooms() {
            lock (rooms) {
                return rooms.Keys.ToArray();
            }
        }

        /// <summary>
        /// What the host has sent to a room so far.
        /// </summary>
        public string[] SentTo(int roomID) {
            lock (rooms) {
                return rooms.TryGetValue(roomID, out Room room) ? room.sent.ToArray() : new string[0];
            }
        }

        /// <summary>
        /// A player joins a room; refused when the room is missing, closed to new names or full.
        /// </summary>
        public bool Join(int roomID, string name) {
            lock (rooms) {
                if (!rooms.TryGetValue(roomID, out Room room)) {
                    return false;
                }
                if (!room.members.Contains(name)) {
                    if (!room.open || room.members.Count >= room.maxMembers) {
                        return false;
                    }
                    room.members.Add(name);
                }
                room.host.Push(Payload("JOIN_RELAY", new { name }));
                return true;
            }
        }

        /// <summary>
        /// A player's message to the host of a room.
        /// </summary>
        public bool Say(int roomID, string name, string message) {
            lock (rooms) {
                if (!rooms.TryGetValue(roomID, out Room room)) {
                    return false;
                }
                room.host.Push(Payload("MESSAGE_RELAY", new { name, roomID, message }));
                return true;
            }
        }

        /// <summary>
        /// Closes the host's connection to a room, as a dropped network would.
        /// </summary>
        public void DropHost(int roomID) {
            HostSession host;
            lock (rooms) {
                host = rooms[roomID].host;
            }
            host.Drop();
        }

        private void Received(HostSession host, string frame) {
            JObject request = JObject.Parse(Decrypt((string) JObject.Parse(frame)["data"]));
            string type = (string) request["type"];
            JObject body = (JObject) request["body"];
            lock (rooms) {
                if (type == "CREATE_ROOM") {
                    int roomID;
                    do {
                        roomID = random.Next(1000, 10000);
                    } while (rooms.ContainsKey(roomID));
                    var room = new Room { host = host, maxMembers = (int) body["maxMembers"], rejoinKey = Guid.NewGuid().ToString("N") };
                    rooms[roomID] = room;
                    Console.WriteLine("[relay] room " + roomID + " created");
                    host.Push(Payload("ROOM_CREATED", new { roomID, room.rejoinKey }));
                    return;
                }
                int id = (int) body["roomID"];
                if (!rooms.TryGetValue(id, out Room target) || target.rejoinKey != (string) body["rejoinKey"]) {
                    host.Push(Payload("ERROR", new { error = "wrong room or key" }));
                    return;
                }
                if (type == "MESSAGE") {
                    string message = (string) body["message"];
                    target.sent.Add(message);
                    Console.WriteLine("[" + id + "] " + message);
                    host.Push(Payload("MESSAGE_ACK", new { }));
                } else if (type == "OPEN_ROOM" || type == "CLOSE_ROOM") {
                    target.open = type == "OPEN_ROOM";
                    host.Push(Payload("ROOM_OP_ACK", new { }));
                } else if (type == "DESTROY_ROOM") {
                    rooms.Remove(id);
                    Console.WriteLine("[relay] room " + id + " destroyed");
                    host.Push(Payload("ROOM_OP_ACK", new { }));
                } else if (type == "REMOVE") {
                    target.members.Remove((string) body["toRemove"]);
                    host.Push(Payload("REMOVE_ACK", new { }));
                } else {
                    host.Push(Payload("ERROR", new { error = "unknown request " + type }));
                }
            }
        }

        /// <summary>
        /// A host that is gone takes its rooms with it (WebSocketSharp drops the messages still queued
        /// when a close arrives, so a DESTROY_ROOM sent just before the close may never be read).
        /// </summary>
        private void Closed(HostSession host) {
            lock (rooms) {
                foreach (int id in rooms.Where(pair => pair.Value.host == host).Select(pair => pair.Key).ToList()) {
                    rooms.Remove(id);
                }
            }
        }

        private static string Payload(string type, object body) {
            return Encrypt(JsonConvert.SerializeObject(new { type, body }));
        }

        // The cipher of XOServRoom, which both ends of the protocol share.
        private static string GetMagic() {
            string generated = "";
            for (int x = -12; x < 8; x++) {
                if (x % 8 == 2) continue;
                for (int y = -9; y < 13; y++) {
                    if (x % 3 == 0 && (y * x) % 3 == 0) {
                        generated += (int) (Math.Floor(10 * Math.Cos(x) * 10 * Math.Sin(y)));
                    }
                }
            }
            return generated;
        }

        private static string Encrypt(string message) {
            string magic = GetMagic();
            string retval = "";
            for (int i = 0; i < message.Length; i++) {
                retval += "" + (char)((message[i] + magic[i%magic.Length]) % 256);
            }
            return Uri.EscapeDataString(retval);
        }

        private static string Decrypt(string message) {
            message = Uri.UnescapeDataString(message);
            string magic = GetMagic();
            string retval = "";
            for (int i = 0; i < message.Length; i++) {
                retval += "" + (char)(((message[i] - magic[i%magic.Length])+256) % 256);
            }
            return retval;
        }

        private class Room {
            public HostSession host;
            public string rejoinKey;
            public int maxMembers;
            public bool open = true;
            public readonly List<string> members = new List<string>();
            public readonly List<string> sent = new List<string>();
        }

        /// <summary>
        /// One host connection.
        /// </summary>
        private class HostSession : WebSocketBehavior {
            public RelayServer relay;

            protected override void OnMessage(MessageEventArgs e) {
                relay.Received(this, e.Data);
            }

            protected override void OnClose(CloseEventArgs e) {
                relay.Closed(this);
            }

            public void Push(string data) {
                if (State == WebSocketState.Open) {
                    Send(data);
                }
            }

            public void Drop() {
                Sessions.CloseSession(ID);
            }
        }
    }
}
