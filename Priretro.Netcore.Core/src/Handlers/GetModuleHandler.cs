namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Finds a loaded module by name.
/// </summary>
internal class GetModuleHandler() : AbstractFunctionHandler(1, command => AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetModules()).First(m => m.Name == (string)command.Payload[0]));
