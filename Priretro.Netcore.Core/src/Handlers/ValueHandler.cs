namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Returns a plain value.
/// </summary>
internal class ValueHandler() : AbstractFunctionHandler(1, command => command.Payload[0]);
