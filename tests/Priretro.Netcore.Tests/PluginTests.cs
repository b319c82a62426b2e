/*
 * Acts as both a sending plugin, which supplies "ann" under the name "user" for one Guid, and a
 * receiving plugin, which records each called type and method and throws for Min. The tests
 * register it, run commands, and then clear the static registries so that later tests see no
 * plugins. A second test checks that connection headers reach the called code and that both
 * context registries are empty afterwards.
 */
using Priretro.Netcore.Core.Interpreters;
using Priretro.Netcore.Plugins.ExecutionContexts;
using Priretro.Netcore.Plugins.Registries;
using Priretro.Netcore.Utils.ConnectionData;

namespace Priretro.Netcore.Tests;

public class PluginTests : ISendingPlugin, IReceivingPlugin
{
    private string? _seen;

    string ISendingPlugin.Name => "user";

    object ISendingPlugin.GetValue() => "ann";

    void IReceivingPlugin.Execute(Type type, MethodInfo method)
    {
        // The sent value is read back from the context registry, so the Min call records "ann
        // Math.Min". The throw that follows makes that call answer with
        // ArgumentOutOfRangeException.
        _seen = $"{ReceivingPluginsExecutionContextRegistry.Values["user"]} {type.Name}.{method.Name}";
        ArgumentOutOfRangeException.ThrowIfEqual(method.Name, "Min");
    }

    [Fact]
    public void PluginsWrapSeeAndRefuse()
    {
        var id = Guid.NewGuid();
        PluginRegistry.RegisterSendingPlugin(id, this);
        PluginRegistry.RegisterReceivingPlugin(this);
        var max = Interpreter.Execute(id, C(InvokeStaticMethod, T("System.Math"), "Max", 3, 7), new InMemoryConnectionData());
        var min = Interpreter.Execute(id, C(InvokeStaticMethod, T("System.Math"), "Min", 3, 7), new InMemoryConnectionData());
        // Send uses Guid.Empty, which has no sending plugin, so while the receiving plugin is
        // still registered this plain command is refused.
        var plain = Send(C(Value, 1));
        var load = Send(C(Load, typeof(Probe).Assembly.Location));
        PluginRegistry.SendingPlugins.Clear();
        PluginRegistry.ReceivingPlugins.Clear();
        Assert.Equal((7, "ann Math.Min", "ArgumentOutOfRangeException", 0), (max.Payload[0], _seen, min.Payload[0], load.Payload[0]));
        Assert.Equal("Receiving plugin is registered, but the command is not PluginWrapper.", plain.Payload[1]);
        // Once the registries are cleared, a PluginWrapper command is refused for the opposite
        // reason.
        plain = Send(C(PluginWrapper, C(Plugin), C(Value, 1)));
        Assert.Equal("Received a PluginWrapper command, but no receiving plugin is registered.", plain.Payload[1]);
    }

    [Fact]
    public void HeadersReachTheCalledCodeAsContextMetadata()
    {
        var connection = new InMemoryConnectionData();
        connection.GetHeaders()["X-Trace"] = "t1";
        Assert.Equal("t1", Send(C(InvokeStaticMethod, ProbeType, "Header", "X-Trace"), connection).Payload[0]);
        Assert.Empty(ExecutionResultContextRegistry.Values);
        Assert.Empty(ReceivingPluginsExecutionContextRegistry.Values);
    }
}
