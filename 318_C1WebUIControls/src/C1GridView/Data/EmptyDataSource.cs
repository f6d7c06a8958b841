using System;
using System.Collections;

namespace C1.Web.UI.Controls.C1GridView.Data
{
	/// <summary>
	/// Collection that enumerates a given number of null items.
	/// </summary>
	public class EmptyDataSource : ICollection
	{
		#region ** fields
		int _itemsCount;
		#endregion

		#region ** ctors
		/// <summary>
		/// Creates new instance of <see cref="EmptyDataSource"/>
		/// </summary>
		/// <param name="itemsCount">Number of items returned by the <see cref="EmptyDataSource.GetEnumerator"/></param>
		public EmptyDataSource(int itemsCount)
		{
			_itemsCount = itemsCount;
		}
		#endregion

		#region ICollection Members

		public int Count
		{
			get	{ return _itemsCount; }
		}

		public bool IsReadOnly
		{
			get { return false;	}
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			get { return null; }
		}

		public IEnumerator GetEnumerator()
		{
			// A new enumerator each time, so enumerations do not affect each other.
			return new EmptyDataSourceEnumerator(_itemsCount);
		}

		/// <summary>
		/// Writes Count nulls starting at index; the array must have room for them.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			int i = index;

			IEnumerator ie = this.GetEnumerator();
			while (ie.MoveNext())
			{
				array.SetValue(ie.Current, i);
				i++;
			}
		}

		#endregion

		#region ** inner classes
		/// <summary>
		/// Internal enumerator class
		/// </summary>
		class EmptyDataSourceEnumerator : IEnumerator
		{
			#region ** fields
			public int _count;
			public int _index = -1;
			#endregion

			#region ** ctor
			public EmptyDataSourceEnumerator(int count)
			{
				_count = count;
			}
			#endregion

			#region IEnumerator Members
			public Boolean MoveNext()
			{
				_index++;
				// A zero or negative count gives no items.
				return _index < _count;
			}

			public Object Current
			{
				get
				{
					// Always null, whatever the position.
					return null;
				}
			}

			public void Reset()
			{
				_index = -1;
			}
			#endregion
		}
		#endregion
	}
}
