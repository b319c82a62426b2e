namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Reads the name of an enum value.
/// </summary>
internal class GetEnumNameHandler() : AbstractFunctionHandler(1, command => command.Payload[0].ToString()!);
