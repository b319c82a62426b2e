/*
 * Reflection helpers for delegate handlers: find a public method by name and argument types, close
 * a generic method, wrap a method in a delegate typed to its own signature, and pass a type and
 * method to every receiving plugin.
 */
using System.Linq.Expressions;
using Priretro.Netcore.Plugins.Registries;

namespace Priretro.Netcore.Core.Handlers.Abstracts;

/// <summary>
/// The base of the handlers that invoke methods.
/// </summary>
public abstract class AbstractDelegateHandler : AbstractHandler
{
    internal static MethodInfo GetMethodInfo(Type type, string methodName, Type[] argsTypes, ParameterModifier[]? modifiers = null, bool isStatic = false)
    {
        var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
        // Exact overload first; failing that, the first same-named method with at least as many
        // parameters, where every parameter past the given count is optional.
        return type.GetMethod(methodName, flags, null, argsTypes, modifiers)
               ?? type.GetMethods(flags).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Skip(argsTypes.Length).All(p => p.IsOptional) && m.GetParameters().Length >= argsTypes.Length)
               ?? throw new MissingMethodException(type.FullName, methodName);
    }

    internal static MethodInfo GetMethodInfoWithTypes(MethodInfo method, List<Type> types, string methodName, Type type)
    {
        return method.MakeGenericMethod(types.ToArray());
    }

    internal static Delegate CreateDelegate(MethodInfo method, object? target)
    {
        // Parameter types plus the return type let GetDelegateType choose a Func or Action shape.
        return method.CreateDelegate(Expression.GetDelegateType(method.GetParameters().Select(p => p.ParameterType).Append(method.ReturnType).ToArray()), target);
    }

    internal static void ExecutePlugins(Type type, MethodInfo method)
    {
        PluginRegistry.ReceivingPlugins.ForEach(p => p.Execute(type, method));
    }
}
