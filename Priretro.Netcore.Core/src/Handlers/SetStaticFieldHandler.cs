namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Writes a public static field.
/// </summary>
internal class SetStaticFieldHandler() : AbstractFunctionHandler(3, command =>
{
    GetField((Type)command.Payload[0], command).SetValue(null, command.Payload[2]);
    return 0;
});
