using System;
using System.ComponentModel;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Styles;

namespace C1.Win.BrateTra
{
	// Grid core: holds rows, cols, cell styles, alternate faces,
	//            data bindings, edit, etc...
	internal partial class GridCore
	{
		// basic style stuff
		internal static StyleContext DefaultStyles;
		internal static Style ButtonStyle;
		internal static bool StylesInitialized = false;

		// core grid stuff
		internal RowCollection Rows;
		internal ColumnCollection Columns;
		internal SellaRexCollection SellaRexs;
		internal GridSelection Selection;
		internal GridTree Tree;
		internal SubtotalPositionEnum SubtotalPosition;
		internal IComparer SortComparer;
		internal Size DefaultCellSize;
		private GridChangedEventHandler gridChanged;
		internal Image BackgroundImage;				// Background image
		internal GridDataBinder Binding;				// Data binding support
		internal Column SortedColumn;				// Sorting column
		internal NewRowManager Merger;				// New row handling
		internal GridGlyphs Glyphs;					// Images for built-in glyphs
		internal String ClipboardSeparators;		// Chars to use for ClipString delim/separator
		internal String DefaultComboList;			// Default combo list
		internal String DefaultEditMask;			// Default edit mask

		internal BrateTraBase Owner;              // Back-pointer to the Grid...

		internal bool ShowSampleData;				// Test feature (fill grid with data samples)
		internal bool IsStructureLocked;			// True while the grid structure is locked
		internal bool AllowUnfocusedSelection;		// True to let the mouse select while the grid has no focus
		internal int UpdateDepth;					// > 0 while updating --> do not send repaint events

		/// <summary>
		/// Subscribes a handler to grid change notifications.
		/// </summary>
		internal void SubscribeGridChanged(GridChangedEventHandler handler)
		{
			gridChanged += handler;
		}
		/// <summary>
		/// Unsubscribes a handler from grid change notifications.
		/// </summary>
		internal void UnsubscribeGridChanged(GridChangedEventHandler handler)
		{
			gridChanged -= handler;
		}

		/// <summary>
		/// Static constructor that initializes internal styles.
		/// </summary>
		static GridCore()
		{
			// style used in grid checkboxes, for instance
			DefaultStyles = new StyleContext();
			Style style = DefaultStyles.CreateRootStyle("Button");
			style.SetAttribute("AlignHorz", HorzAlignKind.Center);
			style.SetAttribute("AlignVert", VertAlignKind.Center);
			style.SetAttribute("Wrap", false);
			style.SetAttribute("Trimming", StringTrimming.None);
			style.SetAttribute("AlignImage", ImageAlignKind.Center);
			style.SetAttribute("Opaque", false);
			ButtonStyle = style;
		}

		/// <summary>
		/// Create a grid instance.
		/// </summary>
		internal GridCore(BrateTraBase gridControl, int rows, int cols, int fixedRows, int fixedCols)
		{
			this.InitializeState();
			this.Owner = gridControl;
			// The columns are built before the rows, both with the default cell size set in
			// InitializeState.
			this.Columns = new ColumnCollection(this, cols, fixedCols, this.DefaultCellSize.Width);
			this.Rows = new RowCollection(this, rows, fixedRows, this.DefaultCellSize.Height);
			this.NotifyChangedType(GridChangedTypeEnum.LayoutChanged);
		}
		protected virtual void InitializeState() {
			// The lock is on the shared type object, so all grid instances set up their state one
			// at a time.
			lock (typeof(GridCore)) {
				ClipboardSeparators = "\t\r";
				DefaultCellSize = new Size(75, 18);
				SubtotalPosition = SubtotalPositionEnum.AboveData;
				Glyphs = new GridGlyphs(this);
				Binding = new GridDataBinder();
				Selection = new GridSelection(this);
				Tree = new GridTree(this);
				SellaRexs = new SellaRexCollection(this);
				Merger = new NewRowManager(this);
			}
		}

		/// <summary>
		/// Find the resource stream for resource with the given path.
		/// </summary>
		internal static Stream OpenEmbeddedResource(string path)
		{
			Assembly assem = Assembly.GetExecutingAssembly();
			string[] resNames = assem.GetManifestResourceNames();
			foreach (string resName in resNames)
			{
				// The first resource whose name ends with path wins; null is returned if none
				// matches.
				if (resName.EndsWith(path))
				{
					return assem.GetManifestResourceStream(resName);
				}
			}
			return null;
		}

		/// <summary>
		/// Determines whether the specified row index is out of range.
		/// </summary>
		internal bool IsRowOutOfRange(int row)
		{
			return (row < 0 || row >= this.Rows.Count);
		}

		/// <summary>
		/// Determines whether the specified column index is out of range.
		/// </summary>
		internal bool IsColumnOutOfRange(int col)
		{
			return (col < 0 || col >= this.Columns.Count);
		}

		/// <summary>
		/// Determines whether a cell reference is out of range.
		/// </summary>
		internal bool IsCellOutOfRange(int row, int col)
		{
			return (this.IsRowOutOfRange(row) || this.IsColumnOutOfRange(col));
		}

		/// <summary>
		///  Gets/sets the structure-locked flag; changing it refreshes the grid.
		/// </summary>
		internal bool GetStructureLocked()
		{
			return this.IsStructureLocked;
		}
		internal void SetStructureLocked(bool value)
		{
			if (this.GetStructureLocked() != value)
			{
				this.IsStructureLocked = value;
				// The column layout is marked dirty because the lock state affects it.
				this.Columns.MarkDirty();
				// infrom the BrateTra's delegate
				NotifyChangedType(GridChangedTypeEnum.GridChanged);
			}
		}
		/// <summary>
		/// Returns the physical bounds of a cell, in display coordinates.
		/// </summary>
		internal virtual Rectangle GetCellRectangle(int row, int col)
		{
			// col and row are not range-checked here; an out-of-range index fails in the
			// collections.
			return new Rectangle(
				this.Columns[col].Left,
				this.Rows[row].Top,
				this.Columns[col].WidthDisplay,
				this.Rows[row].HeightDisplay);
		}

		/// <summary>
		/// Invalidate the grid when content changes.
		/// </summary>
		internal void OnStyleChanged(object sender, StyleEventArgs e)
		{
			NotifyChangedType(GridChangedTypeEnum.StyleChanged);
		}

		/// <summary>
		///  Inform the upper layer on grid content changes.
		/// </summary>
		internal virtual void NotifyChanged(GridChangedTypeEnum type, int row1, int col1, int row2, int col2)
		{
			bool refreshSel = false;
			switch (type)
			{
				// deselect the cells
				case GridChangedTypeEnum.RowMoved:
				case GridChangedTypeEnum.RowAdded:
				case GridChangedTypeEnum.RowRemoved:
				case GridChangedTypeEnum.ColMoved:
				case GridChangedTypeEnum.ColAdded:
				case GridChangedTypeEnum.ColRemoved:
					refreshSel = true;
					break;
				case GridChangedTypeEnum.LayoutChanged:
					// A negative row1 or col1 means the whole layout changed, for example the
					// column count. A live selection (r1 >= 0) is then replaced by the sentinel
					// range (-2, -2) before ValidateSelection runs.
					if (row1 < 0 || col1 < 0)
					{
						// column count changes
						if (Selection.Selection.r1 >= 0)
							Selection.Selection = new CellRange(this, -2, -2);
					}
					refreshSel = true;
					break;
				case GridChangedTypeEnum.RowSelected:
					break;
			}
			if (refreshSel)
				Selection.ValidateSelection(type);

			// notify data processf
			if (type == GridChangedTypeEnum.AfterSelChange && this.IsDataBound())
				Binding.SyncPosition();

			if (gridChanged != null)
				gridChanged(this, new GridChangedEventArgs(type, row1, col1, row2, col2));
		}
		internal virtual void NotifyChangedRange(GridChangedTypeEnum type, CellRange r)
		{
			NotifyChanged(type, r.r1, r.c1, r.r2, r.c2);
		}
		internal virtual void NotifyChangedCell(GridChangedTypeEnum type, int row, int col)
		{
			NotifyChanged(type, row, col, -1, -1);
		}
		internal virtual void NotifyChangedType(GridChangedTypeEnum type)
		{
			NotifyChanged(type, -1, -1, -1, -1);
		}

		/// <summary>
		///  Gets/sets the memory flag used to suppress repaining events while
		///  there are multiple grid changes or when updates are suspended.
		/// </summary>
		internal int GetUpdateDepth()
		{
			return UpdateDepth;
		}
		internal void SetUpdateDepth(int nBlock)
		{
			// Nested callers add one on entry and subtract one on exit. Refresh fires only when
			// the depth drops to zero or below, and a negative value is clamped back to 0. Setting
			// the same value twice does nothing.
			if (UpdateDepth != nBlock)
			{
				UpdateDepth = nBlock;
				// refresh scrollbars
				if (UpdateDepth <= 0)
				{
					UpdateDepth = 0;
					this.Rows.MarkDirty();
					NotifyChangedType(GridChangedTypeEnum.GridChanged);
				}
			}
		}

		/// <summary>
		/// Search the grid for a value and return the row it's in.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="startRow"></param>
		/// <param name="col"></param>
		/// <param name="bWrap">Continue search from top of grid if not found</param>
		internal virtual int FindRowByText(string value, int startRow, int col, bool bCaseSensitive, bool bWholeCell, bool bWrap)
		{
			// A null search text returns startRow itself, not -1, so callers cannot tell it apart
			// from a match.
			if (value == null)
				return startRow;

			string s;
			int i;
			int vallen = value.Length;
			bool igCase = bCaseSensitive == false;

			// search lower part of grid
			for (i = startRow; i < this.Rows.Count; i++)
			{
				s = this.GetCellText(i, col);
				// GetCellText never returns null for a null value; it returns an empty string.
				if (s != null)
				{
					// With bWholeCell the lengths must match, so the prefix compare below becomes
					// a full-cell compare. Without it, "ab" matches a cell "abc" because only the
					// first vallen characters are compared.
					if (!bWholeCell || s.Length == vallen)
					{
						// When the cell is shorter than value, the compare covers only the shorter
						// text, and it does not return 0 for unequal lengths.
						if (String.Compare(value, 0, s, 0, vallen, igCase, CultureInfo.CurrentCulture) == 0)
						{
							return i;
						}
					}
				}
			}

			// search the remaining fixed part of grid from 1st fixed row
			if (bWrap)
			{
				// The wrapped pass starts at the first scrollable row, so fixed header rows are
				// skipped. It stops before startRow, so each row is visited at most once.
				for (i = this.Rows.Fixed; i < startRow; i++)
				{
					s = this.GetCellText(i, col);
					if (s != null)
					{
						if (!bWholeCell || s.Length == vallen)
						{
							if (String.Compare(value, 0, s, 0, vallen, igCase, CultureInfo.CurrentCulture) == 0)
							{
								return i;
							}
						}
					}
				}
			}

			// value was not found
			return -1;
		}
		internal virtual int FindRowByValue(object value, int startRow, int col, bool bWrap)
		{
			// search lower part of grid
			for (int i = startRow; i < this.Rows.Count; i++)
			{
				// This uses the grid's SortComparer when one is set, so "equal" here follows the
				// same rules as sorting.
				if (CompareValues(value, this.GetCellValue(i, col)) == 0)
					return i;
			}

			// search the remaining fixed part of grid from 1st fixed row
			if (bWrap)
			{
				for (int i = this.Rows.Fixed; i < startRow; i++)
				{
					if (CompareValues(value, this.GetCellValue(i, col)) == 0)
						return i;
				}
			}

			// value was not found
			return -1;
		}

		public int FindRowByRegex(string exp, int startRow, int col, bool bWrap)
		{
			// A null pattern returns startRow, just as FindRowByText does.
			if (exp == null) return startRow;

			// search lower part of grid
			for (int i = startRow; i < this.Rows.Count; i++)
			{
				string s = this.GetCellText(i, col);
				// The pattern is compiled on every call, once for each row checked; an invalid
				// pattern throws from Regex.
				if (s != null && Regex.IsMatch(s, exp))
					return i;
			}

			// search the remaining fixed part of grid from 1st fixed row
			if (bWrap)
			{
				for (int i = this.Rows.Fixed; i < startRow; i++)
				{
					string s = this.GetCellText(i, col);
					if (s != null && Regex.IsMatch(s, exp))
						return i;
				}
			}

			// value was not found
			return -1;
		}

		/// <summary>
		///  Sorts grid rows.
		/// </summary>
		internal virtual void SortRows(int firstRow, int nRows, IComparer comparer)
		{
			// Only the last row of the range is checked for IsNew; if it is the placeholder for a
			// new row it is left out of the sort so it stays at the bottom. nRows of zero would
			// index firstRow - 1 here.
			Row rn = (Row)Rows.items[firstRow + nRows - 1];
			if (rn.IsNew) nRows--;

			// Sorts a copy and swaps it in, so Rows.items is never seen half-sorted; any other
			// reference to the old list keeps the old order.
			ArrayList tmpRows = (ArrayList)Rows.items.Clone();
			tmpRows.Sort(firstRow, nRows, comparer);
			Rows.items = tmpRows;

			Rows.MarkDirty();
			NotifyChangedType(GridChangedTypeEnum.RowMoved);
		}

		/// <summary>
		///   Sorts grid rows using the values of one or more columns,
		///   respecting the grouping established by outline rows.
		/// </summary>
		internal virtual void SortRange(SortFlags f, CellRange r)
		{
			// notify the data processor
			if (this.IsDataBound())
			{
				Binding.TrySort(f, r.c1, r.c2);
				return;
			}

			// save current selection
			CellRange curr = Selection.Selection;
			// This must be taken before Normalize changes r, because it decides whether the
			// selection is put back after sorting.
			bool bSetSel = r.Equals(Selection.Selection);

			// normalize range and validate it
			r.Normalize();
			if (r.c1 < 0) r.c1 = 0;
			// Compares against Count, not Count - 1, so c2 equal to Count is kept as is; only
			// larger values are clamped to the last column.
			if (r.c2 > this.Columns.Count) r.c2 = this.Columns.Count - 1;
			if (!r.IsValid) return;

			// create a comparer
			RowSortComparer rc = new RowSortComparer(this, f, r.c1, r.c2);

			// remove new row, if there is one
			Row rn = (Row)Rows.items[r.r2];
			// Only the last row of the range is checked for IsNew; a new-row placeholder there is
			// excluded so sorting never moves it.
			if (rn.IsNew) r.r2--;

			// remember current order
			// (only used to reset the more complex cases)
			for (int i = r.r1; i <= r.r2; i++)
				Rows[i].SortIndex = i;			// remember current order

			ArrayList tmpRows = (ArrayList)Rows.items.Clone();
			int first = r.r1;

			// Node rows split the range into runs of data rows, and each run is sorted on its own.
			// With rows [node, d, d, node, d], only the two data rows at positions 1-2 are sorted;
			// the single row at 4 is left as is because last == first.
			for (;;)
			{
				// skip node rows
				while (first <= r.r2 && Rows[first].IsNode)
					first++;
				if (first > r.r2)
					break;

				// find the end of this chunk of data rows
				int last = first;
				while (last < r.r2 && !Rows[last + 1].IsNode)
					last++;

				// sort one level in the outline
				if (last > first)
					tmpRows.Sort(first, last - first + 1, rc);
				first = last + 1;
			}

			// update grid
			Rows.items = tmpRows;

			// update selection
			if (bSetSel)
				Selection.SetSelection(curr);

			// refresh
			Rows.MarkDirty();
			NotifyChangedType(GridChangedTypeEnum.RowMoved);
		}

		/// <summary>
		///  Prepares column for sorting.
		/// </summary>
		internal virtual void SetColumnSort(SortFlags colSort, int col)
		{
			// (do nothing if setting a col to NoSort)
			if (colSort == SortFlags.None && this.SortedColumn == null)
				return;

			// release current sorting column
			SortedColumn = null;

			// use sorting flags set at column
			if (!this.IsColumnOutOfRange(col))
			{
				SortedColumn = this.Columns[col];
				// UseColSort keeps the column's own Sort setting; any other flag overwrites it.
				if (colSort != SortFlags.UseColSort)
					SortedColumn.Sort = colSort;
			}

			// refresh fixed rows showing the glyphs
			if (this.Rows.Fixed > 0)
			{
				// Only the fixed rows are repainted, because they hold the sort glyphs; passing -1
				// columns means all columns.
				int r1 = 0;
				int r2 = this.Rows.Fixed - 1;
				NotifyChanged(GridChangedTypeEnum.RepaintRange, r1, -1, r2, -1);
			}
		}

		/// <summary>
		/// Determines whether the given cell is in the fixed region.
		/// </summary>
		internal bool IsFixedCell(int row, int col)
		{
			return this.Rows.IsFixed(row) || this.Columns.IsFixed(col);
		}

		/// <summary>
		/// Determines whether the given cell is in the frozen region.
		/// </summary>
		internal bool IsFrozenCell(int row, int col)
		{
			return this.Rows.IsFixedOrFrozen(row) || this.Columns.IsFixedOrFrozen(col);
		}

		/// <summary>
		/// Determines whether a given cell is part of the selection.
		/// </summary>
		internal bool IsCellInSelection(int row, int col) { return this.Selection.IsCellSelected(row, col); }
		/// <summary>
		/// Determines whether a given cell is the focus cell.
		/// </summary>
		internal bool IsCellHighlighted(int row, int col) { return this.Selection.IsFocusCell(row, col); }

		/// <summary>
		/// Returns a sellarex for default regions of the grid
		/// (fixed, frozen, normal, banded, etc....)
		/// </summary>
		internal Style GetSellaRex(SellaRexEnum cs)
		{
			return SellaRexs[cs].nativeStyle;
		}

		/// <summary>
		/// Gets a cell's SellaRex based on its position.
		/// </summary>
		internal virtual Style ResolveSellaRex(int row, int col)
		{
			// basic style depends on location
			Style s = null;
			if (this.IsFixedCell(row, col))
			{
				// fixed cell
				s = this.GetSellaRex(SellaRexEnum.Fixed);
			}
			else
			{
				// scrollable cell
				s = ((row - Rows.Fixed) % 2) == 0 ?
					this.GetSellaRex(SellaRexEnum.Alternate) : this.GetSellaRex(SellaRexEnum.Normal);

				// frozen cell: change base style
				if (this.IsFrozenCell(row, col))
					s = this.GetSellaRex(SellaRexEnum.Frozen).SetParent(s, false);
			}
			// apply row, col and cell styles
			return this.MergeSellaRex(s, row, col);
		}

		/// <summary>
		/// Gets a cell's SellaRex based on its row and col styles.
		/// </summary>
		internal virtual Style MergeSellaRex(Style pStyle, int row, int col)
		{
			// get row, col and cell styles
			Style cs = this.GetCellOwnStyle(row, col);
			// The variable names are swapped: cr holds the column's style and cc holds the row's.
			// The column style is chosen by row region, fixed or normal, and the row style by
			// column region.
			Style cr = row >= Rows.Fixed ? Columns[col].style : Columns[col].fixedStyle;
			Style cc = col >= Columns.Fixed ? Rows[row].style : Rows[row].fixedStyle;

			// merge row, col and cell styles with grid style
			if (cc != null) pStyle = cc.SetParent(pStyle, false);
			if (cr != null) pStyle = cr.SetParent(pStyle, false);
			if (cs != null) pStyle = cs.SetParent(pStyle, false);

			// return combined style:
			return cs != null ? cs : cr != null ? cr : cc != null ? cc : pStyle;
		}

		/// <summary>
		/// Gets the extra information stored for a cell, optionally creating it.
		/// </summary>
		internal virtual ColumnCellInfo GetCellData(int row, int col, bool bCreate)
		{
			// Cell data is looked up by the column's CellIndex, not its display position, so
			// moving a column does not move its data.
			int j = Columns[col].dataIndex;
			ArrayList cells = Rows[row].CellNodes;
			// Without bCreate, a missing list, a short list or a null slot all return null, and
			// nothing is allocated.
			if (cells != null && j < cells.Count && cells[j] != null)
				return (ColumnCellInfo)cells[j];

			// cell information not created
			if (!bCreate) return null;

			// create new column?
			if (cells == null)
			{
				cells = new ArrayList();
				Rows[row].CellNodes = cells;
			}

			// expand columns
			for (; cells.Count <= j; )
				cells.Add(null);

			// create new cell information at j
			ColumnCellInfo cai = new ColumnCellInfo();
			cells[j] = cai;
			return cai;
		}

		/// <summary>
		/// Gets the cell-specific SellaRex, or null if none is set.
		/// </summary>
		internal virtual Style GetCellOwnStyle(int row, int col)
		{
			ColumnCellInfo e = GetCellData(row, col, false);
			if (e == null)
				return null;
			return e.Style;
		}
		/// <summary>
		/// Sets cell-specific SellaRex. SellaRex must not be part of a SellaRexCollection.
		/// </summary>
		internal virtual void SetSellaRex(int row, int col, Style newStyle)
		{
			// Storage is created only for a non-null style; clearing a style on a cell with no
			// data allocates nothing.
			ColumnCellInfo e = GetCellData(row, col, newStyle != null);
			if (e != null && e.Style != newStyle)
			{
				e.Style = newStyle;
				this.NotifyChangedCell(GridChangedTypeEnum.StyleApplied, row, col);
			}
		}

		/// <summary>
		/// Gets the CheckState associated with a cell.
		/// </summary>
		internal virtual CheckEnum GetCheckState(int row, int col)
		{
			// special handling for checkboxes in tree nodes
			if (this.IsCheckBoxCell(row, col))
			{
				// get cell value
				object val = this.GetCellValue(row, col);

				// convert to bool (needed to handle DBNull or other null representations)
				Type dataType = this.GetCellDataType(row, col);
				// For a bool cell, DBNull is kept as is so it can map to Grayed; for any other
				// type, the value is converted to the cell type first.
				val = (dataType == typeof(bool) &&
							Object.Equals(val, DBNull.Value)) ? DBNull.Value :
							GridValues.ConvertValue(val, dataType);
				// convert value to CheckState
				return object.Equals(val, true) ? CheckEnum.Checked :
					object.Equals(val, false) ? CheckEnum.Unchecked :
					!object.Equals(val, DBNull.Value) ? CheckEnum.Unchecked :
					CheckEnum.Grayed;
			}

			// get info or return null if info not found
			ColumnCellInfo e = GetCellData(row, col, false);
			if (e == null) return CheckEnum.None;
			return e.CheckState;
		}
		/// <summary>
		/// Sets the CheckState associated with a cell.
		/// </summary>
		internal virtual void SetCheckState(int row, int col, CheckEnum chk)
		{
			// special handling for checkboxes in tree nodes
			if (this.IsCheckBoxCell(row, col))
			{
				switch (chk)
				{
					case CheckEnum.Checked:
					case CheckEnum.TSChecked: this.SetCellValue(row, col, true); break;
					case CheckEnum.Unchecked:
					case CheckEnum.TSUnchecked: this.SetCellValue(row, col, false); break;
					case CheckEnum.Grayed:
					// Grayed is written as DBNull without conversion; converting it could turn it
					// into false.
					case CheckEnum.TSGrayed: this.SetCellValue(row, col, DBNull.Value, false); break;
				}
				// If the bound value now reads back as the requested state, nothing more is
				// stored. Otherwise, for example for TS states that read back as plain Checked,
				// the state is also kept in the cell data.
				if (this.GetCheckState(row, col) == chk)
					return;
			}

			// get info
			ColumnCellInfo e = GetCellData(row, col, chk != CheckEnum.None);
			if (e == null) return;

			// change and trim
			e.CheckState = chk;
			this.NotifyChangedCell(GridChangedTypeEnum.RepaintRange, row, col);
		}

		/// <summary>
		/// Determines if a cell shows a checkbox bound to its value.
		/// </summary>
		internal bool IsCheckBoxCell(int row, int col)
		{
			// cell must be bool for now
            // NOTE: test for nullable types as well
            // (column created with Nullable DataType can also return bool values)
			Type dt = this.GetCellDataType(row, col);
            // typeof(Boolean?) is Nullable<bool>, so nullable bool columns count as checkbox
            // columns too.
            if (dt != typeof(bool) && dt != typeof(Boolean?))
				return false;

			// combos not allowed, because TS checkboxes look like combo glyphs...
			if (this.GetCellDataMap(row, col) != null)
				return false;

			// ...or a format with separate true/false strings
			if (this.GetCellFormat(row, col) != null &&
				this.GetCellFormat(row, col).IndexOf(';') > -1)
				return false;

			// node checkboxes on node rows can only be 
			// columns with bool not null values
			if (Rows[row].IsNode)
			{
				object o = this.GetCellValue(row, col);
				// On node rows, only a real bool value shows a checkbox; null or DBNull shows
				// none.
				if (o == null || o.GetType() != typeof(bool))
					return false;
			}

			// OK... this is true
			return true;
		}

		/// <summary>
		/// Gets a cell's Image, or null if Image could not be found.
		/// </summary>
		internal virtual Image GetCellImage(int row, int col)
		{
			ColumnCellInfo cai = GetCellData(row, col, false);
			if (cai == null)
				return null;
			return cai.Image;
		}
		/// <summary>
		/// Sets a cell's Image or deletes an existing image if you pass null.
		/// </summary>
		internal virtual void SetCellImage(int row, int col, Image imageNew)
		{
			ColumnCellInfo cai = GetCellData(row, col, imageNew != null);
			if (cai != null && cai.Image != imageNew)
			{
				cai.Image = imageNew;
				this.NotifyChangedCell(GridChangedTypeEnum.RepaintRange, row, col);
			}
		}

		/// <summary>
		/// Gets a cell's custom Value, or null if custom Value could not be found.
		/// </summary>
		internal virtual Object GetCellUserData(int row, int col)
		{
			ColumnCellInfo cai = GetCellData(row, col, false);
			if (cai == null)
				return null;
			return cai.Value;
		}
		/// <summary>
		/// Sets a cell's custom Value or deletes an existing custom Value if you pass null.
		/// </summary>
		internal virtual void SetCellUserData(int row, int col, Object newValue)
		{
			ColumnCellInfo cai = GetCellData(row, col, newValue != null);
			if (cai == null)
				return;
			cai.Value = newValue;
		}

		/// <summary>
		///  Gets or sets the grid's background image.
		/// </summary>
		internal Image GetBackgroundImage()
		{
			return BackgroundImage;
		}
		internal void SetBackgroundImage(Image value)
		{
			if (!Object.Equals(BackgroundImage, value))
			{
				BackgroundImage = value;
				if (!Owner.InitializingFlag)
					NotifyChangedType(GridChangedTypeEnum.RepaintGrid);
			}
		}

		/// <summary>
		/// Retrieve a cell's current value.
		/// </summary>
		internal virtual Object GetCellValue(int row, int col)
		{
			// Sample data fills only the scrollable cells, and only by column DataType; the stored
			// values are ignored.
			if (ShowSampleData && row >= Rows.fixedCount && col >= Columns.fixedCount)
			{
				// test: create dummy values if requested
				Type dataType = Columns[col].DataType;
				if (dataType == typeof(string) || dataType == null)
					return "abc";
				if (GridValues.IsNumericType(dataType))
					return 123.0;
				if (dataType == typeof(DateTime))
					return DateTime.Today;
				if (dataType == typeof(bool))
					return true;
				// An unknown type shows its name without the first namespace segment. For example,
				// "System.Drawing.Color" becomes "Drawing.Color".
				String s = dataType.ToString();
				int i = s.IndexOf('.');
				if (i > -1) s = s.Substring(i + 1);
				return s;
			}
			// Bound mode reads from the data source only for scrollable columns of rows mapped to
			// a source item (DataIndex > -1). Fixed columns and unmapped rows such as nodes use
			// local storage.
			if (IsDataBound() && col >= Columns.Fixed && Rows[row].DataIndex > -1)
			{
				// retrieve value from data source
				return Binding.GetCellValue(row, col);
			}
			int j = Columns[col].dataIndex;
			ArrayList cells = Rows[row].CellValues;
			// An index past the end of the list means the value was never set, so null is
			// returned.
			if (cells != null && (j < cells.Count))
				return cells[j];
			return null;
		}
		/// <summary>
		/// Gets the value of a cell, using the checkbox state when the cell has no value.
		/// </summary>
		internal virtual Object GetCellValueResolved(int row, int col, bool bWithCheckboxes)
		{
			// get the raw value
			Object val = this.GetCellValue(row, col);

			// if requested, return checkbox value
			if (val == null && bWithCheckboxes)
			{
				switch (this.GetCheckState(row, col))
				{
					case CheckEnum.Checked:
					case CheckEnum.TSChecked: val = true; break;
					case CheckEnum.Unchecked:
					case CheckEnum.TSUnchecked: val = false; break;
				}
			}
			return val;
		}
		/// <summary>
		/// Sets a cell's current value.
		/// </summary>
		internal virtual bool SetCellValue(int row, int col, Object oNewValue, bool bConvert)
		{
			bool bIsFixed = this.IsFixedCell(row, col);

			// check for virtual bind
			if (this.IsDataBound() && !bIsFixed && !Rows[row].IsNode)
			{
				// dont set the cell value if nothing changed
				Object oCurValue = this.GetCellValue(row, col);
				// Reference equality is checked first so that two nulls count as unchanged; Equals
				// handles value types.
				if (oNewValue == oCurValue ||
					(oNewValue != null && oNewValue.Equals(oCurValue)))
					return true;

				// use the DataSource instead of the grid cell values
				if (!Binding.SetCellValue(row, col, oNewValue))
					return false;

				// update grid even if data didnt change (may be clipboard paste)
				if (!this.IsRowOutOfRange(row))
				{
					if (!object.Equals(oNewValue, oCurValue))
					{
						// The new value is converted to the old value's type before comparing, so
						// "5" written over 5 sends no CellChanged.
						if (oCurValue != null)
							oNewValue = GridValues.ConvertValue(oNewValue, oCurValue.GetType());
						if (!object.Equals(oNewValue, oCurValue))
							this.NotifyChangedCell(GridChangedTypeEnum.CellChanged, row, col);
					}
				}
				return true;
			}

			// if requested, convert from string to data type
			if (bConvert && oNewValue != null)
			{
				Type dt = this.GetCellDataType(row, col);
				if (dt != null)
				{
                    // For Nullable<T> columns, an empty string stores null instead of failing
                    // conversion.
                    if (dt.IsGenericType &&
                        dt.GetGenericTypeDefinition() == typeof(Nullable<>) &&
                        string.IsNullOrEmpty(oNewValue.ToString()))
                        oNewValue = null;
                    else
                    {
                        oNewValue = GridValues.ConvertValue(oNewValue, dt);
                        // A failed conversion returns false and leaves the cell unchanged.
                        if (oNewValue == null)
                            return false;
                    }
				}
			}

			// get info, delete if exp value is null
			int j = Columns[col].dataIndex;
			ArrayList cells = Rows[row].CellValues;
			// Writing null to a row with no value list allocates nothing.
			if (cells == null && oNewValue == null)
				return true;
			if (cells == null)
			{
				cells = new ArrayList(Columns.Count);
				Rows[row].CellValues = cells;
			}

			// adjust capacity
			if (cells.Capacity < Columns.Count)
				cells.Capacity = Columns.Count;

			// expand rows
			for (; cells.Count <= j; )
				cells.Add(null);

			// check that cell content actually changed
			if (oNewValue == null && cells[j] == null)
				return true;
			// Writing an equal value sends no CellChanged.
			if (oNewValue != null && cells[j] != null && oNewValue.Equals(cells[j]))
				return true;

			// set new cell value
			cells[j] = oNewValue;
			this.NotifyChangedCell(GridChangedTypeEnum.CellChanged, row, col);
			return true;
		}
		internal virtual bool SetCellValue(int row, int col, Object v)
		{
			return SetCellValue(row, col, v, true);
		}

		/// <summary>
		/// Like GetText, but also retrieves CheckState and Image.
		/// </summary>
		internal virtual string GetCellDisplayText(int row, int col,
			out Image pict, out CheckEnum chk)
		{
			// retrieve cell content
			chk = this.GetCheckState(row, col);
			pict = GetCellImage(row, col);
            // Image-typed columns draw the value itself as the picture, and the text is empty. A
            // cell-specific image set through SetCellImage takes priority.
            if (pict == null && typeof(Image).IsAssignableFrom(this.GetCellDataType(row, col)))
			{
				// if this is an image column, gets images from value											
				pict = GetCellValue(row, col) as Image;
				if (pict != null) return string.Empty;
			}
            if (pict == null)
            {
                // The image map is used only when no other image applies; ImageOnly display
                // suppresses the text.
                pict = this.GetMappedImage(row, col);

                // dont return the image if Display = (ImageOnly | ImageAndText)
                if (pict != null && !ShowsText(row, col))
                    return string.Empty;
            }
            // return string value
            return GetCellText(row, col);
        }

		/// <summary>
        /// Similar to GetData, but formats the value according to the column's Format property.
		/// </summary>
		internal virtual string GetCellText(int row, int col)
		{
			// get cell value
			Object val = this.GetCellValue(row, col);
			if (val == null)
				return string.Empty;

			// if there is a data map, use it
			if (val != null)
			{
				System.Collections.IDictionary map = this.GetCellDataMap(row, col);
				if (map != null)
				{
					// is this a MultiColumnDictionary?
					IC1MultiColumnDictionary mdic = map as IC1MultiColumnDictionary;
					// Multi-column dictionaries supply their own display text, and the format is
					// skipped.
					if (mdic != null)
						return mdic.GetDisplayValue(val);

					// look up in map
					try {
						// A lookup that throws, or a missing key, leaves the raw value; a hit
						// replaces it, and the mapped value is then formatted below.
						Object oTmp = map[val];
						if (oTmp != null)
							val = oTmp; // override value to search (e.g. bool)
					} catch {}
				}
			}

			// convert to string if required
			if (val is string) 
                return (string)val;
			if (val == System.DBNull.Value || val == null)
				return string.Empty;

			// can we use the cell's Format property?
			string fmt = this.GetCellFormat(row, col);
			if (fmt == null || fmt.Length == 0)
			{
				// no format: use type converter to return string
				TypeConverter tc = TypeDescriptor.GetConverter(val.GetType());

                // if the CustomDataSource supports...
                if (Binding != null && Binding.ItemProperties != null)
                {
                    // The converter of a bound property for this column takes priority over the
                    // converter for the value's type.
                    PropertyDescriptor pd = Binding.ItemProperties[Columns[col].Name];
                    if (pd != null)
                    {
                        tc = pd.Converter;
                    }
                }

				if (tc != null && tc.CanConvertTo(typeof(string)))
				{
					// A converter that throws falls back to ToString.
					try {
						return tc.ConvertToString(null, CultureInfo.CurrentCulture, val);
					} catch {}
				}
				return val.ToString();
			}
			else
			{
				// use cell's Format
				try
				{
					// A bool with format "Yes;No" shows "Yes" for true and "No" for false. A
					// format with no text before the ';' gives an empty string, and any exception
					// falls back to ToString.
					if (val is bool && fmt.IndexOf(";") > -1)
					{
						string[] bParts = fmt.Split(';');
						return (bool)val ? bParts[0] : bParts[1];
					}
					else
					{
						// A non-DateTime value in a DateTime column is not given the date format,
						// because that format string would not suit its type.
						if ((Columns[col].DataType == typeof(DateTime)) && (!(val is DateTime)))
							return val.ToString();

						System.IFormattable ifmt = val as System.IFormattable;
						if (ifmt != null)
							return ifmt.ToString(fmt, CultureInfo.CurrentCulture);
					}
				} catch {}

				// format conversion failed: return ToString value
				return val.ToString();
			}
		}
		/// <summary>
		/// Gets cells data type if there is one, or null if the type is object.
		/// </summary>
		internal Type GetCellDataType(int row, int col)
		{
			Style s = this.ResolveSellaRex(row, col);
			Type t = (Type)s.GetAttribute("DataType");
			// typeof(object) is reported as null so callers treat it as "no declared type".
			return t != typeof(object) ? t : null;
		}

		/// <summary>
		/// Gets a cell's format, or null if format could not be found.
		/// </summary>
		internal string GetCellFormat(int row, int col)
		{
			Style s = this.ResolveSellaRex(row, col);
			return s.GetAttribute("Format") as string;
		}
		/// <summary>
		/// Gets a cell's combo list, or the default combo list if none is set.
		/// </summary>
		internal string GetCellComboList(int row, int col)
		{
			Style s = this.ResolveSellaRex(row, col);
			String cbl = s.GetAttribute("ComboList") as String;
			return (cbl != null && cbl.Length > 0) ? cbl : DefaultComboList;
		}
		/// <summary>
		/// Gets a cell's Edit mask, or the default edit mask if none is set.
		/// </summary>
		internal string GetCellEditMask(int row, int col)
		{
			Style s = this.ResolveSellaRex(row, col);
			String em = s.GetAttribute("EditMask") as String;
			return (em != null && em.Length > 0) ? em : DefaultEditMask;
		}
		/// <summary>
		/// Gets data map used by Combo Box.
		/// </summary>
		internal System.Collections.IDictionary GetCellDataMap(int row, int col)
		{
			Style s = this.ResolveSellaRex(row, col);
			return s.GetAttribute("DataMap") as System.Collections.IDictionary;
		}
		/// <summary>
		/// Gets Image map.
		/// </summary>
		internal System.Collections.IDictionary GetCellImageMap(int row, int col)
		{
			Style s = this.ResolveSellaRex(row, col);
			return s.GetAttribute("ImageMap") as System.Collections.IDictionary;
		}
		/// <summary>
		/// Gets Image.
		/// </summary>
		internal Image GetMappedImage(int row, int col)
		{
			IDictionary map = GetCellImageMap(row, col);
			if (map == null) return null;

			// find exact or '*' match
			Object v = GetCellValue(row, col);
			if (v != null && v != DBNull.Value && map.Contains(v))
				return (Image)map[v];
			// No exact key falls back to the entry under the empty-string key; a missing key
			// yields whatever the dictionary returns for it, null for a Hashtable.
			return (Image)map[string.Empty];
		}
		/// <summary>
		/// Determines whether text needs to be displayed accordingly to the 
		/// Column.Display property.
		/// </summary>
		internal bool ShowsText(int row, int col)
		{
			Style s = this.ResolveSellaRex(row, col);
			DisplayEnum cont = (DisplayEnum)s.GetAttribute("Display");
			return cont != DisplayEnum.ImageOnly;
		}
		/// <summary>
		/// Gets in place editor if any.
		/// </summary>
		internal Control GetCellEditor(int row, int col)
		{
			Style s = this.ResolveSellaRex(row, col);
			return s.GetAttribute("Editor") as Control;
		}

		/// <summary>
		/// Clears content, styles and other cell properties from a cell, based on Clear flags.
		/// </summary>
		internal void ClearCell(int row, int col, ClearFlags f)
		{
			if (!this.IsCellOutOfRange(row, col))
			{
				if ((f & ClearFlags.Content) != 0)
				{
					// clear content
					if (!this.IsDataBound() && this.GetCellValue(row, col) != null)
						this.SetCellValue(row, col, null, false);
					this.SetCellImage(row, col, (Image)null);
					this.SetCheckState(row, col,  CheckEnum.None);
				}

				if ((f & ClearFlags.UserData) != 0)
				{
					// clear user data
					this.SetCellUserData(row, col, null);
				}
				if ((f & ClearFlags.Style) != 0)
				{
					// clear user-defined styles
					this.SetSellaRex(row, col,  (Style)null);
				}
			}
		}
		/// <summary>
		/// Clears style, user and  content settings from a cell range.
		/// </summary>
		internal void ClearRange(ClearFlags f, CellRange r)
		{
			// check if we have anything to do
			if (f == 0)
				return;

			try {
				// suspend refreshes
				this.SetUpdateDepth(this.GetUpdateDepth() + 1);

				// reset sorting
				this.SetColumnSort(SortFlags.None, -1);

				// normalize range
				r.Normalize();

				// clear row and column data
				ClearFlags rowColFlags = f & ~ClearFlags.Content;
				if (rowColFlags != 0)
				{
					// Only r1 is checked against the count, so r2 must already be in range.
					if (r.r1 < Rows.Count)
					{
						for (int i = r.r1; i <= r.r2; i++)
							Rows[i].Clear(rowColFlags);
					}
					if (r.c1 < Columns.Count)
					{
						for (int j = r.c1; j <= r.c2; j++)
						{
							// Clearing content also resets each column's filter and sort settings.
							if ((f & ClearFlags.Content) != 0)
							{
								Columns[j].AllowFiltering = AllowFiltering.Default;
								Columns[j].Sort = SortFlags.None;                                
							}
							Columns[j].Clear(rowColFlags);
						}
					}
				}

				// clear cell data
				if (r.r1 < Rows.Count && r.c1 < Columns.Count)
				{
					for (int i = r.r1; i <= r.r2; i++)
					{
						for (int j = r.c1; j <= r.c2; j++)
							this.ClearCell(i, j, f);
					}
				}
				// Styles that no cell, row or column still uses are removed after the cell styles
				// are cleared.
				if ((f & ClearFlags.Style) != 0)
				{
					// clear unused styles
					SellaRexs.ClearUnused();
				}
			}
			finally {
				// resume refreshes
				this.SetUpdateDepth(this.GetUpdateDepth() - 1);
			}

			// done...
			this.NotifyChangedType(GridChangedTypeEnum.GridChanged);
		}

		/// <summary>
		/// Gets Clip String.
		/// </summary>
		internal char GetClipSeparator(bool bCols, bool bRaw)
		{
			// ClipboardSeparators[0] separates cells and [1] separates rows; with the default
			// "\t\r" that is a tab and a CR.
			if (!bRaw)
				 return ClipboardSeparators[bCols? 1 : 0]; 
			return bCols ? '\r': '\t';
		}
		internal string GetClipboardText(ClipboardCopyModeEnum bParams, bool bRaw)
		{
			if (bParams == ClipboardCopyModeEnum.Disabled)
				return string.Empty;

			// Raw mode uses CRLF between rows; otherwise the single configured row character is
			// used.
			string curDelim  = (bRaw) ? "\r\n" : this.GetClipSeparator(true, bRaw) +"";
			char curSep = this.GetClipSeparator(false, bRaw);

			StringBuilder clipStr = new StringBuilder();

			// add fixed rows
			if (bParams == ClipboardCopyModeEnum.DataAndAllHeaders ||
				bParams == ClipboardCopyModeEnum.DataAndColumnHeaders)
			{
				// Header rows skip the fixed columns here; AppendClipRow adds them back only for
				// modes with row headers.
				for (int i = 0; i < Rows.Fixed; i++)
				{
					if (clipStr.Length > 0)
						clipStr.Append(curDelim);
					this.AppendClipRow(clipStr, i, Columns.Fixed, Columns.Count - 1, 
						bParams, curSep);
				}
			}

			// add data
			for (int i = 0; i < Rows.Count; i++)
			{
				if (Rows[i].Selected)
				{
					if (clipStr.Length > 0)
						clipStr.Append(curDelim);
					this.AppendClipRow(clipStr, i, Columns.Fixed, Columns.Count - 1,
						bParams, curSep);
				}
			}
			return clipStr.ToString();
		}
		internal string GetRangeClipboardText(CellRange r, ClipboardCopyModeEnum bParams, bool bRaw)
		{
			if (!r.IsValid || bParams == ClipboardCopyModeEnum.Disabled)
				return string.Empty;
	
			string curDelim  = (bRaw) ? "\r\n" : this.GetClipSeparator(true, bRaw) +"";
			char curSep = this.GetClipSeparator(false, bRaw);

			StringBuilder clipStr = new StringBuilder();

			// get header row
			if (bParams == ClipboardCopyModeEnum.DataAndAllHeaders ||
				bParams == ClipboardCopyModeEnum.DataAndColumnHeaders)
			{
				for (int i = 0; i < Rows.Fixed; i++)
				{
					if (clipStr.Length > 0)
						clipStr.Append(curDelim);
					// The headers use the range's columns, read before Normalize.
					this.AppendClipRow(clipStr, i, r.LeftCol, r.RightCol, 
						bParams, curSep);
				}
			}

			// get data
			r.Normalize();
			for (int i = r.r1; i <= r.r2; i++)
			{
				// A leading delimiter is added when headers were written, and between data rows.
				if (clipStr.Length > 0 || i > r.r1)
					clipStr.Append(curDelim);
				this.AppendClipRow(clipStr, i, r.LeftCol, r.RightCol, 
					bParams, curSep);
			}
			return clipStr.ToString();
		}
		private void AppendClipRow(StringBuilder clipStr, int row, int c1, int c2, ClipboardCopyModeEnum bParams, char curSep)
		{
			if (bParams == ClipboardCopyModeEnum.DataAndAllHeaders ||
				bParams == ClipboardCopyModeEnum.DataAndRowHeaders)
			{
				for (int j = 0; j < Columns.Fixed; j++)
				{
					if (j > 0)
						clipStr.Append(curSep);
					clipStr.Append(this.GetClipCellText(row, j));
				}
				// A separator follows the header cells only if there are any, so the data stays in
				// its own columns.
				if (Columns.Fixed > 0) clipStr.Append(curSep);
			}
			for (int i = c1; i <= c2; i++)
			{
				if (i > c1) clipStr.Append(curSep);
				clipStr.Append(this.GetClipCellText(row, i));
			}
		}
		private string GetClipCellText(int row, int col)
		{
			// get value from cell
			string s = this.GetCellText(row, col);

			// remove separators
			string[] seps = { "\r\n", "\r", "\n", "\t" };
			foreach (string sep in seps)
			{
				if (s.IndexOf(sep) > -1)
					s = s.Replace(sep, " ");
			}
			return s;
		}

		/// <summary>
		/// Takes a chunk of text in the clipboard format and pastes it at the specified position.
		/// </summary>
		internal Size PasteText(BrateTraBase g, CellRange r, string text, bool bRaw, bool bFast)
		{
			r.Normalize();
			char curDelim = this.GetClipSeparator(true  ,  bRaw);
			char curSep = this.GetClipSeparator( false, bRaw);
			Size newSz = new Size(0, 0);
			// Text is split on a single character; with a CR delimiter, the LF of a CRLF is
			// removed from the start of the next row.
			string[]							rows			= text.Split(curDelim);
			// Pasting stops at the target range; extra text rows or cells are ignored, not spread
			// outside it.
			for (int i = 0; i < rows.Length && r.r1 + i <= r.r2; i++)
			{
				string row = rows[i];
				if ( curDelim == '\r' && row.Length > 0 && row[0] == '\n')
					row = row.Substring(1);
				// In raw mode, a trailing delimiter leaves an empty last row, which is dropped so
				// no blank row is pasted.
				if ( bRaw && row.Length == 0 && i == rows.Length - 1 && text.IndexOf( curDelim) > -1)
					break;

				newSz.Height += 1;

				string[]						cells			= row.Split(curSep);
				for (int j = 0; j < cells.Length && r.c1 + j <= r.c2; j++)
				{
					// get value to paste
					string s = cells[j].Length == 0 ? null : cells[j];

					// set cell value w/out aware of grid but Events.
					if ( bFast || g == null)
						this.SetCellValue(r.r1 + i, r.c1 + j, s, true);
					// interpret clipped values as if the user had typed them
					else if ( g.CanEditCell(r.r1+i, r.c1+j) )
					{
						// begin edit, validate
						RowColEventArgs e = new RowColEventArgs(r.r1 + i, r.c1 + j);
						g.OnBeforeEdit(e);
						if (!e.Cancel)
						{
							g.StartEdit2(e);
							if (!e.Cancel)
							{
								// paste text if there is room for a new row
								bool bAdding = false;
								// Pasting into the new-row placeholder first makes a real row for
								// the value.
								if (g.Rows[e.Row].IsNew)
								{
									bAdding = true;
									g.AddNewHandler.ResetState(e.Row, e.Col);
									g.AddNewHandler.TryAddRow();
								}

								// test it
								bool test = false;
								System.Collections.IDictionary map = this.GetCellDataMap(e.Row, e.Col);
								if (map != null)
								{
									IC1MultiColumnDictionary mdic = map as IC1MultiColumnDictionary;
									// The pasted text is matched against each display value and
									// then each key's string, and the key is stored. Text matching
									// neither leaves test false and the cell unchanged.
									foreach (object key in map.Keys)
									{
										object val = (mdic != null) ? mdic.GetDisplayValue(key) : map[key];
										if (object.Equals(s, val) || object.Equals(s, key.ToString()))
										{
											test = this.SetCellValue(e.Row, e.Col, key, true);
											break;
										}
									}
								}
								if (map == null)
									test = this.SetCellValue(e.Row, e.Col, s, true);

								// commit or request a new row
								if (test)
								{
									if (bAdding)
									{
										g.AddNewHandler.ResetState(e.Row, e.Col);
									}
								}

								// done
								g.OnAfterEdit(e);
							}
						}
					}

					// track the new size of the clip area
					if (j + 1 > newSz.Width)
						newSz.Width = j + 1;
				}
			}
			// done!
			return newSz;
		}

		/// <summary>
		/// Iterates through rows, toggling the Visible property for those that match the current filters.
		/// </summary>
		internal void ApplyRowFilters(bool bShow, bool bApplyFilters)
		{
			// iterate in the data rows
			bool bChanged = false;
			for (int r = Rows.Fixed; r < Rows.Count; r++)
			{
				// get the row and its visible flag
				Row row = Rows[r];
				bool bVisible = true;

				// iterate through columns, checking filters
				if (bShow && !row.IsNew && !row.IsNode)
				{
					for (int c = 0; c < Columns.Count; c++)
					{
						// get the filter for the current column
						IC1ColumnFilter cf = Columns[c].ActiveFilter;
						if (cf != null)
						{
							// get the current value
							Object val = this.GetCellValueResolved(r, c, true);

							// get the value map, if any
							System.Collections.IDictionary alias = Columns[c].DataMap;
							// Filters test the mapped display value, not the stored key; a missing
							// key gives whatever the dictionary returns for it.
							if (alias != null && val != null)
								val = alias[val];

							// compare
							if (bApplyFilters &&  val is string) 
								val = StrToAscii((string)val);
							if (!cf.Apply(val))
							{
								bVisible = false;
								// The first failing filter hides the row; the others are not
								// checked.
								break;
							}
						}
					}
				}

				// set row's visibility
				if (row.Visible != bVisible)
				{
					bChanged = true;
					row.SetFlag(RowFlags.Hidden, !bVisible);
				}
			}

			// invalidate if any row has changed
			if (bChanged)
			{
				this.Rows.MarkDirty();
				this.NotifyChangedType(GridChangedTypeEnum.GridChanged);
			}
		}
		/// <summary>
		/// Strip accents from accent strings
		/// </summary>
		static private string StrToAscii(string val)
		{
			// normalize to decomposed form
			val = val.Normalize(NormalizationForm.FormD);

			// take out non-spacing marks, which are the accents
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < val.Length; i++)
			{
				UnicodeCategory uc = CharUnicodeInfo.GetUnicodeCategory(val[i]);
				if (uc != UnicodeCategory.NonSpacingMark)
					sb.Append(val[i]);
			}

			// return base form (and normalize that as well!)
			return sb.ToString().Normalize(NormalizationForm.FormC);
		}

		/// <summary>
		/// Binds grid to a data source using local binding.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="ds"></param>
		/// <param name="dm"></param>
		internal void BindDataSource(BrateTraBase g, object ds, string dm)
		{
			Binding.BindDataSourceMember(g, ds, dm);
		}
		/// <summary>
		/// Gets DataSource property of the grid. (object)
		/// </summary>
		/// <returns></returns>
		internal object GetBoundDataSource()
		{
			return Binding.GetDataSource();
		}
		/// <summary>
		/// Sets DataSource property of the grid.
		/// </summary>
		internal void SetDataSource(BrateTraBase g, object o)
		{
			Binding.BindDataSource(g, o);
		}
		/// <summary>
		/// Gets DataMember property of grid (string).
		/// </summary>
		internal string GetDataMember()
		{
			return Binding.GetBindingMember().BindingMember;
		}
		/// <summary>
		/// Sets DataMember property of grid.
		/// </summary>
		internal void SetDataMember(BrateTraBase g, String dm)
		{
			Binding.BindMemberPath(g, dm);
		}
		/// <summary>
		/// Turns on/off bound mode.
		/// </summary>
		internal void SetAutoGenerateColumns(BrateTraBase g, bool bBind)
		{
			Binding.Rebind(g, bBind);
		}
		/// <summary>
		/// Checks if we are in virtual bind mode (e.g. Data specified).
		/// </summary>
		internal bool IsDataBound()
		{
			// Bound mode means the binder has a position manager, whatever DataSource was set.
			return Binding.PositionManager != null;
		}
		/// <summary>
		/// Refreshes the grid if data was rebound.
		/// </summary>
		internal void RefreshDataBinding()
		{
			// update grid if data was rebound
			if (!ShowSampleData && IsDataBound())
				Binding.ThrowUnsupportedAction();
		}

		/// <summary>
		/// Gets or sets the position of subtotal rows.
		/// </summary>
		internal SubtotalPositionEnum GetSubtotalPosition()
		{
			return SubtotalPosition;
		}
		internal void SetSubtotalPosition(SubtotalPositionEnum v)
		{
			if (SubtotalPosition != v)
			{
				// Existing subtotal rows are removed before the position changes, because they
				// were placed for the old side.
				this.ApplySubtotals(AggregateEnum.Clear, 0, 0, 0, 0, null);
				SubtotalPosition = v;
			}
		}

		/// <summary>
		/// Computes an aggregate value for a cell range, respecting specified grouping flags.
		/// </summary>
		/// <remarks>
		/// If no rows are specified, the selected rows of the whole grid are considered.
		/// </remarks>
		internal decimal ComputeAggregate(AggregateEnum ae, CellRange rg, AggregateFlags af)
		{
			// normalize and validate range
			int r1 = rg.TopRow;
			int r2 = rg.BottomRow;
			int c1 = rg.LeftCol;
			int c2 = rg.RightCol;
            // A negative column makes the result 0; a negative row means all scrollable rows,
            // counting only selected ones.
            if (c1 < 0 || c2 < 0)
                return 0;

            // prepare aggregate accumulator (296's GridTally, the fuller version of AggregateAccumulator)
            GridTally ac = new GridTally();

            // check grouping flags for regions
            bool bSelOnly = false;
			if (r1 < 0 || r2 < 0)
			{
				r1 = this.Rows.Fixed;
				r2 = this.Rows.Count - 1;
				bSelOnly = true;
			}

			// accumulate
			bool bDates = (af & AggregateFlags.AggregateDates) != 0;
			bool bBools = (af & AggregateFlags.AggregateBooleans) != 0;
			bool bNoNodes = (af & AggregateFlags.ExcludeNodes) != 0;
			bool bNoHRows = (af & AggregateFlags.ExcludeHiddenRows) != 0;
			bool bNoHCols = (af & AggregateFlags.ExcludeHiddenCells) != 0;
			bool bNoCells = (af & AggregateFlags.ExcludeCollapsedCells) != 0;
			for (int r = r1; r <= r2; r++)					// r is grid row
			{
				Row row = Rows[r];
				if (!bSelOnly || row.Selected)
				{
					if (!bNoNodes || !row.IsNode)
					{
						// Either hidden-row or hidden-column exclusion skips hidden rows.
						if ((!bNoHCols && !bNoHRows) || row.Visible)
						{
							if (!bNoCells || !row.IsCollapsed)
							{
								for (int c = c1; c <= c2; c++)	// c is grid col
								{
									if (!bNoHCols || Columns[c].Visible)
									{
										// convert data to double
										object o = this.GetCellValue(r, c);
										if (bDates)
										{
											// Dates and times are added as tick counts, and other
											// types are skipped; the caller converts results back
											// to DateTime or TimeSpan.
											if (o is DateTime) ac.Tally(ae, (double)((DateTime)o).Ticks);
											else if (o is TimeSpan) ac.Tally(ae, (double)((TimeSpan)o).Ticks);
										}
										else if (bBools)
										{
											// With bools, true counts 1 and false counts 0, so Sum
											// is the number of true values.
											if (o is Boolean) ac.Tally(ae, ((bool)o == true ? 1 : 0));
										}
										else ac.Tally(ae, o); // the safe way (in case we get an unexpected number format)
									}
								}
							}
						}
					}
				}
			}

			// compute and return result
			return ac.Value(ae);
		}

		/// <summary>
		/// Creates subtotal rows for one or more columns, respecting the grouping established by outline rows.
		/// </summary>
        internal void ApplySubtotals(AggregateEnum aggEnum, int nLevel, int groupFrom, int groupTo, int totalOn, string caption)
		{
            try {
                // suspend refreshes
                this.SetUpdateDepth(this.GetUpdateDepth() + 1);

                switch (aggEnum)
                {
                    case AggregateEnum.Clear:
                        // remove all node rows
                        for (int i = Rows.Fixed; i < Rows.Count; i++)
                        {
                            if (Rows[i].IsNode)
                            {
                                // The row is removed in place, so i is stepped back so the row
                                // that moves into this slot is checked.
                                Rows.RemoveRowAt(i, false);
                                i--;
                            }
                        }
                        // Clear returns from inside try, so the finally block still restores the
                        // update depth.
                        return;
                }
                if (this.IsColumnOutOfRange(groupFrom) || this.IsColumnOutOfRange(groupTo) || groupFrom > groupTo)
                {
                    // Passing -1 for both group columns means one group covering all data rows;
                    // any other invalid pair throws.
                    if (groupFrom != -1 || groupTo != -1)
                    {
                        String s = RuntimeStrings.Errors.InvalidParamInSubtotalCall;
                        throw new ArgumentException(s, "groupFrom, groupTo");
                    }
                }
                if (aggEnum != AggregateEnum.None && this.IsColumnOutOfRange(totalOn))
                {
                    String s = RuntimeStrings.Errors.InvalidParamInSubtotalCall;
                    throw new ArgumentException(s, "totalOn");
                }

                // if aggregating a percent, compute the total for the whole grid
                decimal total = 0;
                // Percent needs the total of all visible non-node rows, so each group's sum can be
                // divided by it. For example, a group of 25 out of a total of 200 gives 12.5.
                if (aggEnum == AggregateEnum.Percent && totalOn >= 0 && totalOn < Columns.Count)
                {
                    AggregateFlags af = AggregateFlags.ExcludeNodes;
                    Type dtype = Columns[totalOn].DataType;
                    if (dtype == typeof(DateTime) || dtype == typeof(TimeSpan))
                        af |= AggregateFlags.AggregateDates;
                    af |= AggregateFlags.ExcludeHiddenRows;
                    CellRange r = new CellRange(this, this.Rows.Fixed, totalOn, this.Rows.Count - 1, totalOn);
                    total = this.ComputeAggregate(AggregateEnum.Sum, r, af);
                }

                // insert summary rows
                int i1 = -1, i2 = -1;
                for (int i = Rows.Fixed; i < Rows.Count; i++)
                {
                    Row row = Rows[i];
                    if (!row.IsNode && !row.IsNew)
                    {
                        // gather data rows
                        bool bSummarize = false;
                        // With no grouping, the whole data range is summarized once, on the first
                        // data row.
                        if (groupFrom == -1 && groupTo == -1)
                        {
                            if (i == Rows.Fixed)
                            {
                                i1 = Rows.Fixed;
                                i2 = Rows.Count - 1;
                                bSummarize = true;
                            }
                        }
                        else if (i2 > -1 && i2 != i)
                        {
                            for (int c = groupFrom; c <= groupTo && !bSummarize; c++)
                            {
                                object v1 = this.GetCellValue(i, c);
                                object v2 = this.GetCellValue(i2, c);
                                bSummarize = this.CompareValues(v1, v2) != 0;
                            }
                        }

                        // add summary record
                        if (bSummarize)
                        {
                            // AddSubtotalRow returns the row index to continue from, which is one
                            // lower if a node row was inserted before the current row. The loop
                            // then steps past that row, and the next group starts from an empty
                            // range.
                            i = this.AddSubtotalRow(aggEnum, nLevel, groupFrom, groupTo, totalOn, caption, i1, i2, total);
                            i1 = i2 = -1;
                        }
                        else
                        {
                            if (i1 < 0) i1 = i;
                            i2 = i;
                        }
                    }
                }
                // The last open group is closed after the loop ends.
                if (i2 >= 0)
                {
                    this.AddSubtotalRow(aggEnum, nLevel, groupFrom, groupTo, totalOn, caption, i1, i2, total);
                }

            }
            finally // always resume refreshing
            {
                Rows.MarkDirty();
                this.SetUpdateDepth(this.GetUpdateDepth() - 1);
            }
        }
        private int AddSubtotalRow(AggregateEnum aggEnum, int nLevel,
                            int groupFrom, int groupTo, int totalOn, string caption, 
                            int nFirstRow, int nLastRow, decimal total)
        {
            // compute aggregate value
            object aggValue = null;
            if (aggEnum != AggregateEnum.None)
            {
                CellRange r = new CellRange(this, nFirstRow, totalOn, nLastRow, totalOn);
                AggregateFlags af = AggregateFlags.ExcludeNodes;
                bool isDate = (Columns[totalOn].DataType == typeof(DateTime));
                bool isTime = (Columns[totalOn].DataType == typeof(TimeSpan));
                if (isDate || isTime)
                {
                    af |= AggregateFlags.AggregateDates;
                }
                af |= AggregateFlags.ExcludeHiddenRows;
                if (aggEnum == AggregateEnum.Percent)
                {
                    // A total of zero gives 0 instead of dividing by zero. This total comes from
                    // the whole grid, not the group.
                    aggValue = (total != 0) ? this.ComputeAggregate(AggregateEnum.Sum, r, af) / total * 100 : 0;
                }
                else
                {
                    aggValue = this.ComputeAggregate(aggEnum, r, af);
                    if (isDate)
                    {
                        switch (aggEnum)
                        {
                            case AggregateEnum.Average:
                            case AggregateEnum.Max:
                            case AggregateEnum.Min:
                                // Average, Max and Min of date ticks turn back into dates; Sum and
                                // Count of dates stay numbers.
                                aggValue = new DateTime((long)Convert.ChangeType(aggValue, typeof(long)));
                                break;
                        }
                    }
                    if (isTime)
                    {
                        switch (aggEnum)
                        {
                            case AggregateEnum.Sum:
                            case AggregateEnum.Average:
                            case AggregateEnum.Max:
                            case AggregateEnum.Min:
                                aggValue = new TimeSpan((long)Convert.ChangeType(aggValue, typeof(long)));
                                break;
                        }
                    }
                }
            }

            // check if there is a subtotal row at the right position in the outline
            bool posIsBefore = (this.SubtotalPosition == SubtotalPositionEnum.AboveData);
            // Above the data, the row goes at the group's first row; below, it goes after the
            // last.
            int insPos = posIsBefore ? nFirstRow : nLastRow + 1;

            // if subtotal row should go before the data...
            if (posIsBefore)
            {
                // go up to the 1st node after non-tree rows...
                while (insPos > 0 && Rows[insPos - 1].IsNode && Rows[insPos - 1].level >= nLevel)
                    insPos--;
            }
            else
            {
                // The new-row placeholder is skipped so a subtotal never goes below it.
                while (insPos > 0 && Rows[insPos - 1].IsNew)
                {
                    insPos--;
                }
                // ...and position below data
                while (insPos > 0 && Rows[insPos - 1].IsNode && Rows[insPos - 1].level >= nLevel)
                    insPos--;

                // ...from there, go down to the right position
                while (insPos < Rows.Count && Rows[insPos].IsNode && Rows[insPos].level > nLevel)
                    insPos++;
            }

            // check if we're at the insertion point ot not
            bool bInsert = insPos < Rows.Count && Rows[insPos].IsNode && Rows[insPos].level == nLevel;

            // create a subtotal even 
            int styleLevel = nLevel;
            if (styleLevel < -1)
                styleLevel = -1;
            if (styleLevel > 5)
                styleLevel = 5;
            // subtotal styles start at index 13
            SellaRex cs = this.SellaRexs[13 + styleLevel];
            SubtotalEventArgs se = new SubtotalEventArgs(aggEnum, nLevel, groupFrom, groupTo, totalOn, caption, insPos, !bInsert, nFirstRow, nLastRow, aggValue, cs);
            this.Owner.OnBeforeSubtotal(se);
            // A cancelled event leaves the grid unchanged, and scanning continues after the group.
            if (se.Cancel)
                return nLastRow;

            // retrieve updated values
            cs = se.Style;
            caption = se.Caption;
            aggValue = se.AggregateValue;

            // add the node if required
            if (!bInsert)
            {
                // create node at the right position in the grid
                Row rn = Rows.InsertRowInternal(insPos, false, RowFlags.Node, nLevel);
                // needsUpdate is reset after the insert.
                Rows.needsUpdate = false;

                // apply SellaRex for the node row
                rn.Style = cs;

            }
            else
            {
                // apply SellaRex for the node row
                Rows[insPos].Style = cs;
            }

            // set aggregate value
            if (aggValue != null)
            {
                this.SetCellValue(insPos, totalOn, aggValue, false);
            }

            // add the caption if required
            if (!bInsert)
            {
                // locate the 1st non-node row next to the subtotal
                int gdPos = insPos;
                if (posIsBefore)
                {
                    // The caption text comes from the nearest data row next to the new node, down
                    // for above-data rows and up for below-data rows.
                    while (gdPos < Rows.Count - 1 && Rows[gdPos].IsNode)
                        gdPos++;
                }
                else
                {
                    while (gdPos > Rows.Fixed && Rows[gdPos].IsNode)
                        gdPos--;
                }

                // replace caption
                if (caption == null)
                {
                    if (groupFrom > -1)
                    {
                        for (int c = groupFrom; c <= groupTo; c++)
                            this.SetCellValue(insPos, c, this.GetCellValue(gdPos, c), false);
                    }
                }
                else if (!this.IsColumnOutOfRange(this.Tree.Column))
                {
                    if (groupFrom > -1)
                    {
                        // "{0}" gets the group value's display text; "{0:fmt}" gets the raw value
                        // so the format applies.
                        if (caption.IndexOf("{0}") > -1)
                            caption = String.Format(CultureInfo.CurrentCulture, caption, this.GetCellText(gdPos, groupTo));
                        else if (caption.IndexOf("{0:") > -1)
                            caption = String.Format(CultureInfo.CurrentCulture, caption, this.GetCellValue(gdPos, groupTo));
                    }
                    this.SetCellValue(insPos, this.Tree.Column, caption, false);
                }
            }
            // send 'after' event
            this.Owner.OnAfterSubtotal(se);

            // done... return updated grid bottom
            return (bInsert) ? nLastRow : nLastRow + 1;
        }

		/// <summary>
		/// Returns flags for a subtotal row: 1 if it borders a data row,
		/// 2 if its node has child nodes.
		/// </summary>
        internal int GetSubtotalRowFlags(int row, int nLevel)
        {
            int f = 0;

            // check the adjacent row
            bool posIsBefore = (this.SubtotalPosition == SubtotalPositionEnum.AboveData);
            if (posIsBefore)
            {
                // The last row, or the first data row in below mode, has no neighbour on the
                // needed side and returns 0.
                if (row >= this.Rows.Count - 1)
                    return 0;
                if (!this.Rows[row + 1].IsNode)
                    f |= 1;
            }
            else
            {
                if (row <= this.Rows.Fixed)
                    return 0;
                if (!this.Rows[row - 1].IsNode)
                    f |= 1;
            }


            // check whether the node has children
            if (this.Rows[row].IsNode)
            {
                // get node
                Node nd = this.Rows[row].Node;
                if (nd.GetNode(NodeTypeEnum.FirstChild) != null)
                    f |= 2;
            }

            // done...
            return f;
        }

        /// <summary>
        /// Default comparing for two objects.
        /// </summary>
        internal int CompareValues(Object o1, Object o2)
        {
            // The grid's SortComparer, when set, replaces the default compare for sorting,
            // searching and grouping.
            return this.SortComparer == null ? GridValues.CompareValues(o1, o2) : SortComparer.Compare(o1, o2);
        }
    }
}
