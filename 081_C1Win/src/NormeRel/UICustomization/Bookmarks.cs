using System.Collections.Generic;

namespace C1.Win.NormeRel.UICustomization
{
	/// <summary>
	/// Contains all bookmarks in specific NormeRel object
	/// </summary>
	public class Bookmarks : IEnumerable<Bookmark>
	{
		#region Constructor
		internal Bookmarks()
		{
			
		}
		#endregion
		#region Fields
		List<Bookmark> _bookmarks = new List<Bookmark>();
		#endregion
		#region Properties
		/// <summary>
		/// Gets the number of the bookmarks
		/// </summary>
		public int Count
		{
			get
			{
				return _bookmarks.Count;
			}
		}
		/// <summary>
		/// Gets the specific bookmark based on its index
		/// </summary>
		public Bookmark this[int index]
		{
			get
			{
				return _bookmarks[index];
			}
		}
		#endregion
		#region Methods
		/// <summary>
		/// Updates all bookmarks
		/// </summary>
		/// <param name="bookmarks">List of Bookmark objects</param>
		internal void LoadBookmarks(Bookmark[] bookmarks)
		{
			// Replaces the whole list. The contents of the array are kept in order, and passing
			// null throws.
			_bookmarks.Clear();
			_bookmarks.AddRange(bookmarks);
		}


		#region IEnumerable<Bookmark> Members

		IEnumerator<Bookmark> IEnumerable<Bookmark>.GetEnumerator()
		{
			// Enumerates the live list, so calling LoadBookmarks during enumeration makes the
			// enumerator throw.
			return _bookmarks.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _bookmarks.GetEnumerator();
		}

		#endregion
		#endregion
	}
}
