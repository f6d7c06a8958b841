using C1.DataCollection;
using System.Collections.ObjectModel;
using System.Windows;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Represents a collection of <see cref="GridAggregateFunction"/> objects.
    /// </summary>
    public class GridAggregateFunctionCollection : C1DataCollectionList<GridAggregateFunction>
    {
        /// <summary>
        /// Backing store is a fresh observable list per instance, wrapped so the base list can
        /// expose data-collection features.
        /// </summary>
        private IDataCollection<GridAggregateFunction> _collection = new C1WrapDataCollection<GridAggregateFunction>(new ObservableCollection<GridAggregateFunction>());
        /// <summary>
        /// The base constructor receives null, so items live only in this wrapped collection.
        /// </summary>
        protected override IDataCollection<GridAggregateFunction> DataCollection => this._collection;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridAggregateFunctionCollection"/> class.
        /// </summary>
        public GridAggregateFunctionCollection() : base(null)
        {
        }
    }
}
