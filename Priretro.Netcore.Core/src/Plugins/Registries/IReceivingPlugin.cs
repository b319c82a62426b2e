namespace Priretro.Netcore.Plugins.Registries;

/// <summary>
/// A plugin of the called side: sees each method about to be invoked and may throw to refuse it.
/// </summary>
public interface IReceivingPlugin
{
    void Execute(Type type, MethodInfo method);
}
