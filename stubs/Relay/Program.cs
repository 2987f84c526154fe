// Stand-in for the relay server: the console start; players are typed as lines.
using System;

namespace Relay {

    /// <summary>
    /// Relay PORT, then lines "join ROOM NAME" and "say ROOM NAME JSON"; prints what the host sends.
    /// </summary>
    public static class Program {
        public static void Main(string[] args) {
            var relay = new RelayServer();
            int port = relay.Start(int.Parse(args[0]));
            Console.WriteLine("[relay] listening on ws://127.0.0.1:" + port + "/");
            string line;
            while ((line = Console.ReadLine()) != null) {
                string[] parts = line.Trim().Split(new[] { ' ' }, 4);
                if (parts.Length >= 3 && parts[0] == "join" && int.TryParse(parts[1], out int room)) {
                    Console.WriteLine(relay.Join(room, parts[2]) ? "[relay] joined" : "[relay] refused");
                } else if (parts.Length == 4 && parts[0] == "say" && int.TryParse(parts[1], out room)) {
                    Console.WriteLine(relay.Say(room, parts[2], parts[3]) ? "[relay] sent" : "[relay] no such room");
                } else if (line.Trim() != "") {
                    Console.WriteLine("[relay] type: join ROOM NAME | say ROOM NAME JSON");
                }
            }
            relay.Stop();
        }
    }
}
