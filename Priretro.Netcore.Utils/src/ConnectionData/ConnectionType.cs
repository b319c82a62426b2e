namespace Priretro.Netcore.Utils.ConnectionData
{
    /// <summary>
    /// The channels a command can travel by.
    /// </summary>
    public enum ConnectionType : byte
    {
        InMemory,
        WebSocket,
        Http2
    }
}
