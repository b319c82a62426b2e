/*
 * Writes the last payload item into the array at the indexes between them.
 */
namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Writes an array item.
/// </summary>
internal class ArraySetItemHandler() : AbstractFunctionHandler(3, command =>
{
    /// <summary>
    /// Payload [arr, 1, 2, v] gives indexes {1, 2}.
    /// </summary>
    var indexes = command.Payload.Skip(1).SkipLast(1).Select(Convert.ToInt32).ToArray();
    ((Array)command.Payload[0]).SetValue(command.Payload[^1], indexes);
    return 0;
});
