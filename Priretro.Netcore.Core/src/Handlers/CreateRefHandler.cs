using System.Runtime.CompilerServices;

namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Creates a holder for a ref argument.
/// </summary>
internal class CreateRefHandler() : AbstractFunctionHandler(1, command => Activator.CreateInstance(typeof(StrongBox<>).MakeGenericType(command.Payload[0]?.GetType() ?? typeof(object)), command.Payload[0])!);
