namespace Priretro.Netcore.Plugins.Registries;

/// <summary>
/// A plugin of the calling side: gives a named value that travels with each command.
/// </summary>
public interface ISendingPlugin
{
    string Name { get; }
    object GetValue();
}
