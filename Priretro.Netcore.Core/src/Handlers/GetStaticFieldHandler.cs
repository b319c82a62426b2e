namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Reads a public static field.
/// </summary>
internal class GetStaticFieldHandler() : AbstractFunctionHandler(2, command => GetField((Type)command.Payload[0], command).GetValue(null)!);
