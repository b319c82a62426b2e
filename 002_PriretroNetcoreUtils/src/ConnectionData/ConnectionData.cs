namespace Priretro.Netcore.Utils.ConnectionData
{
    public abstract class ConnectionData
    {
        public abstract ConnectionType ConnectionType { get; }
        public abstract string Hostname { get; }

        /// <summary>
        /// Each subclass defines its own byte layout; the base fixes no format.
        /// </summary>
        public abstract byte[] SerializeConnectionData();
    }
}
