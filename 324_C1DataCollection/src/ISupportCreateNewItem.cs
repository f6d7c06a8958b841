namespace C1.DataCollection
{
    /// <summary>
    /// Defines a method that creates a new object that is added to a collection implementing <see cref="ISupportEditing"/> interface.
    /// </summary>
    public interface ISupportCreateNewItem
    {
        /// <summary>
        /// Creates a new item that is to be added to a collection.
        /// </summary>
        /// <returns>The new item added to the collection.</returns>
        object CreateNewItem();
    }
}
