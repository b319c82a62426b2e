namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Enables types for GetType.
/// </summary>
internal class EnableTypeHandler() : AbstractFunctionHandler(1, command =>
{
    GetTypeHandler.EnabledTypes.UnionWith(command.Payload.Cast<string>());
    return 0;
});
