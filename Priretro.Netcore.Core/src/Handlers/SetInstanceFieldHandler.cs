namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Writes a public instance field.
/// </summary>
internal class SetInstanceFieldHandler() : AbstractFunctionHandler(3, command =>
{
    GetField(command.Payload[0].GetType(), command).SetValue(command.Payload[0], command.Payload[2]);
    return 0;
});
