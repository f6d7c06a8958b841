/*
 * Calling Sync runs a resolver for each object linked through SyncWith, which returns this for
 * chaining. IsSyncing flags on both sides keep a resolver that calls back into Sync from looping.
 */
using System;
using System.Collections.Generic;

namespace C1.Blazor.Input
{
    internal class Synced
    {
        private readonly List<SyncedLink> _syncedList = new();

        public bool IsSyncing { get; set; }

        public Synced SyncWith(Synced synced, Action resolver)
        {
            _syncedList.Add(new(synced, resolver));
            return this;
        }

        public void Sync()
        {
            // A reentrant call made while this object's resolvers are running returns here, so
            // each link resolves once per outer Sync.
            if (IsSyncing)
                return;
            IsSyncing = true;
            for (var i = 0; i < _syncedList.Count; i++)
            {
                _syncedList[i].Resolve();
            }
            IsSyncing = false;
        }

        private class SyncedLink
        {
            private readonly Synced _synced;
            private readonly Action _resolver;

            public SyncedLink(Synced synced, Action resolver)
            {
                _synced = synced;
                _resolver = resolver;
            }

            public void Resolve()
            {
                // The linked object is marked as syncing, so any Sync call the resolver causes on
                // it returns at once.
                _synced.IsSyncing = true;
                _resolver();
                _synced.IsSyncing = false;
            }
        }
    }
}
