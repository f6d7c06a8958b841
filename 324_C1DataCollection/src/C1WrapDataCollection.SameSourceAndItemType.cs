using System;
using System.Collections.Generic;
using C1.Core;

namespace C1.DataCollection
{
    /// <summary>
    /// Provides data model and functionality for data collections with collection changing and property changing notification support.
    /// </summary>
    /// <typeparam name="T"> The type of item to wrap.</typeparam>
    public class C1WrapDataCollection<T> : C1WrapDataCollection<T, T> where T : class
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1WrapDataCollection{T}"/> class.
        /// </summary>
        protected C1WrapDataCollection() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1WrapDataCollection{T}"/> class.
        /// </summary>
        /// <param name="source"> The C1WrapDataCollection source. </param>
        public C1WrapDataCollection(System.Collections.IEnumerable source) : base(source)
        {
        }

        #region IReadOnlyCollection Abstract Members  
        /// <summary>
        /// Gets the index of an item in the collection.
        /// </summary>
        /// <param name="item"> Item of the C1WrapDataCollection class. </param>
        /// <returns>
        /// Index of the item in the collection.
        /// </returns>
        public override int IndexOf(T item)
        {
            // When no specialized internal list was built, the wrapper is a pass-through, so the
            // index is asked of the source directly instead of the base lookup.
            if (InternalList == Source)
            {
                // Typed indexing support is tried first, then the untyped data-collection
                // contract, and only then the plain source lookup.
                if (Source is ISupportIndexing<T> source)
                    return source.IndexOf(item);
                else if (Source is IDataCollection<object> dataSource)
                    return dataSource.IndexOf(item);
                else
                    return Source.IndexOf(item);
            }
            // Once CreateInternalList returns a different list, indexes refer to that list and the
            // base lookup handles them.
            return base.IndexOf(item);
        }

        /// <summary>
        /// Retrieves <see cref="Type"/> of the items in this data collection.<para/>
        /// The default behavior is to find out if type of <see cref="Source"/> possesses an indexer
        /// and return back it's type. Otherwise, <see cref="Source"/> gets inspected for <see cref="IEnumerable{T}"/>
        /// interface and, if found, type of T is returned.
        /// </summary>
        /// <returns>a Type of the items in this data collection</returns>
        public override Type GetItemType()
        {
            // A source data collection reports its own item type; otherwise the type is taken from
            // the underlying source through the ISupportSource view.
            return (Source as IDataCollection<object>)?.GetItemType() ?? ((ISupportSource)this).Source.GetItemType();
        }

        #endregion IReadOnlyCollection Abstract Members

        /// <summary>
        /// Method that allows you to hook a specialized update to the <see cref="C1WrapDataCollection{T, U}.InternalList"/>.
        /// </summary>
        /// <param name="source">An enumeration of <see cref="T"/> to use as our base set.</param>
        /// <returns>An enumeration of <see cref="T"/> as the new base set for the collection.</returns>
        protected override IReadOnlyList<T> CreateInternalList(IReadOnlyList<T> source)
        {
            // Returning the source itself keeps InternalList equal to Source, which is what
            // IndexOf tests to take its pass-through path.
            return source;
        }
    }
}
