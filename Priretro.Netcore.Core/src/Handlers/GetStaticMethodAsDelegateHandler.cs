/*
 * Payload is a type, a method name, then argument types; the public static method found becomes a
 * delegate.
 */
namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Turns a static method into a delegate.
/// </summary>
internal class GetStaticMethodAsDelegateHandler : AbstractDelegateHandler
{
    private const int _requiredParametersCount = 2;

    internal override object Process(Command command)
    {
        Validate(command, _requiredParametersCount, GetType().Name);
        var type = (Type)command.Payload[0];
        var method = GetMethodInfo(type, (string)command.Payload[1], command.Payload.Skip(_requiredParametersCount).Cast<Type>().ToArray(), isStatic: true);
        // Static methods have no instance, so the target is null.
        return CreateDelegate(method, null);
    }
}
