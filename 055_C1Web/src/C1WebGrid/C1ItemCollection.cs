using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;

namespace C1.Web.C1WebGrid
{
	/// <summary>
    /// Provides a collection of <see cref="C1GridItem"/> objects that represent the rows within a control.
	/// </summary>
	public class C1ItemCollection : System.Collections.ICollection
	{
		private ArrayList items = new ArrayList();

		/// <summary>
		/// Creates a new instance of the <see cref="C1ItemCollection"/> class.
		/// </summary>
		public C1ItemCollection()
		{

		}

        /// <summary>
        /// Gets or sets a <see cref="C1GridItem"/> object at the specified index.
        /// </summary>
        public C1GridItem this[int index]
        {
            get
            {
                // The cast throws if a non-C1GridItem is stored.
                return (C1GridItem)items[index];
            }
            set
            {
                items[index] = value;
            }
        }

        /// <summary>
        /// Copies the <see cref="C1GridItem"/> objects from the collection to an array, 
        /// starting at a particular index.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            // Copies the row references themselves.
            items.CopyTo(array,index);
        }

        /// <summary>
        /// Gets the number of <see cref="C1GridItem"/> objects in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the collection is sysnchronized.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                return items.IsSynchronized;
            }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the collection.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return items.SyncRoot;
            }
        }

		/// <summary>
		/// Creates an enumerator that can iterate through a collection.
		/// </summary>
		/// <returns>
		/// An <see cref="IEnumerator"/> that can iterate through a collection.
		/// </returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Enumerates the underlying list; changing the items during enumeration throws.
            return items.GetEnumerator();
        }

        internal void AddItem(C1GridItem item)
        {
            items.Add(item);
        }

        internal void ClearItems()
        {
            items.Clear();
        }
	}
}
