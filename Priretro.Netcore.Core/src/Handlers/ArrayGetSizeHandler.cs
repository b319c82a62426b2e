namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Reads the length of an array.
/// </summary>
internal class ArrayGetSizeHandler() : AbstractFunctionHandler(1, command => ((Array)command.Payload[0]).Length);
