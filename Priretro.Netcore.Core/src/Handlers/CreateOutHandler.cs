using System.Runtime.CompilerServices;

namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Creates a holder for an out argument.
/// </summary>
internal class CreateOutHandler() : AbstractFunctionHandler(1, command => Activator.CreateInstance(typeof(StrongBox<>).MakeGenericType((Type)command.Payload[0]))!);
