namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Returns the items of an array as values.
/// </summary>
internal class RetrieveArrayHandler() : AbstractFunctionHandler(1, command => new Command(command.RuntimeName, CommandType.Array, ((Array)command.Payload[0]).Cast<object>().Select(i => AsValue(i, command.RuntimeName)).ToArray()));
