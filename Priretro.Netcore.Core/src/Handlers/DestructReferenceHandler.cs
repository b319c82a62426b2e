using Priretro.Netcore.Core.ReferenceCaches;

namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Removes a cached reference.
/// </summary>
internal class DestructReferenceHandler() : AbstractFunctionHandler(1, command => ReferencesCacheStore.Instance.DeleteReference((string)command.Payload[0]));
