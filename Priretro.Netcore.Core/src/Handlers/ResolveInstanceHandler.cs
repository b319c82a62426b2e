using Priretro.Netcore.Core.ReferenceCaches;

namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Returns the cached object of a reference id.
/// </summary>
internal class ResolveInstanceHandler() : AbstractFunctionHandler(1, command => ReferencesCacheStore.Instance.ResolveReference((string)command.Payload[0]));
