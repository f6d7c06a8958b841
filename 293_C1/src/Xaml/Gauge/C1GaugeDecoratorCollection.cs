using System.Collections.Generic;
using System.Collections.ObjectModel;
using Windows.UI.Xaml;

namespace C1.Xaml.Gauge
{
    /// <summary>
    /// Represents a list of decorator objects used to decorate the axis with shapes like marks and labels.
    /// </summary>
    public class C1GaugeDecoratorCollection : Collection<C1GaugeDecorator>
    {
        /// <summary>
        /// Set once by the constructor; every insert, removal and replacement reaches the owning
        /// gauge's context through it.
        /// </summary>
        internal C1Gauge Gauge { get; private set; }

        internal C1GaugeDecoratorCollection(C1Gauge gauge)
        {
            Gauge = gauge;
        }

        /// <summary>
        /// Inserts a decorator in the specific position in the list.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert.</param>
        protected override void InsertItem(int index, C1GaugeDecorator item)
        {
            // The base insert runs first so the item is already in the list when its layout is
            // updated and the panels are rebuilt.
            base.InsertItem(index, item);

            // A decorator needs the shared drawing context before any layout work; IsVisible
            // returns false while Context is null.
            item.Context = Gauge.Context;
            item.UpdateLayout(UpdateLayoutReason.DefinitionChanged);

            // Rebuilds the decorator panels so the new item gets a place in the visual tree.
            Gauge.Context.FixDecoratorPanels();
        }

        /// <summary>
        /// Removes all decorators in the list.
        /// </summary>
        protected override void ClearItems()
        {
            // Snapshot taken before clearing, because after base.ClearItems the list is empty and
            // the old items could no longer be detached.
            var decorators = new List<C1GaugeDecorator>(this);
            base.ClearItems();

            foreach (var decorator in decorators)
            {
                // Detaching the context makes each removed decorator report itself as not visible.
                decorator.Context = null;
            }
            // Panels are rebuilt only after every context is cleared, so no removed decorator is
            // laid out again.
            Gauge.Context.FixDecoratorPanels();
            Gauge.UpdateLayout();
        }

        /// <summary>
        /// Removes the decorator at the specified index of the list.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // Read before removal, because afterwards the index points at the next item or is past
            // the end.
            C1GaugeDecorator item = this[index];
            base.RemoveItem(index);

            item.Context = null;

            Gauge.Context.FixDecoratorPanels();
            Gauge.UpdateLayout();
        }

        /// <summary>
        /// Replaces the decorator at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="item">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, C1GaugeDecorator item)
        {
            // The outgoing decorator is kept so its context can be detached once the new one is in
            // place.
            C1GaugeDecorator prev = this[index];
            base.SetItem(index, item);

            prev.Context = null;
            // The new item is given the context and laid out here, as in InsertItem.
            item.Context = Gauge.Context;
            item.UpdateLayout(UpdateLayoutReason.DefinitionChanged);

            Gauge.Context.FixDecoratorPanels();
            Gauge.UpdateLayout();
        }
    }
}
