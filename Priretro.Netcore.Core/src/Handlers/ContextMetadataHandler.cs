using Priretro.Netcore.Plugins.ExecutionContexts;

namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Stores the header pairs of the inner command.
/// </summary>
internal class ContextMetadataHandler() : AbstractFunctionHandler(2, command =>
{
    ExecutionResultContextRegistry.Values = AsKwargsHandler.ToDictionary(((Command)command.Payload[0]).Payload);
    return 0;
});
