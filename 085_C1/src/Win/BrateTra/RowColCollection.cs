//----------------------------------------------------------------------------
//
// RowColCollection
// 
// Objects are arranged in a list.
//
//----------------------------------------------------------------------------

using System;
using System.ComponentModel;
using System.Collections;
using C1.Win.BrateTra.Util.Styles;
using C1.Util.Localization;

namespace C1.Win.BrateTra
{
	public abstract class RowColCollection : IEnumerable
	{
		// ** fields
		internal ArrayList 	items;
		internal int 		fixedCount;
		internal int 		frozenCount;
		internal bool 		layoutDirty;
		internal int 		defaultSizeValue;
		internal int 		minSizeValue;
		internal int 		maxSizeValue;
		internal GridModel ownerGrid;
		internal bool isLocked;
		internal bool isSuspended;


		IEnumerator IEnumerable.GetEnumerator() 
        { 
            return items.GetEnumerator(); 
        }

		//-------------------------------------------------------------------
		// ** public properties

		public virtual int Count { get { return items.Count; } set { throw new NotImplementedException("Cannot set in base class."); } }
		
		/// <summary>
		/// Gets or sets the number of fixed elements in the collection.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("RC.Fixed", "Gets or sets the number of fixed elements in the collection."),
		DefaultValue(1)
		]
		public virtual int Fixed
		{
			get { return fixedCount; }
			set 
			{
				if (fixedCount == value) return;
				fixedCount = value;
				RecalcBounds();
				NotifyChange(GridChangedTypeEnum.LayoutChanged);
			}
		}

		/// <summary>
		/// Gets or sets the number of frozen elements in the collection.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("RC.Frozen", "Gets or sets the number of frozen elements in the collection."),
		DefaultValue(0)
		]
		public virtual int Frozen
		{
			get { return frozenCount; }
			set { SetFrozen(value, true); }
		}
		internal void SetFrozen(int frozen, bool onChange)
		{
			if (frozenCount == frozen) return;
			frozenCount = frozen;
			RecalcBounds();

			if (onChange)
				NotifyChangedIndex(GridChangedTypeEnum.LayoutChanged, 0, 0);
		}

		/// <summary>
		/// Reorders a row or column.
		/// </summary>
		/// <param name="indexOld">Index of the row/column to reorder.</param>
		/// <param name="indexNew">New index of the row/column.</param>
		public virtual void Move(int indexOld, int indexNew)
		{
			if (indexNew == indexOld) return;
			if (indexNew < 0 || indexNew >= items.Count)
				throw new IndexOutOfRangeException(Localizer.GetString("Cannot move row/column, new index is out of range."));

			RowCol oRC = this[indexOld];
			items.RemoveAt(indexOld);
			items.Insert(indexNew, oRC);
			RecalcBounds();
		}

		/// <summary>
		/// Moves a range of rows or columns.
		/// </summary>
		/// <param name="index">Starting index of the range.</param>
		/// <param name="count">Width of the range.</param>
		/// <param name="indexNew">New position for the range.</param>
		public virtual void MoveRange(int index, int count, int indexNew)
		{
			if (index == indexNew || count < 1) return;
			if (index + count > items.Count)
				throw new ArgumentException(Localizer.GetString("Bad arguments in MoveRange command (index+count > list size)"));
			if (indexNew < 0 || indexNew > items.Count - count)
				throw new ArgumentException(Localizer.GetString("Bad arguments in MoveRange command (indexNew is out of range)"));

			ArrayList rows = new ArrayList(count);
			for (int r = 0; r < count; r++)
			{
				rows.Add(items[index + r]);
			}
			items.RemoveRange(index, count);
			items.InsertRange(indexNew, rows);
			RecalcBounds();
		}

		/// <summary>
		/// Determines whether a given Row or Column belongs to owner collection.
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public bool Contains(RowCol item) { return items.Contains(item); } 

		/// <summary>
		/// Gets or sets the minimum size for this row or column.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("RC.MinSize", "Gets or sets the minimum size for this row or column."),
		DefaultValue(0)
		]
		public int MinSize
		{
			get { return minSizeValue; }
			set 
			{ 
				if (minSizeValue == value) return;
				if (value < 0) value = 0;
				minSizeValue = value;
				RecalcBounds();
				NotifyChange(GridChangedTypeEnum.GridChanged);
			}
		}

		/// <summary>
		/// Gets or sets the maximum size for rows and columns in the collection.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("RC.MaxSize", "Gets or sets the maximum size for rows and columns in the collection."),
		DefaultValue(0)
		]
		public int MaxSize
		{
			get { return maxSizeValue; }
			set 
			{ 
				if (maxSizeValue == value) return;
				if (value < 0) value = 0;
				maxSizeValue = value;
				RecalcBounds();
				NotifyChange(GridChangedTypeEnum.GridChanged);
			}
		}

		[Browsable(false)]
		public int DefaultSize
		{
			get { return defaultSizeValue; }
			set 
			{ 
				if (defaultSizeValue == value) return;
				if (value < 0) value = 0;
				defaultSizeValue = value;
				RecalcBounds();
				NotifyChange(GridChangedTypeEnum.GridChanged);
			}
		}

		//-------------------------------------------------------------------
		// ** indexer

		internal RowCol this[int index] { get { return (RowCol) items[index]; } }

		//-------------------------------------------------------------------
		// ** implementation

		// utilities

		// index of first visible non-fixed
		internal int FirstVisibleIndex()
		{
			int index = Fixed;
			while (index < items.Count && this[index].SizeDisplay == 0) index++;
			return index;
		}

		// index of last visible non-fixed 
		internal int LastVisibleIndex()
		{
			int index = items.Count-1;
			while (index > Fixed && this[index].SizeDisplay == 0) index--;
			return index;
		}

		// index of previous visible non-fixed row/col (or the given index)
		internal int PreviousVisibleIndex(int start)
		{
			for (int index = start-1; index >= Fixed; index--)
			{
				if (this[index].SizeDisplay > 0)
					return index;
			}
			// Returning start means no visible element was found, so callers compare the result
			// with what they passed in.
			return start;
		}

		// index of next visible row/col (or the given index)
		internal int NextVisibleIndex(int start)
		{
			// Values below -1 are passed back unchanged; -1 searches from index 0.
			if (start < -1)
				return start;
			for (int index = start+1; index < items.Count; index++)
			{
				if (this[index].SizeDisplay > 0)
					return index;
			}
			return start;
		}

		internal int FindIndexAtPosition(int position)
		{
			int 		low = 0;
			int 		high = LastVisibleIndex() + 1;
			// -1 means a negative position or an empty collection; -100, below, means the position
			// is past the last visible element.
			if (position < 0 || high == 0)
				return -1;

			RowCol 		rc = this[high - 1];
			if (position > rc.End)
				return -100;

			// The last visible element is tested first, so positions in it skip the search.
			if (position >= rc.Beg)
				return high - 1;

			// Binary search over display offsets, which rise with index because Update sums sizes
			// in order; for example offsets 0, 20, 40 and position 25 give index 1.
			while (high > low)
			{
				int 	mid = (low + high) / 2;
				rc = this[mid];
				int 	pos = rc._posDisp;
				if (pos > position)
					high = mid;
				else if (low < mid)
					low = mid;
				else if (low == mid)
					break;

				if (pos <= position && pos + rc.SizeDisplay > position) 
				{
					low = mid;
					break;
				}
			}

			// Hidden elements share the offset of the next one, so the search can land on one;
			// step back to a visible element.
			while (low > 0 && this[low].SizeDisplay == 0)
				low--;

			return low;
		}

		internal void RecalcBounds()
		{
			// Fixed and frozen counts are clamped so that fixed plus frozen never exceeds Count;
			// for example 10 items, 3 fixed and 9 frozen leaves 7 frozen.
			if (fixedCount < 0) fixedCount = 0;
			if (fixedCount > items.Count)
				fixedCount = items.Count;
			if (frozenCount < 0) frozenCount = 0;
			if (frozenCount > items.Count - fixedCount)
				frozenCount = items.Count - fixedCount;

			// Positions are only marked stale here; Update recomputes them later, so batches of
			// changes cost one pass.
			layoutDirty = true;
		}
		internal bool IsFixed(int index) { return index < fixedCount; }
		internal bool IsFixedOrFrozen(int index) { return index < fixedCount + frozenCount; }

		internal Style GetDefaultStyle() { return ownerGrid.styles.GetDefault(); }
		internal Style GetSellaRex(SellaRexEnum styleType) { return ownerGrid.styles[styleType].innerStyle; }

		//-------------------------------------------------------------------
		// ** change notification

		internal void NotifyChangedRange(GridChangedTypeEnum changeType, int row, int col, int row2, int col2)
		{
			// Collections without a grid, such as the Selected snapshot, raise no events.
			if (ownerGrid == null)
				return;

			ownerGrid.RaiseGridChange(changeType, row, col, row2, col2);
		}

		internal void NotifyChangedIndex(GridChangedTypeEnum changeType, int row, int col)
		{
			NotifyChangedRange(changeType, row, col, row, col);
		}

		internal void NotifyChange(GridChangedTypeEnum changeType)
		{
			NotifyChangedRange(changeType, -1, -1, -1, -1);
		}

		protected internal virtual void Update()
		{
			if (!layoutDirty)
				return;
			int 		pos = 0;
			foreach (RowCol rc in items)
			{
				// Each offset is the running sum of the display sizes before it; sizes 20, 0, 15
				// give offsets 0, 20, 20.
				rc._posDisp = pos;
				pos += rc.SizeDisplay;
			}
			layoutDirty = false;
		}
	}
}
