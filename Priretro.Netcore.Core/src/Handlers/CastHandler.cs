namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Passes a value that is an instance of the type.
/// </summary>
internal class CastHandler() : AbstractFunctionHandler(2, command =>
{
    var type = (Type)command.Payload[0];
    return type.IsInstanceOfType(command.Payload[1]) ? command.Payload[1] : throw new InvalidCastException($"Value is not an instance of {type.FullName}.");
});
