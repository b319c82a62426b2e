/*
 * Calls a generic method on an object: the payload holds the target instance, the method name, a
 * Type or an array of Types for the generic arguments, and then the call arguments. The method is
 * looked up on the instance's runtime type from the argument types, closed over the generic
 * arguments, checked by ExecutePlugins and invoked, with registered manipulators run before lookup
 * and after the call. AdjustArgs fills missing trailing optional parameters from their defaults.
 */
using System.Reflection;
using Priretro.Netcore.Core.Handlers.Abstracts;
using Priretro.Netcore.Core.Manipulator;
using Priretro.Netcore.Utils;

namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Handles the command linked with invocation operations on generic instance methods.
/// </summary>
internal class InvokeGenericMethodHandler : AbstractDelegateHandler
{
    private const int _requiredParametersCount = 3;

    internal override object Process(Command command)
    {
        Validate(command, _requiredParametersCount, GetType().Name);

        var instanceRef = command.Payload[0];
        Type type = instanceRef.GetType();
        var methodName = (string)command.Payload[1];

        List<Type> typesList = new List<Type>();
        // A single generic argument may arrive as a bare Type rather than a one-element array.
        if (command.Payload[2] is Array genericTypes)
        {
            for (int i = 0; i < genericTypes.Length; i++)
            {
                typesList.Add((Type)genericTypes.GetValue(i)!);
            }
        }
        else
        {
            typesList.Add((Type)command.Payload[2]);
        }

        object[] args = command.Payload.Length > _requiredParametersCount ? command.Payload.Skip(_requiredParametersCount).ToArray() : Array.Empty<object>();
        // A null argument has no runtime type, so it is matched as object.
        Type[] argsTypes = args.Select(a => a?.GetType() ?? typeof(object)).ToArray();

        ParameterModifier modifier = new ParameterModifier();

        ManipulatorsStore.Manipulators.ForEach(m => m.PreExecutionManipulation(args, argsTypes, modifier));

        var method = GetMethodInfo(type, methodName, argsTypes);
        var methodInfo = GetMethodInfoWithTypes(method, typesList, methodName, type);
        ExecutePlugins(type, methodInfo);
        args = AdjustArgs(methodInfo, args);
        var res = methodInfo.Invoke(instanceRef, args)!;

        ManipulatorsStore.Manipulators.ForEach(m => m.PostExecutionManipulation(args));

        return res;
    }

    /// <summary>
    /// Pads the argument list only when it is shorter than the parameter list; for Foo&lt;T&gt;(T
    /// a, int b = 5) called with one argument it returns [a, 5], and a missing parameter without a
    /// default throws ArgumentException.
    /// </summary>
    private static object[] AdjustArgs(MethodInfo method, object[] providedArgs)
    {
        ParameterInfo[] parameters = method.GetParameters();
        if (providedArgs.Length >= parameters.Length)
        {
            return providedArgs;
        }

        object[] result = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            if (i < providedArgs.Length)
            {
                result[i] = providedArgs[i];
            }
            else if (parameters[i].IsOptional)
            {
                result[i] = parameters[i].DefaultValue!;
            }
            else
            {
                throw new ArgumentException($"Missing non-optional parameter '{parameters[i].Name}' of type '{parameters[i].ParameterType.Name}'");
            }
        }
        return result;
    }
}
