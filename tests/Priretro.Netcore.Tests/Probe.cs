/*
 * Supplies the members the tests reach through the bridge and the helpers that build and send
 * commands. C makes a CNode command. T makes a GetType command with the type name first and any
 * generic arguments after it. Ref turns a reference response into ResolveInstance. Send runs a
 * command in memory under Guid.Empty. Test parallelization is off because tests share static state
 * such as Counter and the registries.
 */
using Priretro.Netcore.Core.Interpreters;
using Priretro.Netcore.Plugins.ExecutionContexts;
using Priretro.Netcore.Utils.ConnectionData;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Priretro.Netcore.Tests;

/// <summary>
/// What the tests call through the bridge, and the helpers that send commands to it.
/// </summary>
public class Probe
{
    public static readonly Command ProbeType = T("Priretro.Netcore.Tests.Probe"), Int = T("System.Int32");
    public static int Counter;
    public int Field;
    public int X { get; set; }
    public string? Name { get; set; }
    public event EventHandler<int>? Raised;

    public static int Add(int a, int b = 10) => a + b;
    public static int Apply(Converter<int, int> converter, int value) => converter(value);
    public static object Header(string name) => ExecutionResultContextRegistry.Values[name];
    public static void Record(object sender, int value) => Counter = value;
    public void Raise(int value) => Raised?.Invoke(this, value);
    public string Names<T>(string suffix = "!") => typeof(T).Name + suffix;
    public string Pair<T1, T2>() => typeof(T1).Name + typeof(T2).Name;

    public static Command C(CommandType type, params object[] payload) => new Command(RuntimeName.CNode, type, payload);
    public static Command T(string name, params object[] types) => C(CommandType.GetType, types.Prepend(name).ToArray());
    public static Command Ref(Command response) => C(ResolveInstance, response.Payload[0]);
    public static Command Send(Command command, IConnectionData? connection = null) =>
        Interpreter.Execute(Guid.Empty, command, connection ?? new InMemoryConnectionData());

    /// <summary>
    /// Fails the test, showing the whole response text, unless the answer is a Value command;
    /// otherwise it returns the first payload item.
    /// </summary>
    public static object ValueOf(Command command)
    {
        var response = Send(command);
        Assert.True(response.CommandType == Value, response.ToString());
        return response.Payload[0];
    }
}
