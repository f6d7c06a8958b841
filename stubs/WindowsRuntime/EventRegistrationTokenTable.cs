// Stand-in, written from its callers (the UWP collection views of 522_C1UWPCollectionView, 415_C1Xaml): the table in
// which a class keeps the handlers of an event it implements for the Windows Runtime. Handlers are added and removed
// by value; InvocationList is their combined delegate, null when none is attached.
using System;
using System.Collections.Generic;
using System.Threading;

namespace System.Runtime.InteropServices.WindowsRuntime
{
    public sealed class EventRegistrationTokenTable<T> where T : class
    {
        private readonly List<Delegate> _handlers = new List<Delegate>();

        /// <summary>
        /// Returns the table in the field, creating it there on first use.
        /// </summary>
        public static EventRegistrationTokenTable<T> GetOrCreateEventRegistrationTokenTable(ref EventRegistrationTokenTable<T> refEventTable)
        {
            if (refEventTable == null)
                Interlocked.CompareExchange(ref refEventTable, new EventRegistrationTokenTable<T>(), null);
            return refEventTable;
        }

        public T InvocationList
        {
            get
            {
                lock (_handlers)
                    return (T)(object)Delegate.Combine(_handlers.ToArray());
            }
        }

        public void AddEventHandler(T handler)
        {
            if (handler == null)
                return;
            lock (_handlers)
                _handlers.Add((Delegate)(object)handler);
        }

        /// <summary>
        /// Removes the last registration of the handler, as removing an event handler does.
        /// </summary>
        public void RemoveEventHandler(T handler)
        {
            if (handler == null)
                return;
            lock (_handlers)
            {
                int i = _handlers.LastIndexOf((Delegate)(object)handler);
                if (i >= 0)
                    _handlers.RemoveAt(i);
            }
        }
    }
}
