namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Turns a delegate into one of the given type.
/// </summary>
internal class PassDelegateHandler() : AbstractFunctionHandler(2, command =>
{
    var source = (Delegate)command.Payload[1];
    return source.Method.CreateDelegate((Type)command.Payload[0], source.Target);
});
