namespace Priretro.Netcore.Core.Handlers.Abstracts;

/// <summary>
/// The base of the handlers whose work is one function of the command.
/// </summary>
public abstract class AbstractFunctionHandler(int _requiredParametersCount, Func<Command, object> function) : AbstractHandler
{
    internal override object Process(Command command)
    {
        Validate(command, _requiredParametersCount, GetType().Name);
        return function(command);
    }
}
