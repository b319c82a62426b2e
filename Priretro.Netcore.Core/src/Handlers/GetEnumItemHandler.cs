namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Finds an enum value by name.
/// </summary>
internal class GetEnumItemHandler() : AbstractFunctionHandler(2, command => Enum.Parse((Type)command.Payload[0], (string)command.Payload[1]));
