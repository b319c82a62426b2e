namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Returns an array, to go back as a reference.
/// </summary>
internal class ArrayReferenceHandler() : AbstractFunctionHandler(1, command => command.Payload[0]);
