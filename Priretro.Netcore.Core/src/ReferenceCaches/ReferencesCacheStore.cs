using System.Collections.Concurrent;

namespace Priretro.Netcore.Core.ReferenceCaches;

/// <summary>
/// Holds the objects sent back as reference ids, until they are deleted.
/// </summary>
public class ReferencesCacheStore
{
    private readonly ConcurrentDictionary<string, object> _references = new ConcurrentDictionary<string, object>();

    public static ReferencesCacheStore Instance { get; } = new ReferencesCacheStore();

    public string CacheReference(object reference)
    {
        var id = Guid.NewGuid().ToString();
        _references[id] = reference;
        return id;
    }

    public object ResolveReference(string id) => _references[id];

    public bool DeleteReference(string id) => _references.TryRemove(id, out _);
}
