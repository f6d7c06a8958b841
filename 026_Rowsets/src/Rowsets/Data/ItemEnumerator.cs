using System;
using System.Collections;

namespace C1.Data
{
	/// <summary>
	/// Enumerates the items of an <see cref="ItemBindingList"/>.
	/// </summary>
	internal class ItemEnumerator : IEnumerator
	{
		#region ** fields
		private ItemBindingList _collection;
		private int _index;
		#endregion

		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="ItemEnumerator"/> class.
		/// </summary>
		/// <param name="collection"><see cref="ItemBindingList"/> that is to be enumerated</param>
		internal ItemEnumerator(ItemBindingList collection)
		{
			_collection = collection;
			_index = -1;
		}
		#endregion

		#region ** IEnumerator Implements

		/// <summary>
		/// Count is read on every step, so items added or removed during enumeration change the
		/// range instead of raising an error.
		/// </summary>
		public bool MoveNext()
		{
			return (++_index < _collection.Count);
		}

		public void Reset()
		{
			//Reset position back to start
			_index = -1;
		}

		/// <summary>
		/// Current is only valid after MoveNext has returned true; before that the index is -1 and
		/// the indexer throws.
		/// </summary>
		object IEnumerator.Current
		{
			get
			{
				return _collection[_index];
			}
		}
		#endregion


	}
}
