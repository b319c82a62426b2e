namespace Priretro.Netcore.Plugins.ExecutionContexts;

/// <summary>
/// The header pairs that came with the command handled on this thread.
/// </summary>
public static class ExecutionResultContextRegistry
{
    private static readonly ThreadLocal<Dictionary<string, object>> _values = new ThreadLocal<Dictionary<string, object>>(() => new Dictionary<string, object>());

    public static Dictionary<string, object> Values { get => _values.Value!; set => _values.Value = value; }

    public static void Clear() => Values.Clear();
}
