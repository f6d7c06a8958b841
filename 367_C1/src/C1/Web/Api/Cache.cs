// Written from the callers (no part holds them): the caches of the Web APIs' long-running objects, kept under an id
// that each manager takes from its content (585's AnalysisCacheManager and TokenCacheManager derive from
// CacheManager<T> and call Create, Contains, Get and Remove).
namespace C1.Web.Api
{
  using System;
  using System.Collections.Concurrent;

  /// <summary>
  /// An object kept in a cache.
  /// </summary>
  public class Cache<T>
  {
    internal Cache(string id, T content)
    {
      Id = id;
      Content = content;
    }

    public string Id { get; private set; }

    public T Content { get; private set; }
  }

  /// <summary>
  /// Keeps objects under the id that <see cref="GenerateId"/> gives them.
  /// </summary>
  public abstract class CacheManager<T>
  {
    readonly ConcurrentDictionary<string, Cache<T>> _items = new ConcurrentDictionary<string, Cache<T>>();

    protected abstract string GenerateId(T content);

    public Cache<T> Create(T content)
    {
      var cache = new Cache<T>(GenerateId(content), content);
      _items[cache.Id] = cache;
      return cache;
    }

    public bool Contains(string id)
    {
      return id != null && _items.ContainsKey(id);
    }

    /// <summary>
    /// Gives the cache kept under the id, or null.
    /// </summary>
    public Cache<T> Get(string id)
    {
      Cache<T> cache;
      return id != null && _items.TryGetValue(id, out cache) ? cache : null;
    }

    public void Remove(string id)
    {
      Cache<T> cache;
      if (id != null && _items.TryRemove(id, out cache))
      {
        var disposable = cache.Content as IDisposable;
        if (disposable != null)
          disposable.Dispose();
      }
    }
  }
}
