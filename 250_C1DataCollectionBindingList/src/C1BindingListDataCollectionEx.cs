using System.ComponentModel;
using System.Data;
using C1.DataCollection;

namespace C1.DataCollection.BindingList
{
    /// <summary>
    /// Provides extension methods for working with binding lists and data tables as data collections.
    /// </summary>
    public static class C1BindingListDataCollectionEx
    {
        /// <summary>
        /// Creates a data collection wrapper for the specified binding list.
        /// </summary>
        /// <param name="bindingList">The binding list to wrap as a data collection.</param>
        /// <returns>A data collection that provides access to the binding list data.</returns>
        public static C1BindingListDataCollection AsDataCollection(this IBindingList bindingList) => new C1BindingListDataCollection(bindingList);

        /// <summary>
        /// Creates a data collection wrapper for the specified DataTable's default view.
        /// </summary>
        /// <param name="dataTable">The DataTable to wrap as a data collection.</param>
        /// <returns>A data collection that provides access to the DataTable's default view data.</returns>
        public static C1BindingListDataCollection AsDataCollection(this DataTable dataTable)
            => AsDataCollection((IBindingList)(dataTable.DefaultView));
    }
}
