using Priretro.Netcore.Plugins.Registries;

namespace Priretro.Netcore.Core.PluginInjection;

/// <summary>
/// Builds the Plugin command of name/value pairs from a runtime context's sending plugins.
/// </summary>
public static class PluginPayloadBuilder
{
    public static Command BuildPluginsPayload(Guid runtimeContextId)
    {
        var payload = PluginRegistry.SendingPlugins[runtimeContextId].SelectMany(p => new[] { p.Name, p.GetValue() });
        return new Command(RuntimeName.CNode, CommandType.Plugin, payload.ToArray());
    }
}
