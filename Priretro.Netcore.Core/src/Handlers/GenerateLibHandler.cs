namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Lists the public types of an assembly.
/// </summary>
internal class GenerateLibHandler() : AbstractFunctionHandler(1, command =>
{
    var assemblyName = (string)command.Payload[0];
    var assembly = File.Exists(assemblyName) ? Assembly.LoadFrom(assemblyName) : Assembly.Load(assemblyName);
    return new Command(command.RuntimeName, CommandType.Array, assembly.GetExportedTypes().Select(t => (object)t.FullName!).ToArray());
});
