using Priretro.Netcore.Plugins.ExecutionContexts;

namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Stores the plugin values and returns the inner command.
/// </summary>
internal class PluginWrapperHandler() : AbstractFunctionHandler(2, command =>
{
    ReceivingPluginsExecutionContextRegistry.Values = AsKwargsHandler.ToDictionary(((Command)command.Payload[0]).Payload);
    return command.Payload[1];
});
