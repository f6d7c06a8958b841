using System.Reflection;

namespace C1.Silverlight.Data
{
    /// <summary>
    /// Describes a property to sort on, and the direction of sorting.
    /// </summary>
    public struct SortDescription
    {
        /// <summary>
        /// Gets/sets the Property to use for sorting.
        /// </summary>
        public PropertyInfo PropertyInfo { get; set; }

        /// <summary>
        /// Gets/sets whether or not the data should be sorted in a descending manner.
        /// </summary>
        public bool Descending { get; set; }
    }
}
