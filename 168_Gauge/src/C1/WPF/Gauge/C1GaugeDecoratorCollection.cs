using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace C1.WPF.Gauge
{
    /// <summary>
    /// A collection of <see cref="C1GaugeDecorator"/> elements.
    /// </summary>
    public class C1GaugeDecoratorCollection : Collection<C1GaugeDecorator>
    {
        #region internal class

        internal C1Gauge Gauge { get; private set; }

        #endregion

        #region ctor
        internal C1GaugeDecoratorCollection(C1Gauge gauge)
        {
            Gauge = gauge;
        }
        #endregion

        #region protected methods

        /// <summary>
        /// Inserts an element into the collection.
        /// </summary>
        /// <param name="index">The zero-based index at which to insert item.</param>
        /// <param name="item">The object to insert. The value can be null.</param>
        protected override void InsertItem(int index, C1GaugeDecorator item)
        {
            base.InsertItem(index, item);
            item.Context = Gauge.Context;
            item.UpdateLayout(UpdateLayoutReason.DefinitionChanged);
            // Decorator panels are rebuilt after every change, so their set always matches the
            // collection.
            Gauge.Context.FixDecoratorPanels();
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // The items are copied first because the base clear empties the collection before
            // their contexts can be detached.
            var oldItems = new List<C1GaugeDecorator>(this);
            base.ClearItems();

            // Setting Context to null unhooks each decorator's layout handler and removes the
            // presenters it added.
            foreach (var item in oldItems)
                item.Context = null;

            Gauge.Context.FixDecoratorPanels();
            Gauge.UpdateLayout();
        }

        /// <summary>
        /// Removes the element at the specified index of the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            // The item is read before removal and detached afterward, so it no longer receives
            // layout events from this gauge.
            item.Context = null;
            Gauge.Context.FixDecoratorPanels();
            Gauge.UpdateLayout();
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="item">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, C1GaugeDecorator item)
        {
            var oldItem = this[index];
            base.SetItem(index, item);
            oldItem.Context = null;
            // A null replacement is allowed; the old item is always detached.
            if (item != null)
                item.Context = Gauge.Context;
            Gauge.Context.FixDecoratorPanels();
            Gauge.UpdateLayout();
        }

        #endregion
    }
}
