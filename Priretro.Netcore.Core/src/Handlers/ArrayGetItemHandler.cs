namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Reads an array item.
/// </summary>
internal class ArrayGetItemHandler() : AbstractFunctionHandler(2, command => ((Array)command.Payload[0]).GetValue(command.Payload.Skip(1).Select(Convert.ToInt32).ToArray())!);
