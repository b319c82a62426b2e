/*
 * Payload is an instance, a method name, then argument types; the public instance method found is
 * bound to that instance as a delegate.
 */
namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Turns an instance method into a delegate.
/// </summary>
internal class GetInstanceMethodAsDelegateHandler : AbstractDelegateHandler
{
    private const int _requiredParametersCount = 2;

    internal override object Process(Command command)
    {
        Validate(command, _requiredParametersCount, GetType().Name);
        var instance = command.Payload[0];
        // Items after the first two must be Type objects and pick the overload.
        var method = GetMethodInfo(instance.GetType(), (string)command.Payload[1], command.Payload.Skip(_requiredParametersCount).Cast<Type>().ToArray());
        return CreateDelegate(method, instance);
    }
}
