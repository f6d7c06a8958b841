namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents an object that provides notifications when its property changes. 
    /// </summary>
    /// <remarks>
    /// The object must notify the clients each time a property changes.
    /// </remarks>
    public interface INotifyObject
    {
        /// <summary>
        /// Occurs when a property of an object is about to change.
        /// </summary>
        event PropertyNotifyEventHandler PropertyChanging;
        /// <summary>
        /// Occurs when a property of an object has been changed.
        /// </summary>
        event PropertyNotifyEventHandler PropertyChanged;
    }
}
