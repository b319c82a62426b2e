namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Stands for null.
/// </summary>
internal class CreateNullHandler() : AbstractFunctionHandler(0, command => null!);
