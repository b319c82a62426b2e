using Priretro.Netcore.Core.Handlers.Abstracts;
using Priretro.Netcore.Utils;

namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Handles the command linked with invocation operations on global functions.
/// </summary>
internal class InvokeGlobalFunctionHandler : AbstractHandler
{
    /// <summary>
    /// Global functions are not supported on .NET, so every such command is returned as a
    /// serialized error.
    /// </summary>
    internal override object Process(Command command)
    {
        throw new NotImplementedException(GetType().Name + " is not implemented in .NET.");
    }
}
