/*
 * Opens a new WebSocket over HTTP/2 for each call, sends the bytes as one binary message, and
 * copies the readable message stream that comes back into a byte array.
 */
using System.Net;
using System.Net.WebSockets;
using Priretro.Netcore.Utils.ConnectionData;

namespace Priretro.Netcore.Core.WebSocketClient;

/// <summary>
/// Sends a serialized command over WebSocket on HTTP/2, with the connection's headers.
/// </summary>
public static class WebSocketClient
{
    public static byte[] SendMessage(WsConnectionData connectionData, byte[] message)
    {
        using var webSocket = new ClientWebSocket();
        webSocket.Options.HttpVersion = HttpVersion.Version20;
        // RequestVersionExact makes the connection fail rather than use an HTTP/1.1 upgrade.
        webSocket.Options.HttpVersionPolicy = HttpVersionPolicy.RequestVersionExact;
        foreach (var header in connectionData.GetHeaders())
        {
            webSocket.Options.SetRequestHeader(header.Key, header.Value);
        }

        // Connecting over HTTP/2 needs an explicit invoker; a new handler for each call means
        // connections are not reused.
        using var invoker = new HttpMessageInvoker(new SocketsHttpHandler());
        webSocket.ConnectAsync(new Uri(connectionData.Hostname), invoker, default).GetAwaiter().GetResult();
        // endOfMessage true sends the whole command as one message.
        webSocket.SendAsync(message, WebSocketMessageType.Binary, true, default).GetAwaiter().GetResult();
        using var response = new MemoryStream();
        WebSocketStream.CreateReadableMessageStream(webSocket).CopyTo(response);
        return response.ToArray();
    }
}
