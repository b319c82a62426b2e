using System.Runtime.CompilerServices;

namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Reads the value of a ref or out holder.
/// </summary>
internal class GetRefValueHandler() : AbstractFunctionHandler(1, command => ((IStrongBox)command.Payload[0]).Value!);
