namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents a list that provide notifications.
    /// </summary>
    public interface INotifyCollection
    {
        /// <summary>
        /// Occurs when the collection is about to change.
        /// </summary>
        event NotifyCollectionEventHandler CollectionChanging;
        /// <summary>
        /// Occurs when the collection has been changed.
        /// </summary>
        event NotifyCollectionEventHandler CollectionChanged;
    }
}
