/*
 * Wraps one System.Windows.Forms.CurrencyManager, passed in at construction, and forwards every
 * call, property read and event subscription to it unchanged. The one exception is the Position
 * setter, which assigns only when the value differs. Callers reach the manager's list, current
 * item, bindings and edit operations through this single reference, and SameObject lets them check
 * whether a given manager is the one wrapped here.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Data
{
    internal class C1CurrencyManager
    {
        /// <summary>
        /// Stored as given and never replaced; every member dereferences it, so a null passed to
        /// the constructor only fails later, at the first forwarded call.
        /// </summary>
        private System.Windows.Forms.CurrencyManager currencyManager;

        internal C1CurrencyManager(System.Windows.Forms.CurrencyManager currencyManager)
        {
            this.currencyManager = currencyManager;
        }

        /// <summary>
        /// Compares references with ==. It returns true only when the argument is the very instance
        /// wrapped here, not an equal-looking manager over the same list.
        /// </summary>
        internal bool SameObject(System.Windows.Forms.CurrencyManager otherCurrencyManager)
        {
            return currencyManager == otherCurrencyManager;
        }

        internal void AddNew()
        {
            currencyManager.AddNew();
        }

        internal void CancelCurrentEdit()
        {
            currencyManager.CancelCurrentEdit();
        }

        internal void EndCurrentEdit()
        {
            currencyManager.EndCurrentEdit();
        }

        internal System.ComponentModel.PropertyDescriptorCollection GetItemProperties()
        {
            return currencyManager.GetItemProperties();
        }

        internal void Refresh()
        {
            currencyManager.Refresh();
        }

        /// <summary>
        /// The index is handed straight to the manager, so its range checks and its exceptions for
        /// a bad index apply here unchanged.
        /// </summary>
        internal void RemoveAt(int index)
        {
            currencyManager.RemoveAt(index);
        }

        /// <summary>
        /// ResumeBinding and SuspendBinding forward to the manager and are meant to be called in
        /// pairs around bulk changes to the list.
        /// </summary>
        internal void ResumeBinding()
        {
            currencyManager.ResumeBinding();
        }

        internal void SuspendBinding()
        {
            currencyManager.SuspendBinding();
        }

        internal BindingsCollection Bindings
        {
            get 
            {
                return currencyManager.Bindings;
            }
        }

        internal int Count
        {
            get
            {
                return currencyManager.Count;
            }
        }

        internal object Current
        {
            get
            {
                return currencyManager.Current;
            }
        }

        internal System.Collections.IList List
        {
            get
            {
                return currencyManager.List;
            }
        }

        /// <summary>
        /// Reads and writes the manager's current row index within List, which runs from 0 to Count
        /// - 1.
        /// </summary>
        internal int Position
        {
            get
            {
                return currencyManager.Position;
            }
            set
            {
                // Assigning the position it already holds makes no call into the manager. For
                // example, setting 3 while Position is 3 does nothing at all.
                if (currencyManager.Position != value)
                    currencyManager.Position = value;
            }
        }

        /// <summary>
        /// These add and remove methods attach and detach handlers directly on the manager's
        /// events. To detach a handler, pass the same delegate instance that was added.
        /// </summary>
        internal void AddHandlerPositionChanged(System.EventHandler handler)
        {
            currencyManager.PositionChanged += handler;
        }

        internal void RemoveHandlerPositionChanged(System.EventHandler handler)
        {
            currencyManager.PositionChanged -= handler;
        }

        internal void AddHandlerItemChanged(System.Windows.Forms.ItemChangedEventHandler handler)
        {
            currencyManager.ItemChanged += handler;
        }

        internal void RemoveHandlerItemChanged(System.Windows.Forms.ItemChangedEventHandler handler)
        {
            currencyManager.ItemChanged -= handler;
        }
    }
}
