/*
 * Calls a generic static method: the payload holds the declaring Type, the method name, a Type or
 * an array of Types for the generic arguments, and then the call arguments. The method is found
 * among static methods by name and argument types, closed over the generic arguments, checked by
 * ExecutePlugins and invoked with no target, with registered manipulators run before lookup and
 * after the call.
 */
using System.Reflection;
using Priretro.Netcore.Core.Handlers.Abstracts;
using Priretro.Netcore.Core.Manipulator;
using Priretro.Netcore.Utils;

namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Handles the command linked with invocation operations on generic static methods.
/// </summary>
internal class InvokeGenericStaticMethodHandler : AbstractDelegateHandler
{
    private const int _requiredParametersCount = 3;
    internal override object Process(Command command)
    {

        Validate(command, _requiredParametersCount, GetType().Name);

        var type = (Type)command.Payload[0];
        var methodName = (string)command.Payload[1];

        List<Type> typesList = new List<Type>();
        // A single generic argument may be sent as a bare Type instead of an array.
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
        // Null arguments are matched as object.
        Type[] argsTypes = args.Select(a => a?.GetType() ?? typeof(object)).ToArray();

        ParameterModifier modifier = new ParameterModifier();

        ManipulatorsStore.Manipulators.ForEach(m => m.PreExecutionManipulation(args, argsTypes, modifier));

        var method = GetMethodInfo(type, methodName, argsTypes, isStatic: true);
        var methodInfo = GetMethodInfoWithTypes(method, typesList, methodName, type);
        ExecutePlugins(type, methodInfo);
        var res = methodInfo.Invoke(obj: null, args)!;

        ManipulatorsStore.Manipulators.ForEach(m => m.PostExecutionManipulation(args));

        return res;
    }
}
