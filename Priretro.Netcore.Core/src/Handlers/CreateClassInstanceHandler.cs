namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Creates an instance of a type.
/// </summary>
internal class CreateClassInstanceHandler() : AbstractFunctionHandler(1, command => Activator.CreateInstance((Type)command.Payload[0], command.Payload.Skip(1).ToArray())!);
