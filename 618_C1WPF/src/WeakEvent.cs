using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.WPF
{
    /// <summary>
    /// Holds handlers weakly so subscribing does not keep their targets alive.
    /// </summary>
    class WeakEvent<T> where T:class
    {
        private List<WeakReference> _handlers = new List<WeakReference>();

        public WeakEvent()
        {
            // T cannot be constrained to Delegate in this language version, so it is checked at
            // run time.
            if (!typeof(T).IsSubclassOf(typeof(Delegate)))
            {
                throw new InvalidOperationException(typeof(T).Name + " is not a delegate type");
            }
        }
        public void Add(T handler)
        {
            _handlers.Add(new WeakReference(handler));
        }

        public void Remove(T handler)
        {
            // Removes the first entry whose target is this delegate instance; if none,
            // Remove(null) changes nothing.
            _handlers.Remove(_handlers.FirstOrDefault(w => w.Target == handler));
        }

        /// <summary>
        /// Returns the result of the last live handler; dead references are pruned during the call.
        /// </summary>
        public object Invoke(params object[] args)
        {
            object result = null;
            // A copy is iterated so pruning and handlers that add or remove do not break
            // enumeration.
            foreach (var wr in _handlers.ToList())
            {
                var d = wr.Target as Delegate;
                if (d != null)
                {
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
