/*
 * Describes the in-process channel, which has a fixed "inMemory" host name and serializes to one
 * byte holding InMemory, the enum's first value, 0.
 */
namespace Priretro.Netcore.Utils.ConnectionData
{
    /// <summary>
    /// Connection data of the InMemory channel.
    /// </summary>
    public class InMemoryConnectionData : ConnectionData
    {
        public override ConnectionType ConnectionType => ConnectionType.InMemory;
        public override string Hostname => "inMemory";

        public override byte[] SerializeConnectionData()
        {
            return new[] { (byte)ConnectionType };
        }
    }
}
