namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Waits for a task and returns its result.
/// </summary>
internal class GetAsyncOperationResultHandler() : AbstractFunctionHandler(1, command =>
{
    var task = (Task)command.Payload[0];
    task.Wait();
    var result = task.GetType().GetProperty("Result");
    return result == null || result.PropertyType.Name == "VoidTaskResult" ? 0 : result.GetValue(task)!;
});
