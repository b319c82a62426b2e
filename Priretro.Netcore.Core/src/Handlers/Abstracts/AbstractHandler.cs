using Priretro.Netcore.Core.ReferenceCaches;
using Priretro.Netcore.Utils.Exceptions;

namespace Priretro.Netcore.Core.Handlers.Abstracts;

/// <summary>
/// The base of every command handler: resolves nested commands, then processes the command.
/// </summary>
public abstract class AbstractHandler
{
    internal abstract object Process(Command command);

    internal object HandleCommand(Command command)
    {
        for (var i = 0; i < command.Payload.Length; i++)
        {
            if (command.Payload[i] is Command nested)
            {
                command.Payload[i] = Handler.Handlers[nested.CommandType].HandleCommand(nested);
            }
        }

        return Process(command);
    }

    internal static void Validate(Command command, int requiredParametersCount, string handlerName)
    {
        if (command.Payload.Length < requiredParametersCount)
        {
            throw new RalvevexArgumentMismatchException($"{handlerName} needs {requiredParametersCount} parameters.");
        }
    }

    internal static FieldInfo GetField(Type type, Command command)
    {
        var name = (string)command.Payload[1];
        return type.GetField(name) ?? throw new MissingFieldException(type.FullName, name);
    }

    /// <summary>
    /// A value to carry inside a response: itself when the protocol encodes it, else a reference.
    /// </summary>
    internal static object AsValue(object? value, RuntimeName runtimeName)
    {
        return TypesHandler.IsPrimitiveTypeOrNull(value) ? value! : Command.CreateReference(ReferencesCacheStore.Instance.CacheReference(value!), runtimeName);
    }
}
