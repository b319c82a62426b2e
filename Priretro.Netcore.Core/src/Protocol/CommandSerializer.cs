/*
 * Serializes a command recursively: top-level items run to the end of the buffer, while each
 * nested command carries its runtime, type and item count so a reader knows where it stops.
 */
using Priretro.Netcore.Utils.ConnectionData;

namespace Priretro.Netcore.Core.Protocol;

/// <summary>
/// Writes a command as bytes: runtime, connection data, command type, then each payload item as a
/// type byte (0 null, 1 command, 2 on for TypesHandler.PrimitiveTypes) and its value.
/// </summary>
public static class CommandSerializer
{
    public static byte[] Serialize(Command command, IConnectionData connectionData)
    {
        using var stream = new MemoryStream();
        using var writer = new BinaryWriter(stream);
        writer.Write((byte)command.RuntimeName);
        writer.Write(connectionData.SerializeConnectionData());
        writer.Write((byte)command.CommandType);
        WriteItems(writer, command.Payload);
        return stream.ToArray();
    }

    private static void WriteItems(BinaryWriter writer, object[] items)
    {
        foreach (var item in items)
        {
            // Tag is the index in TypesHandler.PrimitiveTypes shifted by two, so null is 0, a
            // command 1 and index 3 tag 5.
            var type = item == null ? -2 : item is Command ? -1 : Array.IndexOf(TypesHandler.PrimitiveTypes, item.GetType());
            writer.Write((byte)(type + 2));
            switch (item)
            {
                case Command nested:
                    writer.Write((byte)nested.RuntimeName);
                    writer.Write((byte)nested.CommandType);
                    writer.Write(nested.Payload.Length);
                    WriteItems(writer, nested.Payload);
                    break;
                case char value:
                    // A char is written as its UInt16 code.
                    writer.Write((ushort)value);
                    break;
                case not null:
                    // dynamic picks the BinaryWriter.Write overload for the item's runtime type; a
                    // type missing from PrimitiveTypes throws NotSupportedException.
                    writer.Write(type >= 0 ? (dynamic)item : throw new NotSupportedException($"{item.GetType()} cannot be serialized."));
                    break;
            }
        }
    }
}
