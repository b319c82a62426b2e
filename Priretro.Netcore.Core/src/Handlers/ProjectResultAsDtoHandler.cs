/*
 * Builds an AsDto command that can recreate the instance: a GetType command for its type, then one
 * DtoProperty command per readable public property.
 */
namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Projects an instance as an AsDto command.
/// </summary>
internal class ProjectResultAsDtoHandler() : AbstractFunctionHandler(1, command =>
{
    var instance = command.Payload[0];
    /// <summary>
    /// Values the protocol cannot carry become cached references through AsValue.
    /// </summary>
    var properties = instance.GetType().GetProperties().Where(p => p.CanRead).Select(p => (object)new Command(command.RuntimeName, CommandType.DtoProperty, p.Name, AsValue(p.GetValue(instance), command.RuntimeName)));
    return new Command(command.RuntimeName, CommandType.AsDto, properties.Prepend(new Command(command.RuntimeName, CommandType.GetType, instance.GetType().FullName!)).ToArray());
});
