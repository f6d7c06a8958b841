using System;
using C1.MisaVia;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents a collection of cover elements.
    /// </summary>
    public class CoverElementCollection : C1ObservableKeyedCollection<object, CoverElement>
    {
        /// <summary>
        /// Items are keyed by CoverElement.DataObject, so adding a second element for the same data
        /// object throws.
        /// </summary>
        private readonly CoverElementsPane _owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="CoverElementCollection"/> class.
        /// </summary>
        /// <param name="owner">The owner of this collection.</param>
        public CoverElementCollection(CoverElementsPane owner)
        {
            if (owner == null)
                throw new ArgumentNullException("owner");
            _owner = owner;
        }

        /// <summary>
        /// Gets the owner of this collection.
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        public CoverElementsPane Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Gets the <see cref="CoverElement"/> at the specified index.
        /// </summary>
        /// <returns>The <see cref="CoverElement"/> at the specified index.</returns>
        public new CoverElement this[int index]
        {
            get
            {
                return base[index];
            }
        }

        /// <summary>
        /// When implemented in a derived class, extracts the key
        /// from the specified element.
        /// </summary>
        /// <param name="item">The element from which to extract the key.</param>
        /// <returns>The key for the specified element.</returns>
        protected override object GetKeyForItem(CoverElement item)
        {
            return item.DataObject;
        }
    }
}
