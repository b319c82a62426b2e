namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Reads a public instance field.
/// </summary>
internal class GetInstanceFieldHandler() : AbstractFunctionHandler(2, command => GetField(command.Payload[0].GetType(), command).GetValue(command.Payload[0])!);
