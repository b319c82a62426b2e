namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Creates an array, typed when all items share one type.
/// </summary>
internal class ArrayHandler() : AbstractFunctionHandler(0, command =>
{
    var types = command.Payload.Select(i => i?.GetType()).Distinct().ToArray();
    var array = Array.CreateInstance(types.Length == 1 && types[0] != null ? types[0]! : typeof(object), command.Payload.Length);
    Array.Copy(command.Payload, array, array.Length);
    return array;
});
