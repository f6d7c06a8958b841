using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.CollectionView;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Represents an individual row in a bound <see cref="BrateTra"/>.
    /// </summary>
    public class GridBoundRow : GridRow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridBoundRow"/> class.
        /// </summary>
        /// <param name="collection">The source <see cref="ICollectionView"/> of the new <see cref="GridBoundRow"/>.</param>
        /// <param name="dataIndex">The index of the data item in the source <see cref="ICollectionView"/>.</param>
        public GridBoundRow(ICollectionView<object> collection, int dataIndex)
        {
            // This constructor leaves the item unresolved; DataItem reads it from the view at
            // DataIndex on first access.
            CollectionView = collection;
            DataIndex = dataIndex;
        }

        private object _dataItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridBoundRow"/> class.
        /// </summary>
        /// <param name="dataItem">The new row's data item.</param>
        public GridBoundRow(object dataItem)
        {
            // A row built from an item has no collection view and a DataIndex of -1, so DataItem
            // must never fall back to the lookup while _dataItem is null.
            _dataItem = dataItem;
            DataIndex = -1;
        }

        /// <summary>
        /// Gets the <see cref="ICollectionView"/> that this row is bound to.
        /// </summary>
        public ICollectionView<object> CollectionView { get; private set; }

        /// <summary>
        /// Gets the numeric index of the bound data item in the source <see cref="ICollectionView"/>.
        /// </summary>
        public int DataIndex { get; internal set; }

        /// <summary>
        /// Gets the data item bound to this <see cref="GridBoundRow"/>.
        /// </summary>
        public override object DataItem
        {
            get
            {
                if (_dataItem == null && CollectionView != null)
                {
                    // Resolved lazily and cached, so the view is read once per row; the change
                    // subscription is made here if OnAttached has run before the item was known.
                    _dataItem = ((IReadOnlyList<object>)CollectionView)[DataIndex];
                    if (Rows != null && _dataItem is INotifyPropertyChanged notifyDataItem)
                        notifyDataItem.PropertyChanged += OnDataItemPropertyChanged;
                }
                return _dataItem;
            }
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            if (_dataItem is INotifyPropertyChanged notifyDataItem)
                notifyDataItem.PropertyChanged += OnDataItemPropertyChanged;
        }

        /// <inheritdoc />
        protected override void OnDetached()
        {
            // Only the cached item is unsubscribed; if DataItem was never read, nothing was
            // subscribed.
            if (_dataItem is INotifyPropertyChanged notifyDataItem)
                notifyDataItem.PropertyChanged -= OnDataItemPropertyChanged;
        }

        private void OnDataItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only cells whose column binds the changed property are redrawn, then the change is
            // passed up so group totals refresh too.
            var columns = Grid.Columns.Where(c => c.Binding == e.PropertyName);
            foreach (var col in columns)
                Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, col.Index));
            // Update grouping and aggregations
            Parent?.OnDataItemPropertyChanged(sender, e);
        }
    }
}
