/*
 * Subscribes a delegate to a named event on an instance.
 */
namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Subscribes a delegate to an event.
/// </summary>
internal class AddEventListenerHandler() : AbstractFunctionHandler(3, command =>
{
    var instance = command.Payload[0];
    var listener = (Delegate)command.Payload[2];
    var eventInfo = instance.GetType().GetEvent((string)command.Payload[1])!;
    /// <summary>
    /// The incoming delegate is rebuilt from its method and target, because its type may differ
    /// from EventHandlerType.
    /// </summary>
    eventInfo.AddEventHandler(instance, listener.Method.CreateDelegate(eventInfo.EventHandlerType!, listener.Target));
    return 0;
});
