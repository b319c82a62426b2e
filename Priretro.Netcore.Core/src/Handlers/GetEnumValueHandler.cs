namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Reads the integer of an enum value.
/// </summary>
internal class GetEnumValueHandler() : AbstractFunctionHandler(1, command => Convert.ChangeType(command.Payload[0], Enum.GetUnderlyingType(command.Payload[0].GetType())));
