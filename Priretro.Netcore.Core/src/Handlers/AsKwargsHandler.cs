namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Gives a dictionary of alternating names and values.
/// </summary>
internal class AsKwargsHandler() : AbstractFunctionHandler(0, command => ToDictionary(command.Payload))
{
    internal static Dictionary<string, object> ToDictionary(object[] pairs)
    {
        return pairs.Chunk(2).ToDictionary(pair => (string)pair[0], pair => pair[1]);
    }
}
