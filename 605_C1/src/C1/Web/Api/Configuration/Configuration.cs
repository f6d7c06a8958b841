// Written from the callers (046's PdfProviderManager, 047's ReportProviderManager): the named providers that the
// application registers at start (app.UsePdfProviders().Add(...)) and the services look up by a path's first segment.
namespace C1.Web.Api.Configuration
{
    using System;
    using System.Collections.Generic;

    /// <summary>Providers registered by name.</summary>
    public abstract class Manager<T>
    {
        readonly IDictionary<string, T> _items = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);

        public Manager<T> Add(string key, T provider)
        {
            _items[key] = provider;
            return this;
        }

        public bool Contains(string key)
        {
            return key != null && _items.ContainsKey(key);
        }

        public T Get(string key)
        {
            return _items[key];
        }

        public void Remove(string key)
        {
            _items.Remove(key);
        }
    }
}
