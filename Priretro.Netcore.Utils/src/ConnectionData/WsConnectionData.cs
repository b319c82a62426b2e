namespace Priretro.Netcore.Utils.ConnectionData
{
    /// <summary>
    /// Connection data of the WebSocket channel; the URL is its host name.
    /// </summary>
    public class WsConnectionData(string url) : ConnectionData
    {
        public override ConnectionType ConnectionType => ConnectionType.WebSocket;
        public override string Hostname => url;

        public override byte[] SerializeConnectionData()
        {
            return new[] { (byte)ConnectionType };
        }
    }
}
