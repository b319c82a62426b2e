namespace Priretro.Netcore.Utils.ConnectionData
{
    /// <summary>
    /// Connection data of the Http2 channel; the URL is its host name.
    /// </summary>
    public class Http2ConnectionData(string url) : ConnectionData
    {
        public override ConnectionType ConnectionType => ConnectionType.Http2;
        public override string Hostname => url;

        public override byte[] SerializeConnectionData()
        {
            return new[] { (byte)ConnectionType };
        }
    }
}
