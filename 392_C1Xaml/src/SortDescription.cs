using System.Collections.ObjectModel;
using System.ComponentModel;

namespace C1.Xaml
{
    /// <summary>
    /// Defines the sort order for a <see cref="BrateTra"/>
    /// </summary>
    public class SortDescription
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SortDescription"/> defines a sort order for a <see cref="BrateTra"/>.
        /// </summary>
        public SortDescription() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SortDescription"/> defines a sort order for a <see cref="BrateTra"/>.
        /// </summary>
        /// <param name="propertyName">The property name to sort.</param>
        /// <param name="direction">The sort <see cref="ListSortDirection"/>.</param>
        public SortDescription(string propertyName, ListSortDirection direction) : base()
        {
            // No check is made on propertyName; it is stored as given. The parameterless
            // constructor leaves PropertyName null and Direction at Ascending, which is
            // ListSortDirection's zero value.
            PropertyName = propertyName;
            Direction = direction;
        }

        /// <summary>
        /// Gets or sets the property name of the <see cref="SortDescription"/>.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Gets or sets whether to sort the property in ascending order (default) or descending order.
        /// </summary>
        public ListSortDirection Direction { get; set; }
    }

    /// <summary>
    /// Defines a collection of <see cref="SortDescription"/> objects.
    /// </summary>
	public class SortDescriptionCollection : ObservableCollection<SortDescription>
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="SortDescriptionCollection"/> defines a collection of <see cref="SortDescription"/> objects.
        /// </summary>
        public SortDescriptionCollection() : base()
        {
        }
	}
}
