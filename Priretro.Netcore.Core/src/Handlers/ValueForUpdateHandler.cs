using Priretro.Netcore.Core.ReferenceCaches;

namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Returns the cached object of a value for update.
/// </summary>
internal class ValueForUpdateHandler() : AbstractFunctionHandler(2, command => ReferencesCacheStore.Instance.ResolveReference((string)command.Payload[1]));
