// The UWP form of the Android grid's GridBoundRow (005_C1AndroidGrid/src/GridBoundRow.cs), which no UWP part holds, in this grid's namespace.
using System;
using System.ComponentModel;
#if WINDOWS_UWP
using CollectionViewOfObjects = C1.CollectionView.ICollectionView<object>;
namespace C1.UWP.Grid
#else
using CollectionViewOfObjects = C1.DataCollection.IDataCollection<object>;
namespace C1.WPF.Grid
#endif
{
    /// <summary>
    /// Represents a row bound to a data item from the <see cref="GridBase.CollectionView"/>.
    /// </summary>
    public class GridBoundRow : GridRow
    {
        /// <summary>
        /// Cached data item; for a row built from a collection it stays null until DataItem is
        /// first read.
        /// </summary>
        object _dataItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridBoundRow"/> class.
        /// </summary>
        /// <param name="collection">The <see cref="C1.CollectionView.ICollectionView{T}"/> that contains this row.</param>
        /// <param name="dataIndex">The index of this row data item.</param>
        public GridBoundRow(CollectionViewOfObjects collection, int dataIndex)
        {
            this.CollectionView = collection;
            DataIndex = dataIndex;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridBoundRow"/> class.
        /// </summary>
        /// <param name="dataItem">The row data item.</param>
        public GridBoundRow(object dataItem)
        {
            _dataItem = dataItem;
            // A row built from a bare item has no collection index, so -1 marks it as not indexed.
            DataIndex = -1;
        }

        /// <summary>
        /// Gets the <see cref="C1.CollectionView.ICollectionView{T}"/> that contains this row.
        /// </summary>
        public CollectionViewOfObjects CollectionView { get; private set; }

        /// <summary>
        /// Gets the index of this row data item.
        /// </summary>
        public int DataIndex { get; internal set; }

        /// <summary>
        /// Gets the data item represented by the row.
        /// </summary>
        public override object DataItem
        {
            get
            {
                // Lazy fetch: the item is read from the collection only once, on first access, and
                // subscribed to then if the row is attached. A null item is looked up again on each read and never subscribed.
                if (_dataItem == null && CollectionView != null)
                {
                    _dataItem = CollectionView[DataIndex];
                    if (Rows != null && _dataItem is INotifyPropertyChanged notifyPropertyChanged)
                        notifyPropertyChanged.PropertyChanged += OnDataItemPropertyChanged;
                }
                return _dataItem;
            }
        }

        /// <summary>
        /// This method is called when the row was attached to a Grid.
        /// </summary>
        protected override void OnAttached()
        {
            // Subscribes only when the item has already been fetched; otherwise the DataItem
            // getter subscribes later.
            if(_dataItem is INotifyPropertyChanged notifyPropertyChanged)
                notifyPropertyChanged.PropertyChanged += OnDataItemPropertyChanged;
        }

        /// <summary>
        /// This method is called when the row was detached from a Grid.
        /// </summary>
        protected override void OnDetached()
        {
            if (_dataItem is INotifyPropertyChanged notifyPropertyChanged)
                notifyPropertyChanged.PropertyChanged -= OnDataItemPropertyChanged;
        }

        /// <summary>
        /// Refreshes each cell whose column binding matches the changed property name, then lets
        /// the parent group row update its aggregates.
        /// </summary>
        private void OnDataItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only refresh change if the property is visible on the grid
            foreach (var col in Grid.Columns)
            {
                if (col.Binding == e.PropertyName)
                    Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, col.Index));
            }
            // Forward the data change to the parent row so that the aggregate can be recalculated
            Parent?.OnDataItemPropertyChanged(sender, e);
        }
    }
}
