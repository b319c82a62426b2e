using System.Collections.Concurrent;

namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Records a value to send back after the call.
/// </summary>
internal class RegisterForUpdateHandler() : AbstractFunctionHandler(2, command =>
{
    _invocationContexts.Value![command.Payload[1].ToString()!] = command.Payload[0];
    return command.Payload[0];
})
{
    internal static readonly ThreadLocal<ConcurrentDictionary<string, object>> _invocationContexts = new ThreadLocal<ConcurrentDictionary<string, object>>(() => new ConcurrentDictionary<string, object>());
}
