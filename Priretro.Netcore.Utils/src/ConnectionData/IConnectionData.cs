namespace Priretro.Netcore.Utils.ConnectionData
{
    /// <summary>
    /// Where a command is sent, and the headers that go with it.
    /// </summary>
    public interface IConnectionData
    {
        ConnectionType ConnectionType { get; }
        string Hostname { get; }
        byte[] SerializeConnectionData();
        Dictionary<string, string> GetHeaders();
    }
}
