namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Enables namespaces for GetType.
/// </summary>
internal class EnableNamespaceHandler() : AbstractFunctionHandler(1, command =>
{
    GetTypeHandler.EnabledNamespaces.UnionWith(command.Payload.Cast<string>());
    return 0;
});
