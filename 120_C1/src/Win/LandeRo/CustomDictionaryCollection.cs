using System.Collections;

namespace C1.Win.LandeRo
{
	/// <summary>
	/// Custom Dictionary collection class.
	/// </summary>
	public class CustomDictionaryCollection : CollectionBase
	{
				
		/// <summary>
		/// Add a custom dictionary
		/// </summary>
		/// <param name="item">Dictionary to be added.</param>
		public void Add(DictionaryItem item)
		{
			InnerList.Add(item);
		}

		/// <summary>
		/// Indexer for Dictionary collection
		/// </summary>
        public DictionaryItem this[int index]
		{
			get
			{
                // Items added through the IList interface are not type-checked, so this cast can
                // throw InvalidCastException.
                return (DictionaryItem)InnerList[index];
			}
			set
			{
				InnerList[index] = value;			
			}
		}
		
		/// <summary>
		/// Insert a item into dictionary collection at specified index.
		/// </summary>
		/// <param name="index">Zero based index</param>
		/// <param name="item">object to be inserted.</param>
        public void InsertAt(int index, DictionaryItem item)
		{
			// An index equal to Count appends; a larger one throws.
			InnerList.Insert(index ,item);
		}
		
		/// <summary>
		/// Remove item at specified index.
		/// </summary>
		/// <param name="index">Zero based index</param>
		public void Remove(int index)
		{
			InnerList.RemoveAt(index);
		}
		/// <summary>
		/// Remove all items from collection.
		/// </summary>
		public new void Clear()
		{
			// Hides CollectionBase.Clear; calling InnerList directly skips the OnClear and
			// OnClearComplete hooks.
			InnerList.Clear();
		}
	}
}
