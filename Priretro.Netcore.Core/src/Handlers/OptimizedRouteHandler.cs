namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Returns the result of the last of several commands.
/// </summary>
internal class OptimizedRouteHandler() : AbstractFunctionHandler(1, command => command.Payload[^1]);
