namespace C1.DataFilter
{
    /// <summary>
    /// Represents a collection of filters.
    /// </summary>
    public class FilterCollection : ObservableCollectionBase<Filter>
    {
        /// <summary>
        /// Initializes a new instance of the FilterCollection.
        /// </summary>
        public FilterCollection() : base()
        {
        }
    }
}
