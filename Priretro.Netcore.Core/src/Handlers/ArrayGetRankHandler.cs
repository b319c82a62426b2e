namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Reads the rank of an array.
/// </summary>
internal class ArrayGetRankHandler() : AbstractFunctionHandler(1, command => ((Array)command.Payload[0]).Rank);
