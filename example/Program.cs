// Sends GetType and InvokeStaticMethod through Interpreter.Execute in memory and, given the stand-in
// host's address (host:port), over WebSocket and HTTP/2; prints the responses.
using Priretro.Netcore.Core.Interpreters;
using Priretro.Netcore.Utils;
using Priretro.Netcore.Utils.ConnectionData;

var channels = new List<IConnectionData> { new InMemoryConnectionData() };
if (args.Length > 0)
{
    channels.Add(new WsConnectionData($"ws://{args[0]}/"));
    channels.Add(new Http2ConnectionData($"http://{args[0]}/"));
}

var math = new Command(RuntimeName.CNode, CommandType.GetType, "System.Math");
foreach (var channel in channels)
{
    Console.WriteLine(channel.ConnectionType);
    Console.WriteLine(Interpreter.Execute(Guid.Empty, math, channel));
    Console.WriteLine(Interpreter.Execute(Guid.Empty, new Command(RuntimeName.CNode, CommandType.InvokeStaticMethod, math, "Max", 3, 7), channel));
}
