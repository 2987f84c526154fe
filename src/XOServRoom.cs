using UnityEngine;
using System;
using WebSocketSharp;
using Json.Net;
using System.Threading.Tasks;
using System.Threading;

public class XOServRoom {
    private static readonly string NAME = "host";
    private static readonly string URL = Environment.GetEnvironmentVariable("XOSERV_URL") ?? "wss://relay.example/production";
    private readonly WebSocket client;
    private readonly string gameCode;
    private readonly Action<int> onRoomCreated;
    private readonly Action<string, string> onNewMessageRelay;
    private readonly Action<string> onNewJoinRelay;
    private readonly Action onUnrecoverableError;
    private readonly int gameVersion;
    private readonly int maxMembers;
    private Timer timer;

    public XOServRoom(int maxMembers, Action<int> onRoomCreated, Action<string, string> onNewMessageRelay, Action<string> onNewJoinRelay, Action onUnrecoverableError) : this("testgame", -1, maxMembers, onRoomCreated, onNewMessageRelay, onNewJoinRelay, onUnrecoverableError) {

    }

    private int roomID = -1;
    private string rejoinKey = "";

    private bool disconnectIsUnplanned = true;

    public XOServRoom(string gameCode, int gameVersion, int maxMembers, Action<int> onRoomCreated, Action<string, string> onNewMessageRelay, Action<string> onNewJoinRelay, Action onUnrecoverableError) {
        this.gameCode = gameCode;
        this.gameVersion = gameVersion;
        this.maxMembers = maxMembers;
        this.onRoomCreated = onRoomCreated;
        this.onNewMessageRelay = onNewMessageRelay;
        this.onNewJoinRelay = onNewJoinRelay;
        this.onUnrecoverableError = onUnrecoverableError;
        this.client = new WebSocket(URL);
        client.OnClose += ServerDisconnected;
        client.OnOpen += ServerConnected;
        client.OnMessage += MessageReceived;
        client.ConnectAsync();
    }

    public void SendMessage(string message) {
        if (roomID == -1) {
            return;
        }
        string payload = JsonNet.Serialize(new MessageRequest(roomID, NAME, rejoinKey, message));
        sendAWS(payload);
    }

    public void CloseRoom() {
        sendAWS(JsonNet.Serialize(new CommonRequest("CLOSE_ROOM", roomID, NAME, rejoinKey)));
    }

    public void OpenRoom() {
        sendAWS(JsonNet.Serialize(new CommonRequest("OPEN_ROOM", roomID, NAME, rejoinKey)));
    }

    public Task Destroy() {
        disconnectIsUnplanned = false;
        var task = new Task(() => {
            if (client.IsAlive) {
                if (roomID != -1) {
                    sendAWS(JsonNet.Serialize(new CommonRequest("DESTROY_ROOM", roomID, NAME, rejoinKey)), (b) => { client.Close(); });

                } else {
                    client.Close();
                }
            }
            timer?.Dispose();
        });
        task.Start();
        return task;
    }

    public void RemovePlayer(string toRemove) {
        sendAWS(JsonNet.Serialize(new RemoveRequest(roomID, NAME, rejoinKey, toRemove)));
    }

    private void MessageReceived(System.Object sender, MessageEventArgs args) {
        string json = Decrypt(args.Data);
        GenericPayload generic = JsonNet.Deserialize<GenericPayload>(json);
        if (generic.type == "ROOM_CREATED") {
            RoomCreated response = JsonNet.Deserialize<RoomCreated>(json);
            roomID = response.body.roomID;
            rejoinKey = response.body.rejoinKey;
            onRoomCreated.Invoke(roomID);
        } else if (generic.type == "MESSAGE_RELAY") {
            MessageRelay response = JsonNet.Deserialize<MessageRelay>(json);
            onNewMessageRelay.Invoke(response.body.name, response.body.message);
        } else if (generic.type == "JOIN_RELAY") {
            JoinRelay response = JsonNet.Deserialize<JoinRelay>(json);
            onNewJoinRelay.Invoke(response.body.name);
        } else if (generic.type == "ERROR") {
            Error response = JsonNet.Deserialize<Error>(json);
            Debug.Log("[XOSERV] Received ERROR from server: "+response.body.error);
            onUnrecoverableError.Invoke();
            Destroy();
        } else if (generic.type == "MESSAGE_ACK" || generic.type == "ROOM_OP_ACK" || generic.type == "REMOVE_ACK" || generic.type == "PING_ACK") {
        } else {
            Debug.Log("[XOSERV] Unrecognized payload type " + generic.type);
        }
    }

    private void sendAWS(string message) {
        sendAWS(message, (_) => { });
    }

    private void sendAWS(string message, Action<bool> onComplete) {
        if (client.ReadyState != WebSocketState.Open) {
            return;
        }
        client.SendAsync(JsonNet.Serialize(new AWSRequest(Encrypt(message))), onComplete);
    }

    private void ServerConnected(System.Object sender, EventArgs args) {
        sendAWS(JsonNet.Serialize(new CreateRequest(NAME, gameCode, gameVersion, maxMembers)));
        timer = new Timer((_) => {
            if (!client.IsAlive && !client.IsAlive) {
                Debug.Log("[XOSERV] Connection Died");
                onUnrecoverableError.Invoke();
            } else {
                timer.Change(5000, Timeout.Infinite);
            }
        }, null, 5000, Timeout.Infinite);
    }

    private void ServerDisconnected(System.Object sender, EventArgs args) {
        if (disconnectIsUnplanned) {
            Debug.Log("[XOSERV] Disconnected");
            onUnrecoverableError.Invoke();
            timer?.Dispose();
        }
    }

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

    //---------- Server Request Definitions ------------

    private class GenericPayload {
        public string type;
        public object body;
    }

    //Server -> Client
    private class RoomCreated {
        public string type;
        public Body body;

        public class Body {
            public int roomID;
            public string rejoinKey;
        }
    }

    private class MessageRelay {
        public string type;
        public Body body;

        public class Body {
            public string name;
            public int roomID;
            public string message;
        }
    }

    private class JoinRelay {

        public string type;
        public Body body;

        public class Body {
            public string name;
        }
    }

    private class Error {
        public string type;
        public Body body;

        public class Body {
            public string error;
        }
    }

    //Client -> Server

    private class AWSRequest {
        public string action;
        public string data;

        public AWSRequest(string data) {
            this.action = "sendmessage";
            this.data = data;
        }
    }

    private class CreateRequest {
        public string type;
        public Body body;

        public CreateRequest(string name, string gameCode, int gameVersion, int maxMembers) {
            this.type = "CREATE_ROOM";
            this.body = new Body();
            this.body.name = name;
            this.body.gameCode = gameCode;
            this.body.gameVersion = gameVersion;
            this.body.maxMembers = maxMembers;
        }

        public class Body {
            public string name;
            public string gameCode;
            public int gameVersion;
            public int maxMembers;
        }
    }

    private class CommonRequest {
        public string type;
        public Body body;

        public CommonRequest(string type, int roomID, string name, string rejoinKey) {
            this.type = type;
            this.body = new Body();
            this.body.roomID = roomID;
            this.body.name = name;
            this.body.rejoinKey = rejoinKey;
        }

        public class Body {
            public int roomID;
            public string name;
            public string rejoinKey;
        }
    }

    private class MessageRequest {
        public string type;
        public Body body;

        public MessageRequest(int roomID, string name, string rejoinKey, string message) {
            this.type = "MESSAGE";
            this.body = new Body();
            this.body.roomID = roomID;
            this.body.name = name;
            this.body.rejoinKey = rejoinKey;
            this.body.message = message;
        }

        public class Body {
            public int roomID;
            public string name;
            public string rejoinKey;
            public string message;
        }
    }

    private class RemoveRequest {
        public string type;
        public Body body;

        public RemoveRequest(int roomID, string name, string rejoinKey, string toRemove) {
            this.type = "REMOVE";
            this.body = new Body();
            this.body.roomID = roomID;
            this.body.name = name;
            this.body.rejoinKey = rejoinKey;
            this.body.toRemove = toRemove;
        }

        public class Body {
            public int roomID;
            public string name;
            public string rejoinKey;
            public string toRemove;
        }
    }

}
