using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace C1.Framework
{
    /// <summary>
    /// Represents a collection. 
    /// </summary>
    /// <typeparam name="T">The type of the elements in the collection.</typeparam>
    public abstract class TreeCollection<T> : ObservableCollection<T> where T : Element, new()
    {
        /// <summary>
        /// Create a new instance of the TreeCollection class.
        /// </summary>
        protected TreeCollection(Element parent)
        {
            // A null parent means changes only raise CollectionChanged and mark nothing dirty.
            Parent = parent;
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public Element Parent { get; }

        /// <summary>
        /// Adds a new Element item to TreeCollection.
        /// </summary>
        public T Add()
        {
            // Requires a public parameterless constructor, which the new() constraint guarantees.
            T item = new T();
            Add(item);
            return item;
        }

        /// <summary>
        /// Called when collection changed.
        /// </summary>
        /// <param name="e">The e.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // The parent is marked dirty before handlers run, so they see it needing layout.
            Parent?.SetDirty();
            base.OnCollectionChanged(e);
        }
    }
}
