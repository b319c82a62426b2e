/*
 * Resolves a type by name, checks it against the enabled lists, then closes it over any further
 * Type items in the payload.
 */
namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Finds a type by full name, closed over any generic arguments.
/// </summary>
internal class GetTypeHandler() : AbstractFunctionHandler(1, command =>
{
    var name = (string)command.Payload[0];
    /// <summary>
    /// Without an assembly-qualified name Type.GetType searches few assemblies, so every loaded
    /// assembly is tried next.
    /// </summary>
    var type = Type.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
               ?? throw new TypeLoadException($"Type {name} not found.");
    /// <summary>
    /// Both lists empty means no restriction; otherwise the name must be listed or its namespace
    /// enabled.
    /// </summary>
    if ((EnabledNamespaces.Count > 0 || EnabledTypes.Count > 0) && !EnabledTypes.Contains(name) && !EnabledNamespaces.Contains(type.Namespace!))
    {
        throw new TypeAccessException($"Type {name} is not enabled.");
    }

    var genericTypes = command.Payload.Skip(1).Cast<Type>().ToArray();
    return genericTypes.Length > 0 ? type.MakeGenericType(genericTypes) : type;
})
{
    // Filled by EnableTypeHandler and EnableNamespaceHandler.
    internal static readonly HashSet<string> EnabledNamespaces = new HashSet<string>(), EnabledTypes = new HashSet<string>();
}
