namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Handles the lookup of the full type name of a value.
/// </summary>
internal class GetResultTypeHandler() : AbstractFunctionHandler(1, command => command.Payload[0].GetType().FullName!);
