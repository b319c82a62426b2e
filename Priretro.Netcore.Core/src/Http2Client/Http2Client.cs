/*
 * Posts the bytes to the connection's hostname over HTTP/2 only, with the connection's headers,
 * and blocks until the whole response body is read.
 */
using System.Net;
using Priretro.Netcore.Utils.ConnectionData;

namespace Priretro.Netcore.Core.Http2Client;

/// <summary>
/// Sends a serialized command as an HTTP/2 POST, with the connection's headers, and returns the response.
/// </summary>
public static class Http2Client
{
    /// <summary>
    /// One HttpClient shared by all calls, so connections are reused across messages.
    /// </summary>
    private static readonly HttpClient _client = new HttpClient();

    public static byte[] SendMessage(Http2ConnectionData connectionData, byte[] message)
    {
        // RequestVersionExact makes the request fail rather than fall back to HTTP/1.1.
        var request = new HttpRequestMessage(HttpMethod.Post, connectionData.Hostname)
        {
            Version = HttpVersion.Version20,
            VersionPolicy = HttpVersionPolicy.RequestVersionExact,
            Content = new ByteArrayContent(message)
        };
        foreach (var header in connectionData.GetHeaders())
        {
            request.Headers.Add(header.Key, header.Value);
        }

        using var response = _client.SendAsync(request).GetAwaiter().GetResult();
        // A non-success status throws HttpRequestException before the body is read.
        return response.EnsureSuccessStatusCode().Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
    }
}
