using Priretro.Netcore.Core.Handlers.Abstracts;
using Priretro.Netcore.Utils;

namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Handles the command linked to heartbeat operations.
/// </summary>
public class HeartBeatHandler : AbstractHandler
{
    /// <summary>
    /// Present only so the dispatch map has an entry. Every heartbeat command ends in a serialized
    /// NotImplementedException.
    /// </summary>
    internal override object Process(Command command)
    {
        throw new NotImplementedException(GetType().Name + " is not implemented in .NET.");
    }
}
