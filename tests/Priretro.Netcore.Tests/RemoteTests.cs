/*
 * Starts the RemoteHost entry point once, on a background thread at a free loopback port, then
 * sends commands to it over WebSocket and HTTP/2 with an X-Trace header and checks the answers.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Priretro.Netcore.Utils.ConnectionData;

namespace Priretro.Netcore.Tests;

public class RemoteTests
{
    private static readonly Lazy<int> Port = new Lazy<int>(() =>
    {
        // Binding to port 0 lets the system pick a free port, which is released again before the
        // host takes it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        new Thread(() => Assembly.Load("RemoteHost").EntryPoint!.Invoke(null, new object[] { new[] { port.ToString() } })) { IsBackground = true }.Start();
        // Gives the host up to ten seconds to start listening.
        SpinWait.SpinUntil(() => IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(e => e.Port == port), 10000);
        return port;
    });

    [Theory]
    [InlineData("ws")]
    [InlineData("http")]
    public void CommandsGoToTheRemoteHost(string scheme)
    {
        var url = $"{scheme}://127.0.0.1:{Port.Value}/";
        IConnectionData connection = scheme == "ws" ? new WsConnectionData(url) : new Http2ConnectionData(url);
        connection.GetHeaders()["X-Trace"] = scheme;
        // HTTP/2 carries header names in lowercase, so the host stores X-Trace as x-trace.
        Assert.Equal(scheme, Send(C(InvokeStaticMethod, ProbeType, "Header", "x-trace"), connection).Payload[0]);
        Assert.Equal("MissingMethodException", Send(C(InvokeStaticMethod, ProbeType, "Nope"), connection).Payload[0]);
    }
}
