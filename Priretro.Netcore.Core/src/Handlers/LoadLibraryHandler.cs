namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Loads an assembly from a path.
/// </summary>
internal class LoadLibraryHandler() : AbstractFunctionHandler(1, command =>
{
    Assembly.LoadFrom((string)command.Payload[0]);
    return 0;
});
