using Priretro.Netcore.Core.Interpreters;
using Priretro.Netcore.Core.Protocol;
using Priretro.Netcore.Utils.ConnectionData;

namespace Priretro.Netcore.Core;

/// <summary>
/// The entry point a host calls with a serialized command; returns the serialized response.
/// </summary>
public static class Receiver
{
    public static byte[] SendCommand(byte[] messageByteArray)
    {
        return CommandSerializer.Serialize(Interpreter.Process(messageByteArray), new InMemoryConnectionData());
    }
}
