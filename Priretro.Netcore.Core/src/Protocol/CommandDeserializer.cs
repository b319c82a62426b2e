/*
 * Turns bytes into a command: a runtime byte, one skipped byte, a command type byte, then tagged
 * items until the buffer ends.
 */
namespace Priretro.Netcore.Core.Protocol;

/// <summary>
/// Reads the bytes that CommandSerializer writes back into a command.
/// </summary>
public static class CommandDeserializer
{
    public static Command Deserialize(byte[] bytes)
    {
        using var reader = new BinaryReader(new MemoryStream(bytes));
        var runtimeName = (RuntimeName)reader.ReadByte();
        reader.ReadByte();
        var commandType = (CommandType)reader.ReadByte();
        var payload = new List<object>();
        // Top-level items have no count, so reading runs to the end of the bytes.
        while (reader.BaseStream.Position < bytes.Length)
        {
            payload.Add(ReadItem(reader));
        }

        return new Command(runtimeName, commandType, payload.ToArray());
    }

    private static object ReadItem(BinaryReader reader)
    {
        // Each item starts with a tag byte: 0 null, 1 a nested command with its own runtime, type
        // and Int32 item count, 2 to 11 a primitive read with the matching BinaryReader call; any
        // other tag throws NotSupportedException.
        return reader.ReadByte() switch
        {
            0 => null!,
            1 => new Command((RuntimeName)reader.ReadByte(), (CommandType)reader.ReadByte(),
                Enumerable.Range(0, reader.ReadInt32()).Select(_ => ReadItem(reader)).ToArray()),
            2 => reader.ReadBoolean(),
            3 => reader.ReadByte(),
            4 => (char)reader.ReadUInt16(),
            5 => reader.ReadInt32(),
            6 => reader.ReadInt64(),
            7 => reader.ReadUInt32(),
            8 => reader.ReadUInt64(),
            9 => reader.ReadSingle(),
            10 => reader.ReadDouble(),
            11 => reader.ReadString(),
            var type => throw new NotSupportedException($"Unknown type byte {type}.")
        };
    }
}
