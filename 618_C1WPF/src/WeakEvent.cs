/*
 * Holds event handlers of delegate type T through weak references and invokes them dynamically.
 * Handlers whose target object is alive are also stored in a ConditionalWeakTable keyed by that
 * target. Invoke drops references whose delegate has been collected and returns the last handler's
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace C1.WPF
{
    class WeakEvent<T> where T:class
    {
        private List<WeakReference> _handlers = new List<WeakReference>();
        // Ties each delegate's lifetime to its target without keeping the target alive.
        private ConditionalWeakTable<object, List<T>> _targets = new ConditionalWeakTable<object, List<T>>();

        public WeakEvent()
        {
            // T cannot be limited to delegates by its constraint, so the check is made at
            // construction and throws InvalidOperationException.
            if (!typeof(T).IsSubclassOf(typeof(Delegate)))
            {
                throw new InvalidOperationException(typeof(T).Name + " is not a delegate type");
            }
        }
        public void Add(T handler)
        {
            _handlers.Add(new WeakReference(handler));
            var d = handler as Delegate;
            if (d != null && d.Target != null)
            {
                // Keeps the delegate reachable from its target, so the weak reference in _handlers
                // survives until the target itself is collected.
                _targets.GetOrCreateValue(d.Target).Add(handler);
            }
        }

        public void Remove(T handler)
        {
            // Removes the first entry whose delegate equals handler. If there is none, Remove
            // receives null and nothing is removed.
            _handlers.Remove(_handlers.FirstOrDefault(w => w.Target == handler));
            var d = handler as Delegate;
            List<T> list;
            if (d != null && d.Target != null && _targets.TryGetValue(d.Target, out list))
            {
                list.Remove(handler);
            }
        }

        public object Invoke(params object[] args)
        {
            object result = null;
            // Iterates a copy so dead references can be removed from _handlers during the loop.
            foreach (var wr in _handlers.ToList())
            {
                var d = wr.Target as Delegate;
                if (d != null)
                {
                    // Each live handler runs with the same arguments, and only the last result is
                    // kept; with no live handlers the result is null.
                    result = d.DynamicInvoke(args);
                }
                else
                {
                    _handlers.Remove(wr);
                }
            }
            return result;
        }
    }
}
