using System;
using System.Collections;
using System.ComponentModel;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Base class for the grid's row and column collections.
	/// </summary>
	public abstract partial class RowColCollection : IEnumerable
	{
		internal ArrayList items;
		internal int fixedCount;
		internal int frozenCount;
		internal bool needsUpdate;
		internal int defaultSize;
		internal int minSize;
		internal int maxSize;
		internal GridCore owner;
		internal bool isReady;
		internal bool isBuilt;

		IEnumerator IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}

		/// <summary>
		/// Gets or sets the number of elements in the collection.
		/// </summary>
		public virtual int Count
		{
			get { return items.Count; }
			set { throw new NotSupportedException("Cannot set in base class."); }
		}

		/// <summary>
		/// Gets or sets the number of fixed elements in the collection.
		/// </summary>
		[DefaultValue(1)]
		[C1.Win.Localization.C1Category(typeof(RuntimeStrings), "Layout")]
		[C1.Win.Localization.C1Description(typeof(RuntimeStrings), "RC.Fixed", "Gets or sets the number of fixed elements in the collection.")]
		public virtual int Fixed
		{
			get { return fixedCount; }
			set
			{
				if (fixedCount == value)
				{
					return;
				}
				fixedCount = value;
				MarkDirty();
				NotifyChanged(GridChangedTypeEnum.LayoutChanged);
			}
		}

		/// <summary>
		/// Gets or sets the number of frozen elements in the collection.
		/// </summary>
		[DefaultValue(0)]
		[C1.Win.Localization.C1Description(typeof(RuntimeStrings), "RC.Frozen", "Gets or sets the number of frozen elements in the collection.")]
		[C1.Win.Localization.C1Category(typeof(RuntimeStrings), "Layout")]
		public virtual int Frozen
		{
			get { return frozenCount; }
			set { SetFrozen(value, true); }
		}

		internal void SetFrozen(int count, bool notify)
		{
			if (frozenCount == count)
			{
				return;
			}
			frozenCount = count;
			MarkDirty();
			if (notify)
			{
				NotifyChangedAt(GridChangedTypeEnum.LayoutChanged, 0, 0);
			}
		}

		/// <summary>
		/// Moves an element to a new position.
		/// </summary>
		public virtual void Move(int indexOld, int indexNew)
		{
			if (indexNew == indexOld)
			{
				return;
			}
			if (indexNew < 0 || indexNew >= items.Count)
			{
				throw new IndexOutOfRangeException(RuntimeStrings.Errors.CannotMoveRowCol);
			}
			RowCol item = this[indexOld];
			items.RemoveAt(indexOld);
			items.Insert(indexNew, item);
			MarkDirty();
		}

		/// <summary>
		/// Moves a range of elements to a new position.
		/// </summary>
		public virtual void MoveRange(int index, int count, int indexNew)
		{
			if (index == indexNew || count < 1)
			{
				return;
			}
			if (index + count > items.Count)
			{
				throw new ArgumentException(RuntimeStrings.Errors.MoveRangeTooManyItems);
			}
			if (indexNew < 0 || indexNew > items.Count - count)
			{
				throw new ArgumentException(RuntimeStrings.Errors.MoveRangeIndexOutOfRange);
			}
			ArrayList moved = new ArrayList(count);
			for (int i = 0; i < count; i++)
			{
				moved.Add(items[index + i]);
			}
			items.RemoveRange(index, count);
			items.InsertRange(indexNew, moved);
			MarkDirty();
		}

		/// <summary>
		/// Determines whether the collection contains the given element.
		/// </summary>
		public bool Contains(RowCol item)
		{
			return items.Contains(item);
		}

		/// <summary>
		/// Gets or sets the minimum size for this row or column.
		/// </summary>
		[DefaultValue(0)]
		[C1.Win.Localization.C1Description(typeof(RuntimeStrings), "RC.MinSize", "Gets or sets the minimum size for this row or column.")]
		[C1.Win.Localization.C1Category(typeof(RuntimeStrings), "Layout")]
		public int MinSize
		{
			get { return minSize; }
			set
			{
				if (minSize == value)
				{
					return;
				}
				if (value < 0)
				{
					value = 0;
				}
				minSize = value;
				MarkDirty();
				NotifyChanged(GridChangedTypeEnum.GridChanged);
			}
		}

		/// <summary>
		/// Gets or sets the maximum size for rows and columns in the collection.
		/// </summary>
		[DefaultValue(0)]
		[C1.Win.Localization.C1Description(typeof(RuntimeStrings), "RC.MaxSize", "Gets or sets the maximum size for rows and columns in the collection.")]
		[C1.Win.Localization.C1Category(typeof(RuntimeStrings), "Layout")]
		public int MaxSize
		{
			get { return maxSize; }
			set
			{
				if (maxSize == value)
				{
					return;
				}
				if (value < 0)
				{
					value = 0;
				}
				maxSize = value;
				MarkDirty();
				NotifyChanged(GridChangedTypeEnum.GridChanged);
			}
		}

		/// <summary>
		/// Gets or sets the default size of the elements in the collection.
		/// </summary>
		[Browsable(false)]
		public int DefaultSize
		{
			get { return defaultSize; }
			set
			{
				if (defaultSize == value)
				{
					return;
				}
				if (value < 0)
				{
					value = 0;
				}
				defaultSize = value;
				MarkDirty();
				NotifyChanged(GridChangedTypeEnum.GridChanged);
			}
		}

		/// <summary>
		/// Gets the grid that owns this collection.
		/// </summary>
		[Browsable(false)]
		public BrateTraBase Grid
		{
			get
			{
				if (owner == null)
				{
					return null;
				}
				return owner.Owner;
			}
		}

		/// <summary>
		/// Gets the index of the previous visible element, or the given index if there is none.
		/// </summary>
		public int GetPrevious(int item)
		{
			if (item < -1)
			{
				return item;
			}
			for (int i = item - 1; i >= Fixed; i--)
			{
				if (this[i].SizeDisplay > 0)
				{
					return i;
				}
			}
			return item;
		}

		/// <summary>
		/// Gets the index of the next visible element, or the given index if there is none.
		/// </summary>
		public int GetNext(int item)
		{
			if (item < -1)
			{
				return item;
			}
			for (int i = item + 1; i < items.Count; i++)
			{
				if (this[i].SizeDisplay > 0)
				{
					return i;
				}
			}
			return item;
		}

		internal RowCol this[int index]
		{
			get { return (RowCol)items[index]; }
		}

		internal int FirstVisibleIndex()
		{
			int index = Fixed;
			while (index < items.Count && this[index].SizeDisplay == 0)
			{
				index++;
			}
			return index;
		}

		internal int LastVisibleIndex()
		{
			int index = items.Count - 1;
			while (index > Fixed && this[index].SizeDisplay == 0)
			{
				index--;
			}
			return index;
		}

		internal int FindIndexAt(int position)
		{
			int low = 0;
			int high = LastVisibleIndex() + 1;
			if (position < 0 || high == 0)
			{
				return -1;
			}
			RowCol item = this[high - 1];
			if (position > item.End)
			{
				return -100;
			}
			if (position >= item.Beg)
			{
				high--;
				if (high < 0 || this[high].SizeDisplay <= 0)
				{
					return -1;
				}
				return high;
			}
			while (high > low)
			{
				int middle = (low + high) / 2;
				item = this[middle];
				int start = item.begin;
				if (start > position)
				{
					high = middle;
				}
				else if (low < middle)
				{
					low = middle;
				}
				else if (low == middle)
				{
					break;
				}
				if (start <= position && start + item.SizeDisplay > position)
				{
					low = middle;
					break;
				}
			}
			while (low > 0 && this[low].SizeDisplay == 0)
			{
				low--;
			}
			return low;
		}

		internal void MarkDirty()
		{
			if (fixedCount < 0)
			{
				fixedCount = 0;
			}
			if (fixedCount > items.Count)
			{
				fixedCount = items.Count;
			}
			if (frozenCount < 0)
			{
				frozenCount = 0;
			}
			if (frozenCount > items.Count - fixedCount)
			{
				frozenCount = items.Count - fixedCount;
			}
			needsUpdate = true;
		}

		internal bool IsFixed(int index)
		{
			return index < fixedCount;
		}

		internal bool IsFixedOrFrozen(int index)
		{
			return index < fixedCount + frozenCount;
		}

		internal C1.Win.BrateTra.Util.Styles.Style GetStyle()
		{
			return owner.SellaRexs.CreateUnnamedStyle();
		}

		internal C1.Win.BrateTra.Util.Styles.Style GetStyleFor(SellaRexEnum styleType)
		{
			return owner.SellaRexs[styleType].nativeStyle;
		}

		internal void NotifyChangedRange(GridChangedTypeEnum type, int row1, int col1, int row2, int col2)
		{
			if (owner != null)
			{
				owner.NotifyChanged(type, row1, col1, row2, col2);
			}
		}

		internal void NotifyChangedAt(GridChangedTypeEnum type, int row, int col)
		{
			NotifyChangedRange(type, row, col, row, col);
		}

		internal void NotifyChanged(GridChangedTypeEnum type)
		{
			NotifyChangedRange(type, -1, -1, -1, -1);
		}

		/// <summary>
		/// Recalculates the positions of the elements if the layout changed.
		/// </summary>
		protected internal virtual void Update()
		{
			if (!needsUpdate)
			{
				return;
			}
			int position = 0;
			foreach (RowCol item in items)
			{
				item.begin = position;
				position += item.SizeDisplay;
			}
			needsUpdate = false;
		}

		/// <summary>
		/// Initializes a new instance of the collection.
		/// </summary>
		protected RowColCollection()
		{
		}
	}
}
