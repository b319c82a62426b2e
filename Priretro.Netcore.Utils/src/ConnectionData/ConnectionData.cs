/*
 * Abstract base for connection descriptions: subclasses supply the connection type, hostname and
 * byte serialization, while the base keeps one header map per instance.
 */
namespace Priretro.Netcore.Utils.ConnectionData
{
    public abstract class ConnectionData : IConnectionData
    {
        public abstract ConnectionType ConnectionType { get; }
        public abstract string Hostname { get; }

        public abstract byte[] SerializeConnectionData();

        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();

        /// <summary>
        /// Returns the stored dictionary itself, not a copy, so callers add or remove headers on
        /// this instance directly.
        /// </summary>
        public Dictionary<string, string> GetHeaders()
        {
            return _headers;
        }
    }
}
