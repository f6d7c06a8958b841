using System;
using System.Collections.Generic;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
    /// <summary>
    /// Represents collection view used by DataGrid for holding/manipulating DataGrid data.
    /// </summary>
    public interface IC1CollectionView : ICollectionView, IList<object>
    {
        /// <summary>
        /// Gets a value indicating whether this view supports filtering.
        /// </summary>
        bool CanFilter { get; }

        /// <summary>
        /// Gets or sets the filter to be used to exclude items from the collection of items returned by the view.
        /// </summary>
        Predicate<object> Filter { get; set; }

        /// <summary>
        /// Gets a value indicating whether this view supports sorting.
        /// </summary>
        bool CanSort { get; }

        /// <summary>
        /// Gets a collection of <see cref="System.ComponentModel.SortDescription"/> to use when sorting the view.
        /// </summary>
        SortDescriptionCollection SortDescriptions { get; }

        /// <summary>
        /// Gets a value indicating whether this view supports grouping.
        /// </summary>
        bool CanGroup { get; }

        /// <summary>
        /// Gets an observable collection of <see cref="C1.Xaml.GroupDescription"/> objects that describe how the items in the collection are grouped in the view.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<GroupDescription> GroupDescriptions { get; }

        /// <summary>
        /// Gets the underlying, unfiltered collection.
        /// </summary>
        System.Collections.IEnumerable SourceCollection { get; }

        /// <summary>
        /// Returns an object that makes the <see cref="IC1CollectionView"/> ignore change notifications and refresh operations until the returned object is disposed.
        /// </summary>
        /// <returns>An <see cref="System.IDisposable"/> object that should be disposed when the desired refresh deferral period is complete.</returns>
        IDisposable DeferRefresh();

        /// <summary>
        /// Re-create the view.
        /// </summary>
        void Refresh();
    }
}
