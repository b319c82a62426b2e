// Stand-in for the native bridge to other runtimes, which cannot be had here: this process is the
// only runtime on the machine, so every command goes to its Receiver.
namespace Priretro.Netcore.Core;

/// <summary>
/// Sends a serialized command to another runtime and returns its serialized response.
/// </summary>
public static class Transmitter
{
    public static byte[] SendCommand(byte[] messageByteArray)
    {
        return Receiver.SendCommand(messageByteArray);
    }
}
