// Stands in for the game server's process: `--port` (default 7777), `--min-version`; console lines go to Command.
using System;
using System.Threading;
using Server;

int port = 7777;
string minVersion = null;
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--port") port = int.Parse(args[i + 1]);
    else if (args[i] == "--min-version") minVersion = args[i + 1];
}
var server = new GameServer(port, minVersion);
server.Start();
Console.WriteLine("listening on 127.0.0.1:" + port);
string line;
while ((line = Console.ReadLine()) != null)
{
    // A line that fails says why; the server goes on.
    try { Console.WriteLine(server.Command(line)); }
    catch (Exception e) { server.Print(line + ": " + e); }
}
Thread.Sleep(Timeout.Infinite);
