namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Invokes a delegate.
/// </summary>
internal class InvokeDelegateHandler() : AbstractFunctionHandler(1, command => ((Delegate)command.Payload[0]).DynamicInvoke(command.Payload.Skip(1).ToArray())!);
