/*
 * An immutable protocol message that pairs a target runtime and a command type with an object
 * payload. The factories build one-item Value and ResolveInstance commands.
 */
namespace Priretro.Netcore.Utils
{
    /// <summary>
    /// A command of the protocol: the runtime it is meant for, what to do, and its payload.
    /// </summary>
    public class Command(RuntimeName runtimeName, CommandType commandType, params object[] payload)
    {
        public RuntimeName RuntimeName { get; } = runtimeName;
        public CommandType CommandType { get; } = commandType;
        public object[] Payload { get; } = payload;

        public static Command CreateResponse(object response, RuntimeName runtimeName) =>
            new Command(runtimeName, CommandType.Value, new[] { response });

        public static Command CreateReference(string id, RuntimeName runtimeName) =>
            new Command(runtimeName, CommandType.ResolveInstance, new object[] { id });

        /// <summary>
        /// Appending builds a new array, so this command keeps its payload; a payload of [a] gives
        /// a new command with [a, arg].
        /// </summary>
        public Command AddArgToPayload(object arg) => new Command(RuntimeName, CommandType, Payload.Append(arg).ToArray());

        /// <summary>
        /// Null items print as "null"; string.Join would otherwise leave them blank.
        /// </summary>
        public override string ToString() =>
            $"RuntimeName {RuntimeName} CommandType {CommandType} Payload [{string.Join(", ", Payload.Select(p => p ?? "null"))}]";
    }
}
