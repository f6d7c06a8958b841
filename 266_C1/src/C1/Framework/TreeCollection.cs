namespace C1.Framework
{
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;

    /// <summary>
    /// Represents a generic collection of <see cref="Element"/> derived objects.
    /// </summary>
    public abstract class TreeCollection<T> : ObservableCollection<T> where T : Element, new()
    {
        protected TreeCollection(Element parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// Gets the parent of the collection.
        /// </summary>
        public Element Parent { get; }

        /// <summary>
        /// Adds a new <see cref="Element"/> of specified type and returns added element.
        /// </summary>
        public T Add()
        {
            T item = new T();
            base.Add(item);
            return item;
        }

        /// <summary>
        /// Marks the Parent element as needing an update and raises the collection changed notification.
        /// </summary>
        /// <param name="e">System.Collections.Specialized.NotifyCollectionChangedEventArgs containing the event data.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Any change marks the owning element dirty before listeners are notified, so handlers
            // see it already marked; collections without a parent skip this.
            Parent?.SetDirty();
            base.OnCollectionChanged(e);
        }
    }
}
