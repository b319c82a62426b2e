namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Makes a shallow copy of an instance.
/// </summary>
internal class PassByValueHandler() : AbstractFunctionHandler(1, command => typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(command.Payload[0], null)!);
