namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Converts a value to a type.
/// </summary>
internal class ConvertTypeHandler() : AbstractFunctionHandler(2, command => Convert.ChangeType(command.Payload[1], (Type)command.Payload[0]));
