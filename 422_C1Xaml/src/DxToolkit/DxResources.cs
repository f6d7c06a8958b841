// Written for the build from its callers (no part holds it): the toolkit's resource cache. A resource (a brush, a
// bitmap) is kept in a slot whose id NativeResources.GetID hands out once per user; DxResources.Get makes it on first
// use with the host and keeps it until DiscardAll (device loss, suspension or shutdown), when each is disposed.
using System;
using System.Collections.Generic;
using System.Threading;

namespace C1.Xaml.DxToolkit
{
    internal static class NativeResources
    {
        private static int _lastID;

        /// <summary>A new slot id, unique in the process.</summary>
        internal static int GetID()
        {
            return Interlocked.Increment(ref _lastID);
        }
    }

    internal class DxResources
    {
        private readonly DxHost _host;
        private readonly Dictionary<int, object> _items = new Dictionary<int, object>();

        internal DxResources(DxHost host)
        {
            _host = host;
        }

        internal int Count => _items.Count;

        /// <summary>The resource in the slot id, made by create with the host when the slot is empty.</summary>
        internal object Get(ref int id, Func<DxHost, object> create)
        {
            if (id == 0)
                id = NativeResources.GetID();
            if (!_items.TryGetValue(id, out object item))
            {
                item = create(_host);
                _items[id] = item;
            }
            return item;
        }

        /// <summary>Disposes every kept resource and empties the cache.</summary>
        internal void DiscardAll()
        {
            foreach (var item in _items.Values)
                (item as IDisposable)?.Dispose();
            _items.Clear();
        }
    }
}
