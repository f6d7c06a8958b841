using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
    /// <summary>
    /// Describes how to sort the items in a <see cref="C1CollectionView"/>.
    /// </summary>
    public class SortDescription
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SortDescription"/> class.
        /// </summary>
        public SortDescription() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SortDescription"/> class using 
        /// the specified property name and sort direction.
        /// </summary>
        /// <param name="propertyName">Specifies the name of the property to sort by.</param>
        /// <param name="direction">Specifies the sort direction.</param>
        public SortDescription(string propertyName, ListSortDirection direction)
        {
            // The parameterless constructor leaves PropertyName null and Direction at Ascending,
            // the enum's zero value.
            this.PropertyName = propertyName;
            this.Direction = direction;
        }

        /// <summary>
        /// Gets or sets the name of the property to sort by.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Gets or sets the sort direction.
        /// </summary>
        public ListSortDirection Direction { get; set; }
    }

    /// <summary>
    /// Represents a collection of <see cref="SortDescription"/> objects.
    /// </summary>
    public class SortDescriptionCollection : ObservableCollection<SortDescription>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SortDescriptionCollection"/> class.
        /// </summary>
        public SortDescriptionCollection() { }
    }

    /// <summary>
    /// Provides data for the <see cref="C1CollectionView.PageChanging"/> event.
    /// </summary>
    public class PageChangingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PageChangingEventArgs"/> class.
        /// </summary>
        /// <param name="newPageIndex">New page index.</param>
        public PageChangingEventArgs(int newPageIndex)
        {
            // NewPageIndex is set only here. Handlers read it and may set Cancel, which starts
            // false.
            this.NewPageIndex = newPageIndex;
        }

        /// <summary>
        /// Gets the new index of the <see cref="C1CollectionView.PageIndex"/> property.
        /// </summary>
        public int NewPageIndex
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the value that indicates whether the event should be canceled.
        /// </summary>
        public bool Cancel
        {
            get;
            set;
        }
    }
}
