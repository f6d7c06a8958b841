using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Text;
using C1.Win.Localization;
using C1.Win.BrateTra.Util;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Represents a collection of Column objects in a FlexGrid control.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	[Editor("C1.Win.BrateTra.Design.GridColumnCollectionEditor, C1.Win.BrateTra.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
	public class ColumnCollection : RowColCollection
	{
		#region Constructors

		internal ColumnCollection(
			GridCore grid,
			int size,
			int fixedCount,
			int defaultSize)
		{
			owner = grid;
			base.fixedCount = fixedCount;
			frozenCount = 0;
			base.defaultSize = defaultSize;
			items = new ArrayList(size);
			for (int i = 0; i < size; i++)
			{
				items.Add(new Column(this, i));
			}
			MarkDirty();
		}

		#endregion

		#region Indexers and lookup

		/// <summary>
		/// Gets the Column at the specified position.
		/// </summary>
		/// <param name="index">The position of the Column.</param>
		public Column this[int index]
		{
			get
			{
				return (Column)items[index];
			}
		}

		/// <summary>
		/// Gets the Column with the specified name, or null if there is none.
		/// </summary>
		/// <param name="columnName">The name of the Column.</param>
		public Column this[string columnName]
		{
			get
			{
				int index = IndexOf(columnName);
				// Returns null instead of throwing when no column has this name.
				if (index <= -1)
					return null;
				return this[index];
			}
		}

		/// <summary>
		/// Determines whether the collection contains a column with the specified name.
		/// </summary>
		/// <param name="columnName">The name of the Column.</param>
		/// <returns>True if the column was found.</returns>
		public bool Contains(string columnName)
		{
			return IndexOf(columnName) > -1;
		}

		/// <summary>
		/// Gets the position of the column with the specified name.
		/// </summary>
		/// <param name="columnName">The name of the Column.</param>
		/// <returns>The position of the column, or -1 if it was not found.</returns>
		public int IndexOf(string columnName)
		{
			return IndexOf(columnName, false);
		}

		/// <summary>
		/// Gets the position of the column with the specified name.
		/// </summary>
		/// <param name="columnName">The name of the Column.</param>
		/// <param name="throwIfNotFound">Whether to throw an exception if the column is not found.</param>
		/// <returns>The position of the column, or -1 if it was not found.</returns>
		public int IndexOf(string columnName, bool throwIfNotFound)
		{
			for (int i = 0; i < Count; i++)
			{
				// Names are matched case-insensitively with the invariant culture, and the first
				// match wins when names repeat.
				if (string.Compare(columnName, this[i].Name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					return i;
			}
			if (throwIfNotFound)
			{
				string msg = RuntimeStrings.Errors.CannotFindColFmt;
				msg = string.Format(msg, columnName);
				throw new System.ArgumentOutOfRangeException(msg);
			}
			return -1;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the number of columns in the grid.
		/// </summary>
		[
		DefaultValue(10),
		C1Category(typeof(RuntimeStrings), "Layout"),
		C1Description(typeof(RuntimeStrings), "RCC.Count", "Gets or sets the number of columns in the grid.")
		]
		public override int Count
		{
			get
			{
				return items.Count;
			}
			set
			{
				SetCount(value);
			}
		}

		/// <summary>
		/// Gets or sets the number of fixed, unscrollable columns in the grid.
		/// </summary>
		public override int Fixed
		{
			get
			{
				return fixedCount;
			}
			set
			{
				if (owner.IsDataBound())
				{
					// When data bound, raising Fixed inserts a new column at the end of the fixed
					// area for each step, and lowering it removes the last fixed column, so the
					// bound data columns keep their contents instead of being turned into fixed
					// columns.
					while (value > fixedCount)
					{
						fixedCount++;
						Insert(fixedCount - 1);
					}
					while (value < fixedCount)
					{
						fixedCount--;
						Remove(fixedCount);
					}
				}
				else
					base.Fixed = value;
			}
		}

		#endregion

		#region Public methods: Add, Insert, Remove...

		/// <summary>
		/// Adds a new column to the end of the collection.
		/// </summary>
		/// <returns>The newly created Column.</returns>
		public Column Add()
		{
			return Insert(items.Count);
		}
		/// <summary>
		/// Adds a specified number of columns to the end of the collection.
		/// </summary>
		/// <param name="count">The number of columns to add.</param>
		public void Add(int count)
		{
			InsertRange(items.Count, count);
		}

		/// <summary>
		/// Inserts a Column in the specified position.
		/// </summary>
		/// <param name="index">The position into which the new Column should be inserted.</param>
		/// <returns>The newly created Column.</returns>
		public Column Insert(int index)
		{
			// The new column is built with the count before insertion, so its starting index is
			// the old column count, not the insert position.
			Column col = new Column(this, this.Count);
			items.Insert(index, col);
			this.MarkDirty();
			this.NotifyChangedAt(GridChangedTypeEnum.ColAdded, -1, index);
			return col;
		}
		
		/// <summary>
		/// Inserts a specified number of columns in the specified position.
		/// </summary>
		/// <param name="index">The position into which the new columns should be inserted.</param>
		/// <param name="count">The number of columns to insert.</param>
		public void InsertRange(int index, int count)
		{
			for (int i = 0; i < count; i++)
			{
				items.Insert(index, new Column(this, this.Count));
			}
			this.MarkDirty();
			// For index 3 and count 2 the change covers columns 3 to 4; with count 0 the end index
			// is one before the start.
			this.NotifyChangedRange(GridChangedTypeEnum.ColAdded, -1, index, -1, index + count - 1);
		}

		/// <summary>
		/// Removes the Column in the specified position.
		/// </summary>
		/// <param name="index">The position of the Column to remove.</param>
		/// <returns>The Column that was removed.</returns>
		public Column Remove(int index)
		{
			Column col = this[index];
			// Removing a fixed column from a data-bound grid also lowers the fixed count, so the
			// column count and the fixed count drop together.
			if (owner.IsDataBound() && index < fixedCount && fixedCount > 0)
			{
				fixedCount--;
			}
			DeleteColumnAt(index);
			this.MarkDirty();
			this.NotifyChangedAt(GridChangedTypeEnum.ColRemoved, -1, index);
			return col;
		}

		/// <summary>
		/// Removes the specified column.
		/// </summary>
		/// <param name="column">The Column to remove.</param>
		/// <returns>The Column that was removed.</returns>
		public Column Remove(Column column)
		{
			return Remove(column.Index);
		}

		/// <summary>
		/// Removes the column with the specified name.
		/// </summary>
		/// <param name="columnName">The name of the Column to remove.</param>
		/// <returns>The Column that was removed.</returns>
		public Column Remove(string columnName)
		{
			// An unknown name gives index -1, which the indexer rejects.
			return Remove(IndexOf(columnName));
		}

		/// <summary>
		/// Removes a number of columns, starting at the specified position.
		/// </summary>
		/// <param name="index">The first Column to remove.</param>
		/// <param name="count">The number of Columns to remove.</param>
		public void RemoveRange(int index, int count)
		{
			// A count of zero passes the check and removes nothing, but still marks the collection
			// dirty and raises a removal notification.
			if (index < 0 || count < 0 || (index + count) > Count)
				throw new System.IndexOutOfRangeException();

			for (int i = 0; i < count; i++)
			{
				DeleteColumnAt(index);
			}
			this.MarkDirty();
			this.NotifyChangedAt(GridChangedTypeEnum.ColRemoved, -1, index);
		}
		#endregion

		#region Move
		/// <summary>
		/// Moves a Column from one position to another.
		/// </summary>
		/// <param name="indexOld">The position you want to move the item from.</param>
		/// <param name="indexNew">The position you want to move the item to.</param>
		public override void Move(int indexOld, int indexNew)
		{
			base.Move(indexOld, indexNew);
			this.NotifyChangedRange(GridChangedTypeEnum.ColMoved, -1, indexOld, -1, indexNew);
		}
		/// <summary>
		/// Moves a Column from one position to another.
		/// </summary>
		/// <param name="index">The position you want to move the item from.</param>
		/// <param name="count">How many items to move.</param>
		/// <param name="indexNew">Denotes where the range removed will be inserted.</param>
		public override void MoveRange(int index, int count, int indexNew)
		{
			base.MoveRange(index, count, indexNew);
			this.NotifyChangedRange(GridChangedTypeEnum.ColMoved, -1, index, -1, indexNew);
		}
		#endregion

		#region Selected and sort

		/// <summary>
		/// Gets a <see cref="ColumnCollection"/> with the selected columns only.
		/// </summary>
		[Browsable(false)]
		public ColumnCollection Selected
		{
			get
			{
				ArrayList arr = new ArrayList();
				foreach (Column col in items)
				{
					if (col.Selected)
						arr.Add(col);
				}
				// The result is a separate collection built around the same Column objects in
				// their current order; it is created empty and then given the list directly, so
				// its fixed count is zero.
				ColumnCollection cols = new ColumnCollection(owner, 0, 0, defaultSize);
				cols.items = arr;
				return cols;
			}
		}

		#endregion

		#region Internal methods

		internal void DeleteColumnAt(int index)
		{
			Column col = this[index];
			int indexScrollable = col.dataIndex;
			if (indexScrollable > -1)
			{
				// remove element from rows
				if (owner != null)
				{
					ArrayList arr;
					foreach (Row row in owner.Rows)
					{
						// Each row keeps per-column data in inner and outer lists addressed by
						// scrollable index; an entry is removed only when the list is long enough
						// to hold it, since rows may hold shorter lists.
						arr = row.CellValues;
						if (arr != null && arr.Count > indexScrollable)
							arr.RemoveAt(indexScrollable);
						arr = row.CellNodes;
						if (arr != null && arr.Count > indexScrollable)
							arr.RemoveAt(indexScrollable);
					}
				}
				// update indices
				if (index < this.Count - 1 || (indexScrollable != index))
				{
					foreach (Column column in items)
					{
						if (column.dataIndex > indexScrollable)
							column.dataIndex--;
					}
				}
			}
			items.RemoveAt(index);
			// The removed column is detached from this collection so it no longer refers to it.
			col.parentCollection = null;
		}

		internal void SetCount(int value)
		{
			this.ResizeColumns(value, true);
		}

		internal void ResizeColumns(int value, bool updateChanges)
		{
			if (value < 0) throw new ArgumentOutOfRangeException(RuntimeStrings.Errors.ColsCountMustBePositive);
			// add or remove columns
			int curValue = items.Count;
			if (value > curValue)
			{
				for (int i = curValue; i < value; i++)
				{
					items.Add(new Column(this, i));
				}
				this.MarkDirty();
				if (updateChanges)
					base.NotifyChanged(GridChangedTypeEnum.ColAdded);
			}
			if (value < curValue)
			{
				// Columns are deleted from the end so remaining indices stay valid while
				// shrinking.
				while (value < curValue)
				{
					DeleteColumnAt(curValue - 1);
					curValue--;
				}
				this.MarkDirty();
				if (updateChanges)
					base.NotifyChanged(GridChangedTypeEnum.ColRemoved);
			}
		}

		#endregion

		#region String serialization
		/// <summary>
		/// Returns a string containing all column settings, separated by tabs and CRLFs.
		/// </summary>
		/// <param name="includeDefault">Include settings that are equal to the corresponding grid defaults.</param>
		/// <returns>String representation of the grid columns.</returns>
		public string BuildString(bool includeDefault)
		{
			// The structure lock is lifted while reading settings and the previous state is put
			// back afterward; an exception from a column's serialization would leave it unlocked.
			bool oldLocked = owner.IsStructureLocked;
			owner.IsStructureLocked = false;
			// Example header: "10,1,0,0,0,-1,Columns:" followed by entries such as "0{...}\t", one
			// for each column with non-empty settings.
			string res = string.Format(
				System.Globalization.CultureInfo.InvariantCulture,
				"{0},{1},{2},{3},{4},{5},Columns:{6}",
				this.Count,
				this.Fixed,
				this.Frozen,
				this.MinSize,
				this.MaxSize,
				this.DefaultSize,
				BuildColumnsString(includeDefault));
			owner.IsStructureLocked = oldLocked;
			return res;
		}
		string BuildColumnsString(bool includeDefault)
		{
			StringBuilder sb = new StringBuilder();
			for (int c = 0; c < this.Count; c++)
			{
				string s = this[c].SerializeProperties(includeDefault);
				// add non-null or non-empty strings only
				if (s != null && s.Length > 0)
				{
					sb.AppendFormat(
						System.Globalization.CultureInfo.InvariantCulture,
						"{0}{{{1}}}\t",
						c,
						s);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Fills the grid's columns from a string containing all the column settings,
		/// separated by tabs. You can use regular new-line characters to make the string
		/// easier to read in debug mode.
		/// </summary>
		/// <param name="grid">Grid for which the string is parsed.</param>
		/// <param name="str">String to parse.</param>
		/// <returns>Returns true if the string is parsed successfully.</returns>
		public bool ParseString(BrateTraBase grid, string str)
		{
			try
			{
				// Any parse error is swallowed and reported as false; settings applied before the
				// failure stay in place.
				return ParseColumnsString(grid, str);
			}
			catch(Exception)
			{
			}
			return false;
		}
		bool ParseColumnsString(BrateTraBase grid, string itemStr)
		{
			// isReady is set while parsing and cleared afterward; if parsing throws, it stays set.
			isReady = true;
			// parse initial values
			string[] parts = itemStr.Split(',');
			// The order Count, Fixed, Frozen, MinSize, MaxSize, DefaultSize must match the header
			// written by BuildString.
			Count = int.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture);
			Fixed = int.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
			Frozen = int.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
			MinSize = int.Parse(parts[3], System.Globalization.CultureInfo.InvariantCulture);
			MaxSize = int.Parse(parts[4], System.Globalization.CultureInfo.InvariantCulture);
			DefaultSize = int.Parse(parts[5], System.Globalization.CultureInfo.InvariantCulture);

			// parse column settings
			itemStr = itemStr.Substring(itemStr.IndexOf(':') + 1);
			while (true)
			{
				// Braces inside quoted text are ignored, so settings containing quoted braces are
				// kept whole.
				int a = GridValues.IndexOfUnquoted(itemStr, "{");
				int b = GridValues.IndexOfUnquoted(itemStr, "}");
				if (a < 0 || b < 0)
					break;

				int i = int.Parse(itemStr.Substring(0, a).Trim(), System.Globalization.CultureInfo.InvariantCulture);
				// Entries whose index falls outside the current column count are skipped.
				if (i >= 0 && i < this.Count)
				{
					string q = itemStr.Substring(a + 1, b - a - 1).Trim();
					this[i].DeserializeProperties(grid, q);
				}
				itemStr = itemStr.Substring(b + 1);
			}
			isReady = false;
			this.MarkDirty();
			return true;
		}
		#endregion
	}

	internal class ColumnCellInfo
	{
		internal C1.Win.BrateTra.Util.Styles.Style Style;
		internal CheckEnum CheckState;
		internal Image Image;
		internal object Value;
	}

	internal class RowSortComparer : IComparer
	{
		internal GridCore Grid;
		// initial sorting params
		int start, end;
		SortFlags initialFlags;
		// fallback options: depend on errors during sorting
		bool fallback = false;
		// flags that determine sort behavior
		bool m_ignoreCase, m_sortAsDisplayed, m_sortDescending;
		bool m_calcColSort;

		/// <summary>
		/// Constructor of internal class.
		/// </summary>
		/// <param name="grid">Grid.</param>
		/// <param name="flags">Flags.</param>
		/// <param name="start">Start index.</param>
		/// <param name="end">End index.</param>
		internal RowSortComparer(GridCore grid, SortFlags flags, int start, int end)
		{
			Grid = grid;
			this.start = start;
			this.end = end;
			this.initialFlags = flags;
			this.fallback = false;
			m_calcColSort = false;
		}

		internal void ApplySortFlags(SortFlags flags)
		{
			m_ignoreCase = ((flags & SortFlags.IgnoreCase) != 0);
			m_sortAsDisplayed = ((flags & SortFlags.AsDisplayed) != 0);
			m_sortDescending = ((flags & SortFlags.Descending) != 0);
			// When neither Ascending nor Descending is set, the column is skipped entirely in the
			// comparison loop rather than compared in a default direction.
			m_calcColSort = ((flags & (SortFlags.Ascending | SortFlags.Descending)) == 0);
		}

		#region IComparer Members

		public int Compare(object x, object y)
		{
			int res = 0;
			Row r1 = (Row)x;
			Row r2 = (Row)y;
			// exit quickly if the rows are the same
			if (r1.Equals(r2))
				return 0;
			// reset sort flags
			this.ApplySortFlags(this.initialFlags);
			for(int j=start; j<=end; j++)
			{
				if ((this.initialFlags & SortFlags.UseColSort) != 0)
					this.ApplySortFlags(Grid.Columns[j].Sort);
				if (!m_calcColSort)
				{
					if (m_sortAsDisplayed || fallback)
					{
						// compare using displayed values
						string s1 = Grid.GetCellText(r1.Index, j);
						string s2 = Grid.GetCellText(r2.Index, j);
						// use the numeric comparison if all strings are numbers and fallback==true
						if (fallback && GridValues.IsNumericText(s1) && GridValues.IsNumericText(s2))
						{
							double z1 = GridValues.ParseNumber(s1);
							double z2 = GridValues.ParseNumber(s2);
							res = z1 > z2 ? 1 : z1 < z2 ? -1 : 0;
						}
						else
							res = string.Compare(s1, s2, m_ignoreCase, System.Globalization.CultureInfo.CurrentCulture);
					}
					else
					{
						// compare using cell content
						object c1 = Grid.GetCellValue(r1.Index, j);
						object c2 = Grid.GetCellValue(r2.Index, j);
						if (c1 is string && c2 is string)
							res = string.Compare((string)c1, (string)c2, m_ignoreCase, System.Globalization.CultureInfo.CurrentCulture);
						else
							res = GridValues.CompareValues(c1, c2);
						
						// GridValues.CompareValues returning below -1 is taken as a failed
						// comparison; the comparer then switches permanently to comparing
						// displayed text (numeric when both texts are numbers) and restarts this
						// comparison, and every later call also uses that text path because
						// fallback is never reset.
						if (res < -1)
						{
							fallback = true;
							return Compare(x, y);
						}
					}

					if (res != 0)
						break;
				}
			}
			// Negation happens after the loop, so with UseColSort the direction comes from the
			// last column whose flags were applied, which is the column that broke the tie when
			// the loop exits early.
			if (m_sortDescending)
				res = -res;
			// values are equal: keep the rows' original order
			if (res == 0)
				res = r1.SortIndex - r2.SortIndex;

			return res;
		}
		#endregion
	}
}
