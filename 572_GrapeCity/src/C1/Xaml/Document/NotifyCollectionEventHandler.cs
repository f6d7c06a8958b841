namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents a method that handles collection change notifications.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event data.</param>
    public delegate void NotifyCollectionEventHandler(object sender, NotifyCollectionEventArgs e);
}
