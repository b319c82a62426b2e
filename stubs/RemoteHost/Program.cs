// Stand-in for a remote runtime host: on 127.0.0.1 at the port given on the command line it takes
// cleartext HTTP/2 POSTs and WebSocket messages (WebSocket over HTTP/2) and answers each with
// Receiver.SendCommand, with the request headers in ExecutionResultContextRegistry.
using System.Net;
using System.Net.WebSockets;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Priretro.Netcore.Core;
using Priretro.Netcore.Plugins.ExecutionContexts;

var builder = WebApplication.CreateSlimBuilder();
builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, int.Parse(args[0]), listen => listen.Protocols = HttpProtocols.Http2));
var app = builder.Build();
app.UseWebSockets();
app.Run(async context =>
{
    var webSocket = context.WebSockets.IsWebSocketRequest ? await context.WebSockets.AcceptWebSocketAsync() : null;
    using var message = new MemoryStream();
    await (webSocket == null ? context.Request.Body : WebSocketStream.CreateReadableMessageStream(webSocket)).CopyToAsync(message);
    foreach (var header in context.Request.Headers)
    {
        ExecutionResultContextRegistry.Values[header.Key] = header.Value.ToString();
    }

    var response = Receiver.SendCommand(message.ToArray());
    if (webSocket == null)
    {
        await context.Response.Body.WriteAsync(response);
        return;
    }

    await webSocket.SendAsync(response, WebSocketMessageType.Binary, true, default);
    await webSocket.CloseAsync(WebSocketCloseStatus.NormalClosure, null, default);
});
app.Run();
