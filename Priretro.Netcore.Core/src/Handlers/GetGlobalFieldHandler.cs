/*
 * Reads a global field of a loaded module by name.
 */
namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Reads a module-level field.
/// </summary>
internal class GetGlobalFieldHandler() : AbstractFunctionHandler(2, command =>
{
    var module = (Module)command.Payload[0];
    /// <summary>
    /// Global fields are static, so GetValue takes null; an unknown name throws
    /// MissingFieldException.
    /// </summary>
    return (module.GetField((string)command.Payload[1]) ?? throw new MissingFieldException(module.Name, (string)command.Payload[1])).GetValue(null)!;
});
