namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Gives an exception with the message sent in.
/// </summary>
internal class ExceptionHandler() : AbstractFunctionHandler(2, command => new Exception((string)command.Payload[1]));
