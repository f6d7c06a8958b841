using System;
using System.Collections.Generic;

#pragma warning disable 1591

namespace C1.MisaVia
{
	/// <summary>
	/// List of DateTime items, which maintains sorted order.
	/// </summary>
	public class DateList
	{
		private System.Collections.Generic.List<System.DateTime> _items;

		#region public & internal interfaces
		#region constructor

		/// <summary>
		/// Constructor of the class
		/// </summary>
		public DateList()
		{
			this._items = new System.Collections.Generic.List<System.DateTime>();
		}

		#endregion

		#region event

		/// <summary>
		/// Raised with null EventArgs, so handlers must not read the argument.
		/// </summary>
		internal event EventHandler ListChanged;

		private void OnListChanged()
		{

			if (ListChanged != null)
			{
                ListChanged(this, (EventArgs)null);
			}
		}
		#endregion

		#region List methods

		/// <summary>
		/// Adds <see cref="DateTime"/> to the list.
		/// </summary>
		/// <param name="item"></param>
		public void Add(System.DateTime item)
		{
			// Only the date part is kept. Adding a date already present returns early and raises
			// no event, so the list never holds duplicates.
			item = item.Date;
			int index = this._items.BinarySearch(item);
			if (index < 0)
			{
				// The complement of a negative result is the insertion point. With [Jan 1, Jan 5],
				// adding Jan 3 gives ~1, so it is inserted at index 1 and the order is kept.
				index = ~index;
			}
			else
			{
				return;
			}
			this._items.Insert(index, item);
			this.OnListChanged();
		}

		/// <summary>
		/// Clears date list.
		/// </summary>
		public void Clear()
		{
			this._items.Clear();
			this.OnListChanged();
		}
		
		/// <summary>
		/// Removes <see cref="DateTime"/> to the list.
		/// </summary>
		/// <param name="item"></param>
		public void Remove(System.DateTime item)
		{
			this._items.Remove(item.Date);
			this.OnListChanged();
		}

		/// <summary>
		/// Removes <see cref="DateTime"/> at the specified index from the list.
		/// </summary>
		/// <param name="index"></param>
		public void RemoveAt(int index)
		{
			this._items.RemoveAt(index);
			this.OnListChanged();
		}

		/// <summary>
		/// Number of <see cref="DateTime"/> items.
		/// </summary>
		public int Count
		{
			get
			{
				return this._items.Count;
			}
		}

		/// <summary>
		/// List of <see cref="DateTime"/> items.
		/// </summary>
		public System.Collections.Generic.List<DateTime> Items
		{
			// This is the backing list itself. Every search here assumes it stays sorted and holds
			// dates without a time part.
			get { return this._items; }
		}
		#endregion

		#region Searches
		/// <summary>
		/// Checks whether list includes the specified date.
		/// </summary>
		/// <param name="item">Date to check for containment.</param>
		/// <returns>true if list contains the specified date.</returns>
		public bool Contains(System.DateTime item)
		{
			return this._items.BinarySearch(item.Date) >= 0;
		}

		/// <summary>
		/// Checks whether list includes any of the specified dates.
		/// </summary>
		/// <param name="days">Dates to check for containment.</param>
		/// <returns>true if list contains any of the specified dates.</returns>
		public bool Contains(DateTime[] days)
		{
			foreach (System.DateTime item in days)
			{
				if (this.Contains(item))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks whether list includes any of the specified dates.
		/// </summary>
		/// <param name="days">Dates to check for containment.</param>
		/// <returns>true if list contains any of the specified dates.</returns>
		public bool Contains(System.Collections.Generic.IList<DateTime> days)
		{
			foreach (System.DateTime item in days)
			{
				if (this.Contains(item))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the first <see cref="DateTime"/> value prior to the specified date that contained in the DateList.
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public System.DateTime GetPreviousDate(System.DateTime item)
		{
			// Returns the latest stored date strictly earlier than item. An exact hit lands on
			// item itself, so index - 1 steps past it. DateTime.MinValue means there is none.
			int index = this._items.BinarySearch(item.Date);
			if (index < 0)
			{
				index = ~index;
			}
			if (index == 0)
			{
				return System.DateTime.MinValue;
			}
			return this._items[index - 1];
		}

		/// <summary>
		/// Returns the first <see cref="DateTime"/> value after the specified date that contained in the DateList.
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public System.DateTime GetNextDate(System.DateTime item)
		{
			// Searching from the following day yields the first stored date strictly after item;
			// DateTime.MaxValue means there is none. With [Jan 1, Jan 5], item Jan 1 gives Jan 5.
			int index = this._items.BinarySearch(item.Date.AddDays(1));
			if (index < 0)
			{
				index = ~index;
			}
			if (index == this._items.Count)
			{
				return System.DateTime.MaxValue;
			}
			return this._items[index];
		}
		#endregion
		#endregion
    }
}
