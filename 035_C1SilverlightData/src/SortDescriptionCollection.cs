namespace C1.Silverlight.Data
{
    /// <summary>
    /// A typed collection that notifies any subscribers of SortDescriptions.changes when the collection has changed.
    /// </summary>
    public class SortDescriptionCollection : UpdatableCollection<SortDescription>
    {
        /// <summary>
        /// Creates a new instance of the default SortDescriptionCollection class.
        /// </summary>
        public SortDescriptionCollection()
        {
        }
    }
}
