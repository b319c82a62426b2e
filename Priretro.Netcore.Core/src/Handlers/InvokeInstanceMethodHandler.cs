/*
 * Calls an ordinary method on an object: the payload holds the target instance, the method name,
 * and then the call arguments. The method is looked up on the instance's runtime type from the
 * argument types, checked by ExecutePlugins, given defaults for omitted trailing optional
 * parameters and invoked, with registered manipulators run before lookup and after the call.
 */
using System.Reflection;
using Priretro.Netcore.Core.Handlers.Abstracts;
using Priretro.Netcore.Core.Manipulator;
using Priretro.Netcore.Utils;

namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Handles the command linked with invocation operations on instance methods.
/// </summary>
internal class InvokeInstanceMethodHandler : AbstractDelegateHandler
{
    private const int _requiredParametersCount = 2;
    internal override object Process(Command command)
    {
        Validate(command, _requiredParametersCount, GetType().Name);

        var instanceRef = command.Payload[0];
        Type type = instanceRef.GetType();
        var method = (string)command.Payload[1];

        object[] args = command.Payload.Length > _requiredParametersCount ? command.Payload.Skip(_requiredParametersCount).ToArray() : Array.Empty<object>();
        var argsType = args.Select(a => a?.GetType() ?? typeof(object)).ToArray();

        ParameterModifier modifier = new ParameterModifier();

        ManipulatorsStore.Manipulators.ForEach(m => m.PreExecutionManipulation(args, argsType, modifier));

        MethodInfo methodInfo = GetMethodInfo(type, method, argsType);
        ExecutePlugins(type, methodInfo);
        var parameters = methodInfo.GetParameters();

        // Padding happens after lookup because only the resolved method knows its parameters; for
        // Greet(string name, int times = 1) called with one argument, args becomes [name, 1],
        // while a missing required parameter throws ArgumentException.
        if (args.Length < parameters.Length)
        {
            object[] argsWithDefaults = new object[parameters.Length];
            Array.Copy(args, argsWithDefaults, args.Length);
            for (int i = args.Length; i < parameters.Length; i++)
            {
                if (parameters[i].IsOptional)
                {
                    argsWithDefaults[i] = parameters[i].DefaultValue!;
                }
                else
                {
                    throw new ArgumentException($"Missing non-optional parameter '{parameters[i].Name}' of type '{parameters[i].ParameterType.Name}'");
                }
            }
            args = argsWithDefaults;
        }

        var res = methodInfo.Invoke(instanceRef, args)!;

        // Post-execution manipulators receive the same, possibly padded, array that was passed to
        // Invoke.
        ManipulatorsStore.Manipulators.ForEach(m => m.PostExecutionManipulation(args));

        return res;
    }
}
