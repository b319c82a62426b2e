using System.Collections.Concurrent;

namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Records a value to send back after the call.
/// </summary>
internal class RegisterForUpdateHandler() : AbstractFunctionHandler(2, command =>
{
    _invocationContexts.Value![command.Payload[1]] = command.Payload[0];
    return command.Payload[0];
})
{
    internal static readonly ThreadLocal<ConcurrentDictionary<object, object>> _invocationContexts = new ThreadLocal<ConcurrentDictionary<object, object>>(() => new ConcurrentDictionary<object, object>());
}
