/*
 * Keeps sending plugins grouped by runtime context id, plus one process-wide list of receiving
 * plugins.
 */
namespace Priretro.Netcore.Plugins.Registries;

/// <summary>
/// The sending plugins of each runtime context and the receiving plugins of this process.
/// </summary>
public static class PluginRegistry
{
    internal static Dictionary<Guid, List<ISendingPlugin>> SendingPlugins { get; } = new Dictionary<Guid, List<ISendingPlugin>>();
    /// <summary>
    /// Called by AbstractDelegateHandler.ExecutePlugins in registration order.
    /// </summary>
    internal static List<IReceivingPlugin> ReceivingPlugins { get; } = new List<IReceivingPlugin>();

    public static bool HasReceivingPlugin => ReceivingPlugins.Count > 0;

    public static bool ArePluginsRegistredForRuntime(Guid runtimeContextId) => SendingPlugins.ContainsKey(runtimeContextId);

    public static void RegisterSendingPlugin(Guid runtimeContextId, ISendingPlugin plugin)
    {
        // TryAdd makes the list only for a context's first plugin; later ones append to it.
        SendingPlugins.TryAdd(runtimeContextId, new List<ISendingPlugin>());
        SendingPlugins[runtimeContextId].Add(plugin);
    }

    public static void RegisterReceivingPlugin(IReceivingPlugin plugin) => ReceivingPlugins.Add(plugin);
}
