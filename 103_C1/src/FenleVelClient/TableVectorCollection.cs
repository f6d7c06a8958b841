/*
 * Keeps a sparse, ordinal-sorted list of row or column entries for one table, creating an entry
 * only when one is requested by index, while ordinals with no entry answer with defaults. Insert
 * and Delete renumber the stored entries and then call the subclass hooks, so cells, groups and
 * user cell groups shift by the same amount. Count is not the stored total but the largest extent
 * over entries, cells, groups, user groups and an optional explicit count, and setting it trims
 * all of them.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.Util;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	[C1ClassSerialization(true)]
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal abstract class TableVectorCollection : FastList
	{
		private RenderTable _owner;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected TableCellCollection Cells
		{
			get
			{
				return _owner.Cells;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected UserCellGroupCollection UserGroups
		{
			get
			{
				return _owner.UserCellGroups;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected abstract void DeleteCells(int ordinal, int count);

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected abstract void DeleteUserCellGroups(int ordinal, int count);

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected abstract void InsertCells(int ordinal, int count);

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected abstract void InsertUserCellGroups(int ordinal, int count);

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected abstract int GetMaxCell();

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected abstract int GetMaxUserCellGroup();

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected abstract TableVector CreateVector(int ordinal);

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract TableSizingModeEnum GetDefaultSizingMode();

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal abstract SplitBehaviorEnum GetDefaultSplitBehavior();

		public abstract TableVectorGroupCollection Groups
		{
			get;
		}

		/// <summary>
		/// -1 means there is no explicit count, so Count comes only from the content; Insert and
		/// Delete adjust this field only when it is set.
		/// </summary>
		private int _count = -1;

		internal TableVectorCollection()
		{
		}

		internal TableVectorCollection(RenderTable owner)
		{
			_owner = owner;
		}

		internal TableVector FindOrCreateVector(int index)
		{
			// FindObjectIndex reports whether an entry with this ordinal exists and gives the slot
			// where it is or would go, so inserting at that slot keeps the list in ordinal order.
			if (FindObjectIndex(index, out int listIndex))
			{
				return (TableVector)InnerList[listIndex];
			}
			TableVector tableVector = CreateVector(index);
			// New entries take the table's split default, not the class constant Never.
			tableVector.SplitBehavior = GetDefaultSplitBehavior();
			InnerList.Insert(listIndex, tableVector);
			return tableVector;
		}

		internal int GetMaxVectorOrdinal()
		{
			if (InnerList.Count == 0)
			{
				return -1;
			}
			// The last entry holds the highest ordinal, so one past it is the extent the entries
			// need; entries 0, 2 and 6 give 7. An empty list gives -1, so it never raises Count.
			return ((TableVector)InnerList[InnerList.Count - 1]).Ordinal + 1;
		}

		internal bool IsVectorAutoSize(int ordinal)
		{
			TableVector tableVector = FindVector(ordinal);
			if (tableVector == null)
			{
				return GetDefaultSizingMode() == TableSizingModeEnum.Auto;
			}
			// An explicit size always means not auto. Only an Auto size consults the vector's mode
			// and then the collection default; an Auto size with mode 0 in the row collection
			// gives true.
			if (!tableVector.Size.IsAuto)
			{
				return false;
			}
			TableSizingModeEnum tableSizingModeEnum = tableVector.SizingMode;
			if (tableSizingModeEnum == 0)
			{
				tableSizingModeEnum = GetDefaultSizingMode();
			}
			return tableSizingModeEnum == TableSizingModeEnum.Auto;
		}

		internal int CountInt
		{
			get
			{
				return _count;
			}
			set
			{
				_count = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public TableVector FindVector(int ordinal)
		{
			if (FindObjectIndex(ordinal, out int index))
			{
				return (TableVector)InnerList[index];
			}
			return null;
		}

		public LengthBase GetVectorSize(int index)
		{
			TableVector tableVector = FindVector(index);
			if (tableVector == null)
			{
				// An ordinal without an entry is reported as auto-sized.
				return LengthBase.Auto;
			}
			return tableVector.Size.AsUnit;
		}

		public bool GetVectorCanSplit(int index)
		{
			TableVector tableVector = FindVector(index);
			SplitBehaviorEnum splitBehaviorEnum;
			if (tableVector == null)
			{
				splitBehaviorEnum = GetDefaultSplitBehavior();
			}
			else
			{
				splitBehaviorEnum = tableVector.SplitBehavior;
			}
			// Uses the same three split values that TableVector.CanSplit reads as true.
			if (splitBehaviorEnum != SplitBehaviorEnum.SplitIfLarge && splitBehaviorEnum != SplitBehaviorEnum.SplitIfNeeded)
			{
				return splitBehaviorEnum == SplitBehaviorEnum.SplitNewPage;
			}
			return true;
		}

		public bool GetVectorVisible(int index)
		{
			TableVector tableVector = FindVector(index);
			if (tableVector == null)
			{
				return true;
			}
			return tableVector.Visible;
		}

		public PageBreakBehaviorEnum GetVectorPageBreakBehavior(int index)
		{
			TableVector tableVector = FindVector(index);
			if (tableVector == null)
			{
				return PageBreakBehaviorEnum.Default;
			}
			return tableVector.PageBreakBehavior;
		}

		public TableSizingModeEnum GetVectorSizingMode(int index)
		{
			TableVector tableVector = FindVector(index);
			if (tableVector == null)
			{
				return GetDefaultSizingMode();
			}
			if (tableVector.SizingMode != 0)
			{
				return tableVector.SizingMode;
			}
			return GetDefaultSizingMode();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void AssignFrom(TableVectorCollection source)
		{
			// Entries are rebuilt with CreateVector so each belongs to this collection and then
			// take the source's settings; appending in source order keeps the ordinal order.
			Clear();
			_count = source._count;
			foreach (TableVector item in source)
			{
				TableVector tableVector = CreateVector(item.Ordinal);
				tableVector.AssignFrom(item);
				InnerList.Add(tableVector);
			}
		}

		/// <summary>
		/// Position must lie within the current Count or equal it, which appends at the end. Vectors
		/// at or after the position shift up by count. Cells, groups and user cell groups shift by
		/// the same amount.
		/// </summary>
		public void Insert(int position, int count)
		{
			int total = Count;
			if (position < 0 || position > total)
			{
				throw new ArgumentException();
			}
			// Index is the first entry at or after position, and every entry from there on moves
			// up; ordinals 1, 3 and 5 with Insert(3, 2) become 1, 5 and 7.
			FindObjectIndex(position, out int index);
			if (_count != -1)
			{
				_count += count;
			}
			while (index < InnerList.Count)
			{
				((TableVector)InnerList[index]).OrdinalInt += count;
				index++;
			}
			InsertCells(position, count);
			Groups.Increment(position, count);
			InsertUserCellGroups(position, count);
		}

		public void Delete(int position, int count)
		{
			int total = Count;
			// The whole range must lie inside Count: with Count 5, Delete(3, 2) is allowed and
			// Delete(4, 2) throws.
			if (position < 0 || position + count > total)
			{
				throw new ArgumentException();
			}
			if (_count != -1)
			{
				_count -= count;
			}
			FindObjectIndex(position, out int index);
			// Entries inside the range are removed without advancing the index, and later ones
			// move down; ordinals 1, 2, 3 and 5 with Delete(2, 2) lose 2 and 3, and 5 becomes 3.
			while (index < InnerList.Count)
			{
				if (((TableVector)InnerList[index]).Ordinal < position + count)
				{
					InnerList.RemoveAt(index);
					continue;
				}
				((TableVector)InnerList[index]).OrdinalInt -= count;
				index++;
			}
			DeleteCells(position, count);
			Groups.Delete(position, count);
			DeleteUserCellGroups(position, count);
		}

		public void Delete(int position)
		{
			Delete(position, 1);
		}

		public void Insert(int position)
		{
			Insert(position, 1);
		}

		public RenderTable Owner
		{
			get
			{
				return _owner;
			}
		}

		public int Count
		{
			get
			{
				// Takes the largest of the user-group extent, group level count, cell extent,
				// explicit count and entry extent; with _count at -1, a last entry at ordinal 4
				// and cells 3 wide, the result is 5 when the groups are smaller.
				return Math.Max(GetMaxUserCellGroup(), Math.Max(Groups.GetLevelsCount(), Math.Max(GetMaxCell(), Math.Max(_count, GetMaxVectorOrdinal()))));
			}
			set
			{
				if (value == _count)
				{
					return;
				}
				// -1 only clears the explicit count and trims nothing.
				if (value == -1)
				{
					_count = value;
					return;
				}
				// Removes every entry at or after value, then cuts cells, user groups and groups
				// from value onward. The count int.MaxValue - value makes the range end exactly at
				// int.MaxValue without overflow; value 3 covers 3 through int.MaxValue - 1.
				FindObjectIndex(value, out int index);
				while (index < InnerList.Count)
				{
					InnerList.RemoveAt(index);
				}
				DeleteCells(value, int.MaxValue - value);
				DeleteUserCellGroups(value, int.MaxValue - value);
				Groups.Delete(value, int.MaxValue - value);
				_count = value;
			}
		}

		public int VectorCount
		{
			get
			{
				// Counts stored entries only, which can be fewer than Count because ordinals may
				// have gaps.
				return InnerList.Count;
			}
		}
	}
}
