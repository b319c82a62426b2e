namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Gives a DTO property name and value pair.
/// </summary>
internal class DtoPropertyHandler() : AbstractFunctionHandler(2, command => new KeyValuePair<string, object>((string)command.Payload[0], command.Payload[1]));
