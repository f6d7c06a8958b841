namespace C1.Xaml.Document
{
    /// <summary>
    /// Specifies the type of a collection modification.
    /// </summary>
    public enum CollectionAction
    {
        /// <summary>
        /// The item has been inserted into the collection.
        /// </summary>
        Insert,

        /// <summary>
        /// The item has been removed from the collection.
        /// </summary>
        Remove,

        /// <summary>
        /// The item has been set (replaced) in the collection.
        /// </summary>
        Set,

        /// <summary>
        /// The collection has been cleared.
        /// </summary>
        Clear
    }
}
