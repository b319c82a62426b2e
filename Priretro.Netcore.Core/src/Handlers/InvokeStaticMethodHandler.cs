/*
 * Calls a static method: the payload holds the declaring Type, the method name, and then the call
 * arguments. Unlike the generic variants, the ParameterModifier prepared by the manipulators goes
 * into the lookup as a one-element array along with the argument types; the found method is
 * checked by ExecutePlugins, trailing optional parameters missing from the call get their
 * defaults, and it is invoked with no target.
 */
using System.Reflection;
using Priretro.Netcore.Core.Handlers.Abstracts;
using Priretro.Netcore.Core.Manipulator;
using Priretro.Netcore.Utils;

namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Handles the command linked with invocation operations on static methods.
/// </summary>
internal class InvokeStaticMethodHandler : AbstractDelegateHandler
{
    private const int _requiredParametersCount = 2;
    internal override object Process(Command command)
    {
        Validate(command, _requiredParametersCount, GetType().Name);

        var type = (Type)command.Payload[0];
        var method = (string)command.Payload[1];

        object[] args = command.Payload.Length > _requiredParametersCount ? command.Payload.Skip(_requiredParametersCount).ToArray() : Array.Empty<object>();
        var argsType = args.Select(a => a?.GetType() ?? typeof(object)).ToArray();

        ParameterModifier modifier = new ParameterModifier();

        ManipulatorsStore.Manipulators.ForEach(m => m.PreExecutionManipulation(args, argsType, modifier));

        MethodInfo methodInfo = GetMethodInfo(type, method, argsType, new[] { modifier }, isStatic: true);
        ExecutePlugins(type, methodInfo);
        var parameters = methodInfo.GetParameters();

        // For Max(int a, int b = 0) called with [7], args becomes [7, 0]; a missing parameter
        // without a default throws ArgumentException, which Handler turns into an exception
        // response.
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

        var res = methodInfo.Invoke(obj: null, args)!;

        ManipulatorsStore.Manipulators.ForEach(m => m.PostExecutionManipulation(args));

        return res;
    }
}
