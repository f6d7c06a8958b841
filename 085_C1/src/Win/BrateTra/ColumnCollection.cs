using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using C1.Win.BrateTra.Util;
using C1.Util.Localization;
using C1.Win.BrateTra.Design;
using C1.Win.BrateTra.Util.Styles;
using System.Globalization;

namespace C1.Win.BrateTra
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[Editor(typeof(GridColumnCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class ColumnCollection : RowColCollection
	{
		internal ColumnCollection(BrateTraBase grid
			, int count
			, int fixedCols
			, int fixedCols2)
		{
			ownerGrid = grid;
			fixedCount = fixedCols;
			items = new ArrayList(count);
			for (int c = 0; c < count; c++)
				items.Add(new Column(this, c));
			RecalcBounds();
		}

		public Column this[int index]
		{
			get
			{
				return (Column)items[index];
			}
		}

		public Column this[string columnName]
		{
			get
			{
				int i = IndexOf(columnName);
				if (i > -1)
					return this[i];
				else
					return null;
			}
		}

		public bool Contains(string columnName)
		{
			return IndexOf(columnName) > -1;
		}

		public int IndexOf(string columnName)
		{
			return IndexOf(columnName, false);
		}

		/// <summary>
		/// Matching is case-insensitive with the invariant culture, and the first match wins.
		/// </summary>
		public int IndexOf(string columnName, bool throwIfNotFound)
		{
			for (int c = 0; c < Count; c++)
				if (string.Compare(columnName, this[c].Name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					return c;

			if (throwIfNotFound)
			{
				string err = Localizer.GetString("Cannot find column '{0}'.");
				err = string.Format(err, columnName);
				throw new ArgumentOutOfRangeException(err);
			}
			else
				return -1;
		}

		/// <summary>
		/// Gets or sets the number of Columns in the grid.
		/// </summary>
		[
		C1Description("RCC.Count","Gets or sets the number of columns in the grid."),
		DefaultValue(10),
		C1Category("Layout")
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
		/// Gets or sets the number of fixed Columns in the grid.
		/// </summary>
		public override int Fixed
		{
			get
			{
				return fixedCount;
			}
			set
			{
 				// While cells are painting, the fixed count changes by inserting or removing
 				// columns at the fixed boundary. The counter moves first, so an inserted column
 				// falls inside the fixed area, and a removal takes the column just past the new
 				// boundary.
 				if (ownerGrid.CellPainting)
				{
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

		/// <summary>
		/// Adds a new Column to the end of the <see cref="ColumnCollection"/>.
		/// </summary>
		/// <returns>The Column that was added.</returns>
		public Column Add()
		{
			return Insert(items.Count);
		}

		/// <summary>
		/// Adds new columns to the end of the the <see cref="ColumnCollection"/>.
		/// </summary>
		/// <param name="count">Number of columns to add.</param>
		public void Add(int count)
		{
			InsertRange(items.Count, count);
		}

		/// <summary>
		/// Inserts a new Column into the the <see cref="ColumnCollection"/> at the specified position.
		/// </summary>
		/// <param name="index">The position where the new Column is inserted.</param>
		/// <returns>The Column that was inserted.</returns>
		public Column Insert(int index)
		{
			// The new column is built with the count before insertion, not with its final
			// position.
			Column c = new Column(this, Count);
			items.Insert(index, c);
			RecalcBounds();
			NotifyChangedIndex(GridChangedTypeEnum.ColAdded, -1, index);
			return c;
		}

		/// <summary>
		/// Inserts new columns into the <see cref="ColumnCollection"/> at the specified position
		/// </summary>
		/// <param name="index">The position where new columns are inserted.</param>
		/// <param name="count">Number of columns to add.</param>
		public void InsertRange(int index, int count)
		{
			for (int i = 0; i < count; i++)
				items.Insert(index, new Column(this, Count));
			RecalcBounds();
			// Reports the inserted span, e.g. index 3 and count 2 report columns 3 to 4.
			NotifyChangedRange(GridChangedTypeEnum.ColAdded, -1, index, -1, index + count - 1);
		}

		/// <summary>
		/// Removes a Column at the specified position from the <see cref="ColumnCollection"/>.
		/// </summary>
		/// <param name="index">The position of the Column to remove.</param>
		/// <returns>Removed Column.</returns>
		public Column Remove(int index)
		{
			Column c = this[index];

			// A fixed column removed during painting also lowers the fixed count so the column
			// count and the fixed count drop together.
			if (ownerGrid.CellPainting && index < fixedCount && fixedCount > 0)
			{
				fixedCount--;
			}

			DeleteColumn(index);
			RecalcBounds();
			NotifyChangedIndex(GridChangedTypeEnum.ColRemoved, -1, index);
			return c;
		}

		/// <summary>
		/// Removes the specified Column from the <see cref="ColumnCollection"/>.
		/// </summary>
		/// <param name="column">The Column to remove.</param>
		/// <returns>Removed Column.</returns>
		public Column Remove(Column column)
		{
			return Remove(column.Index);
		}

		/// <summary>
		/// Removes the specified Column from the <see cref="ColumnCollection"/>.
		/// </summary>
		/// <param name="columnName">The name of the column to remove.</param>
		/// <returns>Removed Column.</returns>
		public Column Remove(string columnName)
		{
			return Remove(IndexOf(columnName));
		}

		/// <summary>
		/// Removes the Columns in the specified range from the <see cref="ColumnCollection"/>.
		/// </summary>
		/// <param name="index">Index of the first Column to remove.</param>
		/// <param name="count">Number of Columns to remove.</param>
		public void RemoveRange(int index, int count)
		{
			if (index < 0 || count < 0 || index + count > Count)
				throw new System.IndexOutOfRangeException();
			for (int i = 0; i < count; i++)
				DeleteColumn(index);
			RecalcBounds();
			NotifyChangedIndex(GridChangedTypeEnum.ColRemoved, -1, index);
		}

		/// <summary>
		/// Moves the Columns in the <see cref="ColumnCollection" />.
		/// </summary>
		/// <param name="indexOld">Original index of the Column to move.</param>
		/// <param name="indexNew">New position for the Column.</param>
		public override void Move(int indexOld, int indexNew)
		{
			base.Move(indexOld, indexNew);
			NotifyChangedRange(GridChangedTypeEnum.ColMoved, -1, indexOld, -1, indexNew);
		}

		public override void MoveRange(int index, int count, int indexNew)
		{
			base.MoveRange(index, count, indexNew);
			NotifyChangedRange(GridChangedTypeEnum.ColMoved, -1, index, -1, indexNew);
		}

		[Browsable(false)]
		public ColumnCollection Selected
		{
			get
			{
				ArrayList al = new ArrayList();
				foreach (Column col in items)
					if (col.Selected)
						al.Add(col);
				// The result holds the same Column objects as this collection; its own item list
				// is replaced right after construction.
				ColumnCollection cc = new ColumnCollection(ownerGrid, 0, 0, defaultSizeValue);
				cc.items = al;
				return cc;
			}
		}

		/// <summary>
		/// A bound column's data slot is removed from every row's value and display lists. Columns
		/// bound to higher slots are then shifted down one so they stay aligned.
		/// </summary>
		internal void DeleteColumn(int index)
		{
			// DataSource
			Column col = this[index];

			int bnd = col._dataIndex;
			if (bnd > -1)
			{
				if (ownerGrid != null)
					foreach (Row row in ownerGrid._rows)
					{
						ArrayList list = row.List;
						if (list != null && list.Count > bnd)
							list.RemoveAt(bnd);

						list = row.DisplayList;
						if (list != null && list.Count > bnd)
							list.RemoveAt(bnd);
					}

				// Renumbering is skipped only when the last column is removed and it is bound to
				// its own index.
				if (index < Count - 1 || bnd != index)
				{
					foreach (Column c in items)
						if (c._dataIndex > bnd)
							c._dataIndex--;
				}
			}

			// remove
			items.RemoveAt(index);
			col._iDataIndex = null;
		}

		internal void SetCount(int count)
		{
			ResizeColumns(count, true);
		}

		/// <summary>
		/// Growing appends columns at the end; shrinking deletes from the end. A negative count
		/// throws.
		/// </summary>
		internal void ResizeColumns(int count, bool notify)
		{
			if (count < 0)
				throw new ArgumentOutOfRangeException(Localizer.GetString("Number of columns must be positive."));
			int oldCount = items.Count;
			if (count > oldCount)
			{
				for (int c = oldCount; c < count; c++)
					items.Add(new Column(this, c));
				RecalcBounds();
				if (notify)
					NotifyChange(GridChangedTypeEnum.ColAdded);
			}
			if (count < oldCount)
			{
				while (count < oldCount)
					DeleteColumn(--oldCount);
				RecalcBounds();
				if (notify)
					NotifyChange(GridChangedTypeEnum.ColRemoved);
			}
		}

		/// <summary>
		/// Writes the header fields in the same order SetCoreDump reads them back.
		/// </summary>
		internal string SerializeLayout(bool includeVersion)
		{
			// IsDisposed is cleared while the layout is read and then restored to its earlier
			// value.
			bool currVal = ownerGrid.IsDisposed;
			ownerGrid.IsDisposed = false;
			string str = Count.ToString(CultureInfo.InvariantCulture) + ","
				+ Fixed.ToString(CultureInfo.InvariantCulture) + ","
				+ Frozen.ToString(CultureInfo.InvariantCulture) + ","
				+ MinSize.ToString(CultureInfo.InvariantCulture) + ","
				+ MaxSize.ToString(CultureInfo.InvariantCulture) + ","
				+ DefaultSize.ToString(CultureInfo.InvariantCulture) + ","
				+ "Columns:" + GetCoreDump(includeVersion);
			ownerGrid.IsDisposed = currVal;
			return str;
		}

		private string GetCoreDump(bool includeVersion)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int c = 0; c < Count; c++)
			{
				string dump = this[c].SerializeProperties(includeVersion);
				// Columns with no serialized properties are left out, so entry indexes can skip
				// numbers.
				if (dump != null && dump.Length > 0)
				{
					sb.Append(c.ToString(CultureInfo.InvariantCulture) + "{" + dump + "}" + "\t");
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Any exception while parsing reports failure instead of propagating, so a malformed
		/// layout string yields false.
		/// </summary>
		internal bool TryDeserialize(BrateTraBase grid, string val)
		{
			bool result;
			try
			{
				return SetCoreDump(grid, val);
			}
			catch (Exception)
			{
				isLocked = false;
				RecalcBounds();
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Expected format: "count,fixed,frozen,min,max,default,Columns:" followed by
		/// "index{properties}" entries, e.g. "3,1,0,0,0,-1,Columns:0{...}\t2{...}\t".
		/// </summary>
		private bool SetCoreDump(BrateTraBase grid, string val)
		{
			// Kept locked while the header values and column properties are applied; bounds are
			// recalculated once at the end.
			isLocked = true;
			// Only the first six comma fields are read by position, so commas inside the column
			// entries do not matter.
			string[] ps1 = val.Split(',');
			Count = int.Parse(ps1[0], CultureInfo.InvariantCulture);
			Fixed = int.Parse(ps1[1], CultureInfo.InvariantCulture);
			Frozen = int.Parse(ps1[2], CultureInfo.InvariantCulture);
			MinSize = int.Parse(ps1[3], CultureInfo.InvariantCulture);
			MaxSize = int.Parse(ps1[4], CultureInfo.InvariantCulture);
			DefaultSize = int.Parse(ps1[5], CultureInfo.InvariantCulture);

			// Everything after the first ':' is the list of column entries.
			val = val.Substring(val.IndexOf(':') + 1);
			while (true)
			{
				// Braces inside quoted text are ignored, so property values may contain '{' or
				// '}'.
				int i1 = ValueConverter.IndexOfUnquoted(val, "{"), i2 = ValueConverter.IndexOfUnquoted(val, "}");
				if (i1 < 0 || i2 < 0)
					break;
				int c = int.Parse(val.Substring(0, i1).Trim(), CultureInfo.InvariantCulture);
				// Entries for indexes outside the restored column count are skipped rather than
				// failing the whole layout.
				if (c >= 0 && c < Count)
				{
					string tmp = val.Substring(i1 + 1, i2 - i1 - 1).Trim();
					this[c].ApplyProperties(grid, tmp);
				}
				// Consumes the entry through its closing brace; the loop ends when no complete
				// brace pair remains.
				val = val.Substring(i2 + 1);
			}
			isLocked = false;
			RecalcBounds();
			return true;
		}
	}
}
