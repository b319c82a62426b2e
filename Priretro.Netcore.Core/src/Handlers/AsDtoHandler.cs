namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Creates an instance with the given properties set.
/// </summary>
internal class AsDtoHandler() : AbstractFunctionHandler(1, command =>
{
    var type = (Type)command.Payload[0];
    var dto = Activator.CreateInstance(type)!;
    foreach (var property in command.Payload.Skip(1).Cast<KeyValuePair<string, object>>())
    {
        type.GetProperty(property.Key)!.SetValue(dto, property.Value);
    }

    return dto;
});
