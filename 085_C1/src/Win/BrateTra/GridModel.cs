using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Text;
using System.Globalization;
using System.Reflection;
using System.IO;
using C1.Win.BrateTra.Util;          // for Types
using C1.Win.BrateTra.Util.Styles;   // for Styles
using C1.Util.Localization;           // for localized strings

namespace C1.Win.BrateTra
{
	// controls the host: rows, columns, styles, and selection
	/// <exclude/>
	/// <summary>
	/// Internal usage only.
	/// </summary>
	internal class GridModel 
	{
		static internal Style			_glyphStyle;
		static internal bool			_jpCulture = false;

		internal static StyleContext    _staticStyles;
		internal RowCollection          _rows;
		internal ColumnCollection       _cols;
		internal SellaRexCollection    _styles;
		internal bool                   _redraw;
		internal string                 _clipSeparators;
		internal Size                   _defCellSize;
		internal string                 _comboList;
		internal string                 _editMask;
		internal GridSelHandler         _selHandler;
		internal GridTree				_tree;
		internal SubtotalPositionEnum	_subtotPos;
		internal IComparer				_customComparer;
		internal Image					_buttonImage;
		internal GridDataSource			_dataSource;
		internal Column					_mouseSortCol;
		internal bool					_designerActive;
		internal bool					_showHiddenColumns;
		internal GridAddNewHandler		_addNewHandler;
		internal GridGlyphs				_glyphs;
		internal BrateTraBase			_creatorView;

		// <summary>Occurs when the grid content changes</summary>
		internal event GridChangedEventHandler GridChanged;

		static GridModel()
		{
			_staticStyles = new StyleContext();
			Style buttonStyle = _staticStyles.AddStyle("Button");
			buttonStyle.SetAttribute("AlignHorz", AlignHorzEnum.Center);
			buttonStyle.SetAttribute("AlignVert", AlignVertEnum.Center);
			buttonStyle.SetAttribute("Wrap",	  false);
			buttonStyle.SetAttribute("Trimming",  StringTrimming.None);
			buttonStyle.SetAttribute("AlignImage",AlignImageEnum.CenterCenter);
			buttonStyle.SetAttribute("Opaque",	  false);
			_glyphStyle = buttonStyle;

			_jpCulture = false;
		}

		internal GridModel(BrateTraBase view, int rows, int cols, int fixedRows, int fixedCols)
		{
			InitGrid();
			_creatorView = view;
			_cols = new ColumnCollection(this, cols, fixedCols, _defCellSize.Width);
			_rows = new RowCollection(this, rows, fixedRows, _defCellSize.Height);
			NotifyViews(GridChangedTypeEnum.LayoutChanged);
		}

		virtual protected void InitGrid()
		{
			_redraw = true;
			_clipSeparators = "\t\r";
			_defCellSize = new Size(75, 18);
			_subtotPos = SubtotalPositionEnum.AboveData;
			_glyphs = new GridGlyphs(this);
			_dataSource = new GridDataSource();
			_selHandler = new GridSelHandler(this);
			_tree = new GridTree(this);
			_styles = new SellaRexCollection(this);
			_addNewHandler = new GridAddNewHandler(this);
		}

		#region utilities
		static internal Stream GetResourceStream(string name)
		{
			Assembly a = Assembly.GetExecutingAssembly();
			foreach (string s in a.GetManifestResourceNames())
				if (s.EndsWith(name))
					return a.GetManifestResourceStream(s);
			return null;
		}

		internal bool IsBadRow(int row)
		{
			return row < 0 || row >= _rows.Count;
		}
		internal bool IsBadCol(int col)
		{
			return col < 0 || col >= _cols.Count;
		}
		internal bool IsBadRowCol(int row, int col)
		{
			return IsBadRow(row) || IsBadCol(col);
		}

		internal bool ShowHiddenColumns
		{
			get { return _showHiddenColumns; }
			set {
				if (ShowHiddenColumns != value)
				{
					_showHiddenColumns = value;
					_cols.SetDirty();
					NotifyViews(GridChangedTypeEnum.GridChanged);
				}
			}
		}

		virtual internal Rectangle GetCellRect(int row, int col)
		{
			return new Rectangle(_cols[col].Left, _rows[row].Top, 
				_cols[col].WidthDisplay, _rows[row].HeightDisplay);
		}
		#endregion // utilities

		#region cell/row/col/etc notifications

		internal void OnStyleChanged(object sender, StyleEventArgs e)
		{
			NotifyViews(GridChangedTypeEnum.StyleChanged);
		}

		virtual internal void NotifyViews(GridChangedTypeEnum action,
			int r1, int c1, int r2, int c2)
		{
			bool validate = false;
			switch (action)
			{
				case GridChangedTypeEnum.RowMoved:
				case GridChangedTypeEnum.RowAdded:
				case GridChangedTypeEnum.RowRemoved:
				case GridChangedTypeEnum.ColMoved:
				case GridChangedTypeEnum.ColAdded:
				case GridChangedTypeEnum.ColRemoved:
					validate = true;
					break;

				case GridChangedTypeEnum.LayoutChanged:
					// grid has changed - selection is being validated
					if (r1 < 0 || c1 < 0)
					{
						// avoid scroll to the very first cell
						if (_selHandler._range.r1 >= 0)
							_selHandler._range = new CellRange(this, -2, -2);
					}
					validate = true;
					break;

				case GridChangedTypeEnum.RowSelected:
					break;
			}

			// selection will be validated before raising the
			// notification event
			if (validate) 
				_selHandler.Validate();

			// update data source cursor
			if (action == GridChangedTypeEnum.AfterSelChange && IsDataBound())
				_dataSource.UpdateCursor();

			// notify views
			if (GridChanged != null)
				GridChanged(this, new GridChangedEventArgs(
					action, r1, c1, r2, c2));
		}
		virtual internal void NotifyViews(GridChangedTypeEnum action, CellRange rg)
		{
			NotifyViews(action, rg.r1, rg.c1, rg.r2, rg.c2);
		}
		virtual internal void NotifyViews(GridChangedTypeEnum action, int row, int col)
		{
			NotifyViews(action, row, col, -1, -1);
		}
		virtual internal void NotifyViews(GridChangedTypeEnum action)
		{
			NotifyViews(action, -1, -1, -1, -1);
		}

		/// <summary>
		/// Used to suppress repaint while preserving existing data.
		/// Setting this property to true will subsequently reload the grid.
		/// </summary>
		internal bool Redraw
		{
			get { return _redraw; }
			set
			{
				if (_redraw == value)
					return;
				_redraw = value;
				if (_redraw)
				{
					_rows.SetDirty();
					NotifyViews(GridChangedTypeEnum.GridChanged);
				}
			}
		}
		#endregion // cell/row/col/etc notifications

		#region sorting and searching
		virtual internal int FindRow(string strFind, int rowStart, int col, 
			bool caseSensitive, bool fullMatch, bool wrap)
		{
			if (strFind == null)
				return rowStart;

			// search start row to end-of-grid
			string s;
			int count = strFind.Length;
			bool ignoreCase = !caseSensitive;
			for (int r = rowStart; r < _rows.Count; r++)
			{
				s = GetDataDisplay(r, col);
				if (s != null && (!fullMatch || s.Length == count) && 
					String.Compare(strFind, 0, s, 0, count, ignoreCase, 
						CultureInfo.CurrentCulture) == 0)
					return r;
			}
			// search start-of-grid to start row
			if (wrap)
			{
				for (int r = _rows.Fixed; r < rowStart; r++)
				{
					s = GetDataDisplay(r, col);
					if (s != null && (!fullMatch || s.Length == count) && 
						String.Compare(strFind, 0, s, 0, count, ignoreCase, 
							CultureInfo.CurrentCulture) == 0)
						return r;
				}
			}
			return -1; // not found
		}

		virtual internal int FindRow(object objFind, int rowStart, int col, bool wrap)
		{
			// search to end of grid
			for (int r = rowStart; r < _rows.Count; r++)
				if (Compare(objFind, GetData(r, col)) == 0)
					return r;
			// wrap to start of grid
			if (wrap)
				for (int r = _rows.Fixed; r < rowStart; r++)
					if (Compare(objFind, GetData(r, col)) == 0)
						return r;
			// not found
			return -1;
		}

		virtual internal void Sort(int index, int count, IComparer compare)
		{
			// When the last row in the span is the AddNew row it is dropped from the sort, so it
			// stays at the bottom; index + count must be at least 1 or the lookup throws.
			Row lastRow = (Row)_rows._list[ index + count - 1 ];
			if (lastRow.IsNew)
				count--;

			// Sorts a clone and swaps it in, so the live row list is never seen half-sorted.
			ArrayList rows = (ArrayList)_rows._list.Clone();
			rows.Sort(index, count, compare);
			_rows._list = rows;

			_rows.SetDirty();
			NotifyViews(GridChangedTypeEnum.RowMoved);
		}
		virtual internal void Sort(SortFlags order, CellRange rg)
		{
			if (IsDataBound())
			{
				_dataSource.Sort(order, rg.c1, rg.c2);
				return;
			}

			// range selected
			CellRange selRange = _selHandler._range;
			bool saveSelection = rg.Equals(_selHandler._range);

			// get valid range
			rg.Normalize();
			if (rg.c1 < 0) rg.c1 = 0;
			// Only c2 > Count is clamped; c2 == Count passes through unchanged.
			if (rg.c2 > _cols.Count) rg.c2 = _cols.Count - 1;
			if(!rg.IsValid)
				return;

			// create sort comparer
			GridRowComparer comp = new GridRowComparer(this, order, rg.c1, rg.c2);

			// exclude AddNew row
			Row lastRow = (Row)_rows._list[ rg.r2 ];
			if (lastRow.IsNew)
				rg.r2 = rg.r2 - 1;
			
			// re-index all rows
			int i;
			// Stamps each row with its current position before sorting; the comparer may use
			// _index as a tiebreak to keep equal rows in order.
			for (i = rg.r1; i <= rg.r2; i++)
				_rows[i]._index = i;
			ArrayList rows = (ArrayList)_rows._list.Clone();

			// sort groups of children, preserving hierarchy
			i = rg.r1;
			// Sorts only runs of consecutive non-node rows, so group rows and their members stay
			// in place. Example: rows D1 D2 N D3 D4 sort as [D1 D2] and [D3 D4] separately.
			for (;;)
			{
				// skip node rows
				for (; i <= rg.r2; i++)
					if (!_rows[i].IsNode)
						break;

				if (i > rg.r2) break;

				int j = i;
				for (; j <= rg.r2 - 1; j++)
					if (_rows[j + 1].IsNode)
						break;

				// A run of one row is already sorted and is skipped.
				if (j > i)
					rows.Sort(i, j - i + 1, comp);

				i = j + 1;
			}

			// notify
			_rows._list = rows;
			// The selection is restored only when the sorted range was the selection itself.
			if (saveSelection)
				_selHandler.SaveRange(selRange);
			_rows.SetDirty();
			NotifyViews(GridChangedTypeEnum.RowMoved);
		}

		// show sorting in col header
		virtual internal void ShowSortAt(SortFlags order, int col)
		{
			// turn off?
			if (order == SortFlags.None && _mouseSortCol == null)
				return;

			// clear previous
			_mouseSortCol = null;

			// Note: user may sort on a column outside bounds
			if (!IsBadCol(col))
			{
				_mouseSortCol = _cols[col];
				if (order != SortFlags.UseColSort)
					_mouseSortCol.Sort = order;
			}

			// update display
			if (_rows.Fixed > 0)
			{
				int r1 = 0, r2 = _rows.Fixed - 1;
				NotifyViews(GridChangedTypeEnum.RepaintRange, r1, -1, r2, -1);
			}
		}
		#endregion // sorting and searching

		#region styles

		internal bool IsCellFixed(int row, int col)
		{
			return _rows.IsFixed(row) || _cols.IsFixed(col);
		}
		internal bool IsCellFrozen(int row, int col)
		{
			return _rows.IsFrozen(row) || _cols.IsFrozen(col);
		}
		internal bool IsCellSelected(int row, int col)
		{
			return _selHandler.IsCellSelected(row, col);
		}
		internal bool IsCellCursor(int row, int col)
		{
			return _selHandler.IsCellCursor(row, col);
		}

		internal Style GetStyle(SellaRexEnum s)
		{
			return _styles[s]._style;
		}

		virtual internal Style GetStyleDisplay(int row, int col)
		{
			Style style = null;
			if (IsCellFixed(row, col))
				style = GetStyle(SellaRexEnum.Fixed);
			else
			{
				// Alternate style falls on even offsets from the first scrollable row. Example:
				// with one fixed row, row 1 gets Alternate and row 2 gets Normal.
				style = ((row - _rows.Fixed) % 2 == 0) ? GetStyle(SellaRexEnum.Alternate) : GetStyle(SellaRexEnum.Normal);
				if (IsCellFrozen(row, col))
					style = GetStyle(SellaRexEnum.Frozen).SetParent(style, false);
			}
		
			return ComposeCustomStyle(style, row, col);
		}

		/// <summary>
		/// Layers styles from weakest to strongest: base, then row, then column, then cell. It
		/// returns the most specific style that exists, whose parent chain reaches the base.
		/// </summary>
		virtual internal Style ComposeCustomStyle(Style sBase, int row, int col)
		{
			Style sc = GetSellaRex(row, col);
			// Header rows use the column's fixed style, and header columns use the row's fixed
			// style.
			Style sCol = (row < _rows.Fixed) ? _cols[col]._styleFixed :_cols[col]._style;
			Style sRow = (col < _cols.Fixed) ? _rows[row]._styleFixed :_rows[row]._style;
			if (sRow != null)
				sBase = sRow.SetParent(sBase, false);
			if (sCol != null)
				sBase = sCol.SetParent(sBase, false);
			if (sc != null)
				sBase = sc.SetParent(sBase, false);
			if (sc == null)
				return (sCol == null) ? ((sRow == null) ? sBase : sRow) : sCol;
			else
				return sc;
		}
		#endregion // styles

		#region cell-specific (sparse ArrayList)
		/// <summary>
		/// Returns a CellInfo object that contains additional
		/// per-cell information.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="col"></param>
		/// <param name="create">
		/// True to create the CellInfo object if it doesn't exist.</param>
		/// <returns></returns>
		virtual internal CellInfo GetCellInfo(int row, int col, bool create)
		{
			// get ArrayList for cells with additional info
			int j = _cols[col]._dataIndex;
			// Per-cell info is stored sparsely per row and indexed by the column's _dataIndex, so
			// moving a column does not move its cell info.
			ArrayList cellInfo = _rows[row]._cellInfo;

			// got it?
			if (cellInfo != null && j < cellInfo.Count && cellInfo[j] != null)
				return (CellInfo)cellInfo[j];
			// Reads never allocate; a missing entry simply means the default.
			if (!create)
				return null;

			// create only once per row
			if (cellInfo == null)
			{
				cellInfo = new ArrayList(_cols.Count);
				_rows[row]._cellInfo = cellInfo;
			}

			// vectors grow by large amounts, speed up resizing
			if (cellInfo.Capacity < _cols.Count)
				cellInfo.Capacity = _cols.Count;

			// make room for info
			while (cellInfo.Count <= j)
				cellInfo.Add(null);

			// and create it
			CellInfo ci = new CellInfo();
			cellInfo[j] = ci;

			// done
			return ci;
		}

		virtual internal Style GetSellaRex(int row, int col)
		{
			CellInfo ci = GetCellInfo(row, col, false);
			return (ci == null) ? null : ci._style;
		}

		virtual internal void SetSellaRex(int row, int col, Style style)
		{
			// Storing null never creates storage; a null style on a cell without info does
			// nothing.
			CellInfo ci = GetCellInfo(row, col, style != null);
			if (ci == null)
				return;

			ci._style = style;
			NotifyViews(GridChangedTypeEnum.StyleApplied, row, col);
		}

		virtual internal CheckEnum GetCellCheck(int row, int col)
		{
			// is cell in a row linked to a boolean field?
			if (ShowValueAsCheck(row, col))
			{
				object b = GetData(row, col);
				// A DBNull value shows as the grayed third state; any value that coerces to a
				// non-false bool shows as checked.
				if (b == System.DBNull.Value)
					return CheckEnum.TSGrayed;
				b = Types.Coerce(b, typeof(bool));
				if (b != null && !b.Equals(false))
					return CheckEnum.Checked;
				return CheckEnum.Unchecked;
			}

			CellInfo ci = GetCellInfo(row, col, false);
			return (ci == null) ? CheckEnum.None : ci._check;
		}

		virtual internal void SetCellCheck(int row, int col, CheckEnum check)
		{
			// is cell in a row linked to a boolean field?
			if (ShowValueAsCheck(row, col))
			{
				// Bound boolean cells keep their state in the data itself; states that map to no
				// value are ignored.
				switch (check)
				{
					case CheckEnum.Checked:
					case CheckEnum.TSChecked:
						SetData(row, col, true);
						return;
					case CheckEnum.Unchecked:
					case CheckEnum.TSUnchecked:
						SetData(row, col, false);
						return;
					case CheckEnum.TSGrayed:
						SetData(row, col, System.DBNull.Value);
						return;
					default:
						return;
				}
			}

			// cell is not linked to a boolean value
			CellInfo ci = GetCellInfo(row, col, check != CheckEnum.None);
			if (ci == null)
				return;

			ci._check = check;
			NotifyViews(GridChangedTypeEnum.RepaintRange, row, col);
		}

		internal bool ShowValueAsCheck(int row, int col)
		{
			// is this a boolean value?
			if (GetCellDataType(row, col) != typeof(bool))
				return false;

			// has the data map been initialized?
			if (GetCellDataMap(row, col) != null)
				return false;

			// no explicit format
			string fmt = GetCellFormat(row, col);
			// A format containing ';' supplies true;false captions, so the value is shown as text
			// and not as a check box.
			if (fmt.Length > 0 && fmt.IndexOf(';') > -1)
				return false;

			// node rows must hold a boolean value
			if (_rows[row].IsNode)
			{
				object o = GetData(row, col);
				if (o == null || o.GetType() != typeof(bool))
					return false;
			}

			// done
			return true;
		}

		virtual internal Image GetCellImage(int row, int col)
		{
			CellInfo ci = GetCellInfo(row, col, false);
			return (ci == null) ? null : ci._image;
		}

		virtual internal void SetCellImage(int row, int col, Image img)
		{
			CellInfo ci = GetCellInfo(row, col, img != null);
			if (ci == null)
				return;

			ci._image = img;
			NotifyViews(GridChangedTypeEnum.RepaintRange, row, col);
		}

		virtual internal object GetCellUserData(int row, int col)
		{
			CellInfo ci = GetCellInfo(row, col, false);
			return (ci == null) ? null : ci._userData;
		}
		virtual internal void SetCellUserData(int row, int col, object o)
		{
			CellInfo ci = GetCellInfo(row, col, o != null);
			if (ci == null)
				return;

			ci._userData = o;
		}

		internal Image ButtonImage
		{
			get { return _buttonImage; }
			set
			{
				// avoid lots of repaints during OnBeforeEdit
				if (Object.Equals(_buttonImage, value))
					return;

				_buttonImage = value;
				if (!_creatorView._inBeforeEdit)
					NotifyViews(GridChangedTypeEnum.RepaintGrid);
			}
		}
		#endregion // cell-specific (sparse ArrayList)

		#region cell data

		virtual internal object GetData(int row, int col)
		{
			// In design mode, data cells show a sample value of the column's type instead of real
			// data.
			if (_designerActive && row >= _rows._fixed && col >= _cols._fixed)
			{
				Type t = _cols[col].DataType;
				if (t == typeof(DateTime))
					return DateTime.Today;
				if (Types.IsNumeric(t))
					return 123d;
				if (t == typeof(string) || t == null)
					return "abc";
				// Other types show their type name without the namespace, taken after the first
				// '.'.
				string s = t.ToString();
				int i = s.IndexOf('.');
				if (i > -1) s = s.Substring(i + 1);
				return s;
			}

			// Only data-source rows, those with DataIndex > -1, read from the source; fixed
			// columns and rows added locally use local storage.
			if (IsDataBound() && col >= _cols.Fixed && _rows[row].DataIndex > -1)
				return _dataSource.GetData(row, col);

			// unbound
			int j = _cols[col]._dataIndex;
			ArrayList d = _rows[row]._cellData;
			if (d != null && j < d.Count)
				return d[j];
			return null;
		}

		virtual internal bool SetData(int row, int col, object data, bool coerce)
		{
			bool isFixed = IsCellFixed(row, col);

			// working on a data source
			if (IsDataBound() && !isFixed && !_rows[row].IsNode)
			{
				object dataOld = GetData(row, col);
				// An unchanged value returns success without touching the data source or
				// repainting.
				if (data == dataOld || data != null && data.Equals(dataOld))
					return true;

				// does the underlying data source allow this value?
				if (!_dataSource.SetData(row, col, data))
					return false;

				// repaint row indicator
				if (!_dataSource._supportsChangeNotification)
					NotifyViews(GridChangedTypeEnum.RepaintCell, row, col);
				// or repaint data cell/row
				else
					NotifyViews(GridChangedTypeEnum.RepaintRange, row, col);
				return true;
			}

			// coerce value into the cell's data type
			if (coerce && data != null)
			{
				// do not repaint on failure,
				data = Types.Coerce(data, GetCellDataType(row, col));
				// A failed coercion leaves the old value in place and returns false with no
				// repaint.
				if (data == null)
					return false;
			}

			// all other cell data goes in _rows[]._cellData
			int j = _cols[col]._dataIndex;
			ArrayList cellData = _rows[row]._cellData;
			if (cellData == null)
			{
				cellData = new System.Collections.ArrayList(_cols.Count);
				_rows[row]._cellData = cellData;
			}

			// vectors grow by large amounts, speed up resizing
			if (cellData.Capacity < _cols.Count)
				cellData.Capacity = _cols.Count;

			// make room for data
			while (cellData.Count <= j)
				cellData.Add(null);
			
			// store it in the row
			if (data == null && cellData[j] == null)
				return true;
			if (data != null && cellData[j] != null && data.Equals(cellData[j]))
				return true;
			cellData[j] = data;

			// repaint
			NotifyViews(GridChangedTypeEnum.RepaintCell, row, col);
			return true;
		}

		virtual internal bool SetData(int row, int col, object data) 
		{ 
			return SetData(row, col, data, true); 
		}

		virtual internal string GetDataDisplay(int row, int col, out Image img, out CheckEnum chk)
		{
			chk = GetCellCheck(row, col);

			// an image per cell?
			img = GetCellImage(row, col);

			// or a bunch of images per-type?
			if (img == null && typeof(Image).IsAssignableFrom(GetCellDataType(row, col)))
			{
				img = GetData(row, col) as Image;
				if (img != null)
					return string.Empty;	
			}

			// or an image map?
			if (img == null)
			{
				img = GetCellImageFromMap(row, col);
				// An image map replaces the text unless Display allows both image and text.
				if (img != null && !GetCellImageWithText(row, col))
					return string.Empty;
			}

			// we'll display text and/or images
			return GetDataDisplay(row, col);
		}

		virtual internal string GetDataDisplay(int row, int col)
		{
			// get data
			object o = GetData(row, col);
			if (o == null)
				return string.Empty;
			
			// handle drop-down maps
			if (o != null)
			{
				IDictionary map = GetCellDataMap(row, col);
				if (map != null)
				{
					// check for multi-column dictionary
					IC1MultiColumnDictionary mcd = map as IC1MultiColumnDictionary;
					if (mcd != null)
						return mcd.GetDisplayValue(o);

					// return display from dictionary
					try
					{
						object v = map[o];
						if (v != null)
							return v.ToString();
					}
					catch {}
				}
			}

			// handle data
			if (o is string)
				return (string)o;

			// no format: use the type converter
			string for_ = GetCellFormat(row, col);
			if (for_ == null || for_.Length == 0)
			{
				TypeConverter tc = TypeDescriptor.GetConverter(o.GetType());
				// A converter from the bound property descriptor, when present, overrides the
				// type's default converter.
				if (_dataSource != null && _dataSource._props != null)
				{
					PropertyDescriptor pd = _dataSource._props[_cols[col].Name];
					if (pd != null)
						tc = pd.Converter;
				}
				if (tc != null && tc.CanConvertTo(typeof(string)))
					try { return tc.ConvertToString(null, CultureInfo.CurrentCulture, o); }
					catch {}
				return o.ToString();
			}
			try
			{
				// Bool with a "Yes;No" style format: true gives the first caption, false the
				// second.
				if (o is bool && for_.IndexOf(";") > -1)
				{
					string[] captions = for_.Split(';');
					return captions[(bool)o ? 0 : 1];
				}
				IFormattable f = o as IFormattable;
				if (f != null)
					return f.ToString(for_, CultureInfo.CurrentCulture);
			}
			catch 
			{
			}

			// don't like it - fall back to basics
			return o.ToString();
		}

		internal Type GetCellDataType(int row, int col)
		{
			Style s = GetStyleDisplay(row, col);
			Type t = (Type)s.GetAttribute("DataType");
			// A DataType of object counts as untyped and is reported as null.
			return t != typeof(object) ? t : null;
		}
		internal string GetCellFormat(int row, int col)
		{
			Style s = GetStyleDisplay(row, col);
			return s.GetAttribute("Format") as string;
		}
		internal string GetCellComboList(int row, int col)
		{
			Style s = GetStyleDisplay(row, col);
			string list = s.GetAttribute("ComboList") as string;
			return list != null && list.Length > 0 ? list : _comboList;
		}
		internal string GetCellEditMask(int row, int col)
		{
			Style s = GetStyleDisplay(row, col);
			string mask = s.GetAttribute("EditMask") as string;
			return mask != null && mask.Length > 0 ? mask : _editMask;
		}
		internal IDictionary GetCellDataMap(int row, int col)
		{
			Style s = GetStyleDisplay(row, col);
			return s.GetAttribute("DataMap") as IDictionary;
		}
		internal IDictionary GetCellImageMap(int row, int col)
		{
			Style s = GetStyleDisplay(row, col);
			return s.GetAttribute("ImageMap") as IDictionary;
		}
		internal Image GetCellImageFromMap(int row, int col)
		{
			IDictionary map = GetCellImageMap(row, col);
			if (map == null)
				return null;
			object o = GetData(row, col);
			if (o != null && o != System.DBNull.Value && map.Contains(o))
				return (Image) map[o];
			// A null, DBNull or unknown value uses the map's empty-string entry as the default
			// image.
			return (Image) map[string.Empty];
		}
		internal bool GetCellImageWithText(int row, int col)
		{
			Style s = GetStyleDisplay(row, col);
			DisplayEnum d = (DisplayEnum) s.GetAttribute("Display");
			return d != DisplayEnum.ImageOnly;
		}
		internal Control GetCellEditor(int row, int col)
		{
			Style s = GetStyleDisplay(row, col);
			return s.GetAttribute("Editor") as Control;
		}
		internal void ClearCell(int row, int col, ClearFlags clear)
		{
			// clear cell data
			if ((clear & ClearFlags.Content) != 0)
			{
				// Null is written uncoerced, since a null cannot be coerced.
				if (GetData(row, col) != null)
					SetData(row, col, null, false);
				SetCellImage(row, col, null);
				SetCellCheck(row, col, CheckEnum.None);
			}

			// clear additional info
			if ((clear & ClearFlags.UserData) != 0)
				SetCellUserData(row, col, null);

			// clear style assignments
			if ((clear & ClearFlags.Style) != 0)
				SetSellaRex(row, col, null);
		}

		internal void Clear(ClearFlags flags, CellRange rg)
		{
			// nothing to clear?
			if (flags == ClearFlags.None)
				return;

			// turn redraw off
			bool redraw = Redraw;
			Redraw = false;

			// delete stuff
			try
			{
				// drop sort arrows
				ShowSortAt(SortFlags.None, -1);

				// clear row info
				rg.Normalize();
				// Row and column objects hold user data and styles but no content, so Content is
				// masked out for them.
				ClearFlags flags_ = flags & ~ClearFlags.Content;
				if (flags_ != 0)
				{
					int r = rg.r1;
					if (r < _rows.Count)
					{
						for (; r <= rg.r2; r++)
							_rows[r].Clear(flags_);
					}
					int c = rg.c1;
					if (c < _cols.Count)
					{
						for (; c <= rg.c2; c++)
							_cols[c].Clear(flags_);
					}
				}

				// clear cell info
				if (rg.r1 < _rows.Count && rg.c1 < _cols.Count)
				{
					for (int r = rg.r1; r <= rg.r2; r++)
						for (int c = rg.c1; c <= rg.c2; c++)
							ClearCell(r, c, flags);
				}

				// and cleanup styles (must be done after clear!)
				if ((flags & ClearFlags.Style) != 0)
					_styles.ClearUnused();
			}

			// restore redraw
			finally { Redraw = redraw; }

			// raise OnGridChanged event
			NotifyViews(GridChangedTypeEnum.GridChanged);
		}

		internal Size SetClipRange(BrateTraBase view, CellRange rg, string s, 
			bool sysSep, bool force)
		{
			rg.Normalize();
			char rowSep = GetClipSeparator(true, sysSep);
			char colSep = GetClipSeparator(false, sysSep);

			Size size = new Size(0, 0);
			// Paste is clipped to rg: extra lines and cells are dropped. The returned size counts
			// the pasted rows and the widest pasted row.
			string[] lines = s.Split(rowSep);
			for (int r = 0; r < lines.Length && rg.r1 + r <= rg.r2; r++)
			{
				// drop line feed following the row separator
				string line = lines[r];
				// With "\r" as separator, "\r\n" text leaves a leading '\n' on each following
				// line.
				if (rowSep == '\r' && line.Length > 0 && line[0] == '\n')
					line = line.Substring(1);

				// skip empty string at end of text
				if (sysSep && line.Length == 0 && r == lines.Length - 1)
					break;

				size.Height += 1;

				// while in the grid's area...
				string[] cells = line.Split(colSep);
				for (int c = 0; c < cells.Length && rg.c1 + c <= rg.c2; c++)
				{
					int row = rg.r1 + r;
					int col = rg.c1 + c;

					// set data (column convert/validate coerces type)
					object val = cells[c].Length == 0 ? null : cells[c]; // empty string may mean clear or set default value
					// Unless forced, a paste goes through the normal edit events, so handlers can
					// cancel it or change the target cell.
					if (force || view == null)
						SetData(row, col, val);
					else if (view.CellHasEditor(row, col))
					{
						// call BeforeEdit
						RowColEventArgs e1 = new RowColEventArgs(row, col);
						view.OnBeforeEdit(e1);
						if (!e1.Cancel)
						{
							// start editing
							view.OnStartEditInternal(e1);
							if (!e1.Cancel)
							{
								// set cell data value as coerced into correct type
								bool success = SetData(e1.Row, e1.Col, val);
								// If coercion fails, the pasted text may be a display value of the
								// data map; the first key whose value equals it is stored.
								if (!success)
								{
									// check for data map values
									IDictionary map = GetCellDataMap(e1.Row, e1.Col);
									if (map != null)
										foreach (object k in map.Keys)
											if (Object.Equals(map[k], val))
											{
												SetData(e1.Row, e1.Col, k);
												break;
											}
								}
								// done editing, update data, get new edit control value, post-process 
								view.OnAfterEdit(e1);
							}
						}
					}

					// count columns
					if (c + 1 > size.Width)
						size.Width = c + 1;
				}
			}

			return size;
		}

		internal char GetClipSeparator(bool row, bool sysSep)
		{
			// handle separator property
			if (!sysSep) return _clipSeparators[row ? 1 : 0];

			// use windows separators
			return row ? '\r' : '\t';
		}

		// convert selected rows to a tab/enter separated string
		internal string GetClipSelRows(ClipboardCopyModeEnum clipboardCopyMode, bool sysSep)
		{
			if (clipboardCopyMode == ClipboardCopyModeEnum.Disabled)
				return string.Empty;

			// System separators write rows with CRLF; custom separators use a single char.
			string rowSep = sysSep ? "\r\n" : GetClipSeparator(true, sysSep).ToString(CultureInfo.CurrentCulture);
			char colSep = GetClipSeparator(false, sysSep);

			StringBuilder sb = new StringBuilder();

			// get fixed rows
			if (clipboardCopyMode == ClipboardCopyModeEnum.DataAndAllHeaders
				|| clipboardCopyMode == ClipboardCopyModeEnum.DataAndColumnHeaders)
				for (int r = 0; r < _rows.Fixed; r++)
				{
					// add row separator (not first row)
					if (sb.Length > 0)
						sb.Append(rowSep);

					// separate columns
					AppendRowClipRange(sb, r, _cols.Fixed, _cols.Count - 1, clipboardCopyMode, colSep);
				}

			// add rows
			for (int r = 0; r < _rows.Count; r++)
			{
				if (_rows[r].Selected)
				{
					// add row separator (not first row)
					if (sb.Length > 0)
						sb.Append(rowSep);

					// separate columns
					AppendRowClipRange(sb, r, _cols.Fixed, _cols.Count - 1, clipboardCopyMode, colSep);
				}
			}

			return sb.ToString();
		}

		internal string GetClipRange(CellRange rg, ClipboardCopyModeEnum clipboardCopyMode, bool sysSep)
		{
			if (!rg.IsValid || clipboardCopyMode == ClipboardCopyModeEnum.Disabled)
				return string.Empty;

			string rowSep = sysSep ? "\r\n" : GetClipSeparator(true, sysSep).ToString(CultureInfo.CurrentCulture);
			char colSep = GetClipSeparator(false, sysSep);

			StringBuilder sb = new StringBuilder();

			// get fixed rows
			if (clipboardCopyMode == ClipboardCopyModeEnum.DataAndAllHeaders
				|| clipboardCopyMode == ClipboardCopyModeEnum.DataAndColumnHeaders)
				for (int r = 0; r < _rows.Fixed; r++)
				{
					// add row separator (not first row)
					if (sb.Length > 0)
						sb.Append(rowSep);

					// separate columns
					AppendRowClipRange(sb, r, rg.LeftCol, rg.RightCol, clipboardCopyMode, colSep);
				}

			// get cell range
			rg.Normalize();
			for (int r = rg.r1; r <= rg.r2; r++)
			{
				// add row separator (not first row)
				if (sb.Length > 0)
					sb.Append(rowSep);

				// separate columns
				AppendRowClipRange(sb, r, rg.LeftCol, rg.RightCol, clipboardCopyMode, colSep);
			}

			return sb.ToString();
		}

		private void AppendRowClipRange(StringBuilder sb, int row, int col1, int col2, 
			ClipboardCopyModeEnum clipboardCopyMode, char colSep)
		{
			// add row header
			if (clipboardCopyMode == ClipboardCopyModeEnum.DataAndAllHeaders
				|| clipboardCopyMode == ClipboardCopyModeEnum.DataAndRowHeaders)
			{
				for (int c = 0; c < _cols.Fixed; c++)
				{
					if (c > 0) sb.Append(colSep);
					sb.Append(GetDataDisplay(row, c));
				}

				// separate row headers from data
				if (_cols.Fixed > 0)
					sb.Append(colSep);
			}
			// concatenate cell range columns
			for (int c = col1; c <= col2; c++)
			{
				if (c > col1) sb.Append(colSep);
				sb.Append(GetDataDisplay(row, c));
			}
		}
		#endregion // cell data

		#region data binding

		internal void SetDataBinding(BrateTraBase view, object dataSource, string dataMember)
		{
			_dataSource.SetDataBinding(view, dataSource, dataMember);
		}

		internal object GetDataSource()
		{
			return _dataSource.GetDataSource();
		}
		internal void SetDataSource(BrateTraBase view, object newVal)
		{
			_dataSource.SetDataSource(view, newVal);
		}
		internal string GetDataMember()
		{
			return _dataSource.GetDataMember().BindingMember;
		}
		internal void SetDataMember(BrateTraBase view, string newVal)
		{
			_dataSource.SetDataMember(view, newVal);
		}

		internal void RefreshData(BrateTraBase view, bool force)
		{
			_dataSource.RefreshData(view, force);
		}

		internal bool IsDataBound()
		{
			return _dataSource.IsDataBound();
		}
		internal void AssertNotBound()
		{
			if (_designerActive) return;
			// Editing row structure on a bound grid throws, except in design mode.
			if (IsDataBound())
				_dataSource.ThrowInvalidAction();
		}
		#endregion // data binding

		#region aggregates

		internal SubtotalPositionEnum SubtotalPosition
		{
			get { return _subtotPos; }
			set
			{
				// no effect if no change
				if (_subtotPos == value)
					return;

				// otherwise, remove all subtotals
				Subtotal(AggregateEnum.Clear, 0, 0, 0, 0, null);
				_subtotPos = value;
			}
		}

		internal double Aggregate(AggregateEnum function, 
			CellRange rg, AggregateFlags flags)
		{
			int r1 = rg.TopRow, r2 = rg.BottomRow;
			int c1 = rg.LeftCol, c2 = rg.RightCol;
			// invalid column range
			if (c1 < 0 || c2 < 0) return 0;

			// aggregate tally
			GridTally aggr;
			aggr = new GridTally();

			// aggregate selected rows if not specified
			bool noRange = false;
			// A negative row bound means: aggregate only the selected scrollable rows.
			if (r1 < 0 || r2 < 0)
			{
				r1 = _rows.Fixed;
				r2 = _rows.Count - 1;
				noRange = true;
			}

			// aggregate function
			bool excludeNodes = ((flags & AggregateFlags.ExcludeNodes) != 0);
			bool aggregateDates = ((flags & AggregateFlags.AggregateDates) != 0);
			bool aggregateBooleans = ((flags & AggregateFlags.AggregateBooleans) != 0);
			bool excludeHidden = ((flags & AggregateFlags.ExcludeHiddenCells) != 0);

			// scan rows
			for (int r = r1; r <= r2; r++)
			{
				// exclude unselected rows
				if (noRange && !_rows[r].Selected) continue;

				// exclude group rows
				if (excludeNodes && _rows[r].IsNode) continue;

				// exclude hidden rows
				if (excludeHidden && !_rows[r].Visible) continue;

				// cells
				for (int c = c1; c <= c2; c++)
				{
					// exclude hidden cells
					if (excludeHidden && !_cols[c].Visible) continue;

					// get value
					object o = GetData(r, c);

					// aggregate a date as a double
					if (aggregateDates)
					{
						// Dates and TimeSpans are tallied as ticks; other values are skipped while
						// this flag is set.
						if (o is DateTime)
							aggr.Tally((double)((DateTime)o).Ticks);
						else if (o is TimeSpan)
							aggr.Tally((double)((TimeSpan)o).Ticks);
					}

					// aggregate a boolean as a Int32
					else if (aggregateBooleans)
					{
						if (o is bool)
							aggr.Tally(((bool)o) ? 1 : 0);
					}
					// aggregate a value
					else aggr.Tally(o);
				}
			}
			
			// done
			return aggr.Value(function);
		}

		internal void Subtotal(AggregateEnum function, int level, 
			int groupFrom, int groupTo, int totalOn, string caption)
		{
			// turn Redraw off
			bool redraw = Redraw;
			Redraw = false;

			// delete subtotals
			try 
			{
				// remove all node rows
				if (function == AggregateEnum.Clear)
				{
					for (int r = _rows.Fixed; r < _rows.Count; r++)
					{
						if (_rows[r].IsNode)
						{
							// Removing a row shifts the next one up, so r steps back so that row
							// is not skipped.
							_rows.RemoveInternal(r, false);
							r--;
						}
					}
					Redraw = redraw;
					return;
				}

				// initialize capacity
				if (_rows._list.Capacity < _rows.Count * 2)
					_rows._list.Capacity = _rows.Count * 2;

				// verify argument validity
				if (IsBadCol(groupFrom) || IsBadCol(groupTo) || groupFrom > groupTo)
				{
					// groupFrom = groupTo = -1 is allowed and means one group over the whole grid.
					if (groupFrom != -1 || groupTo != -1)
						throw new ArgumentException(
							C1Localizer.GetString("Invalid parameters in call to Subtotal method."), "groupFrom, groupTo");
				}
				if (function != AggregateEnum.None && IsBadCol(totalOn))
					throw new ArgumentException(
						C1Localizer.GetString("Invalid parameters in call to Subtotal method."), "totalOn");

				// calc grand total only once
				double grandTotal = 0;
				// The Percent divisor is computed once over all data rows, nodes excluded.
				if (function == AggregateEnum.Percent
					&& totalOn >= 0 && totalOn < _cols.Count)
				{
					AggregateFlags aggFlags = AggregateFlags.ExcludeNodes;
					Type t = _cols[totalOn].DataType;
					if (t == typeof(DateTime) || t == typeof(TimeSpan))
						aggFlags |= AggregateFlags.AggregateDates;
					CellRange rg = new CellRange(this, 
						_rows.Fixed, totalOn, _rows.Count - 1, totalOn);
					grandTotal = Aggregate(AggregateEnum.Sum, rg, aggFlags);
				}

				// process rows
				int firstGroupRow = -1, lastGroupRow = -1;
				for (int r = _rows.Fixed; r < _rows.Count; r++)
				{
					// bypass existing section headers
					if (_rows[r].IsNode)
						continue;

					// see if new group needs to be broken
					bool newGroup = false;
					// With no group columns, a single group spans the fixed rows to the end; the
					// node is inserted at the first data row.
					if (groupFrom == -1 && groupTo == -1)
					{
						// only at beginning of grid
						if (r == _rows.Fixed)
						{
							firstGroupRow = _rows.Fixed;
							lastGroupRow = _rows.Count - 1;
							newGroup = true;
						}
					}

					// find out if there are any changes in any other rows
					else if (lastGroupRow > -1 && lastGroupRow != r)
					{
						for (int gi = groupFrom; gi <= groupTo && !newGroup; gi++)
						{
							object o1 = GetData(r, gi);
							object o2 = GetData(lastGroupRow, gi);
							newGroup = (Compare(o1, o2) != 0);
						}
					}

					// group changed, insert node row
					if (newGroup)
					{
						// Continues after the returned row, so the loop does not rescan the node
						// just inserted.
						r = InsertSubtotalRow(function, level, 
							groupFrom, groupTo, totalOn, caption,
							firstGroupRow, lastGroupRow, grandTotal);
						firstGroupRow = lastGroupRow = -1;
					}
					// group is the same, keep id'ing title and total range
					else
					{
						if (firstGroupRow < 0)
							firstGroupRow = r;
						lastGroupRow = r;
					}
				}

				// last group inside the grid
				if (lastGroupRow >= 0)
					InsertSubtotalRow(function, level, 
						groupFrom, groupTo, totalOn, caption,
						firstGroupRow, lastGroupRow, grandTotal);

			} 
			finally
			{
				_rows.SetDirty();
				Redraw = redraw;
			}
		}

		int InsertSubtotalRow(AggregateEnum function, int level,
			int groupFrom, int groupTo, int totalOn, string caption, 
			int top, int bot, double grandTotal)
		{
			// calculate total, convert to time on date
			object total = null;
			if (function != AggregateEnum.None)
			{
				CellRange rg = new CellRange(this, top, totalOn, bot, totalOn);
				bool isDate = _cols[totalOn].DataType == typeof(DateTime);
				bool isTimeSpan = _cols[totalOn].DataType == typeof(TimeSpan);
				AggregateFlags aggFlags = AggregateFlags.ExcludeNodes;
				if (isDate || isTimeSpan) aggFlags |= AggregateFlags.AggregateDates;
				// Percent of the group sum over the grand total. Example: a group of 25 out of 200
				// gives 12.5; a zero grand total gives 0.
				if (function == AggregateEnum.Percent)
					total = (grandTotal != 0)
						? Aggregate(AggregateEnum.Sum, rg, aggFlags) / grandTotal * 100
						: 0;
				else
				{
					total = Aggregate(function, rg, aggFlags);
					// For dates only average, max and min make sense, so they are turned back into
					// DateTime; other results stay as doubles.
					if (isDate)
					{
						switch (function)
						{
							case AggregateEnum.Average:
							case AggregateEnum.Max:
							case AggregateEnum.Min:
								total = new DateTime((long)(double)total);
								break;
						}
					}
					else if (isTimeSpan)
					{
						switch (function)
						{
							case AggregateEnum.Sum:
							case AggregateEnum.Average:
							case AggregateEnum.Max:
							case AggregateEnum.Min:
								total = new TimeSpan((long)(double)total);
								break;
						}
					}
				}
			}

			// find parent subtotal for new node
			bool above = _subtotPos == SubtotalPositionEnum.AboveData;
			// Above mode places the node at the group's first row, below mode after its last row.
			// The walk back moves past nodes of the same or deeper level, so a new outer node goes
			// outside the existing inner ones.
			int node = above ? top : bot + 1;
			if (above)
				while (node > 0 && _rows[node - 1].IsNode && _rows[node - 1]._nodeLevel >= level)
					node--;
			else
			{
				while (node > 0 && _rows[node - 1].IsNode && _rows[node - 1]._nodeLevel >= level)
					node--;

				// find out if a subtotal at the current level already exists
				while (node < _rows.Count && _rows[node].IsNode && _rows[node]._nodeLevel > level)
					node++;
			}

			// subtotal that matches the current subtotal exists
			bool subtotalExists = node < _rows.Count && _rows[node].IsNode
				&& _rows[node]._nodeLevel == level;

			// style index
			int i = level;
			// Level is clamped to -1..5 to pick one of the subtotal styles starting at index 13.
			if (i < -1)
				i = -1;
			if (i > 5)
				i = 5;

			// query application
			SellaRex ds = _styles[13 + i];
			SubtotalEventArgs e1 = new SubtotalEventArgs(function, level,
				groupFrom, groupTo, totalOn, caption, 
				node, !subtotalExists, top, bot, total, ds);
			_creatorView.OnBeforeSubtotal(e1);
			if (e1.Cancel)
				return bot;

			// get customized values, if any
			ds = e1.Style;
			caption = e1.Caption;
			total = e1.AggregateValue;

			// insert row
			if (!subtotalExists)
			{
				Row r = _rows.InsertInternal(node, false, RowColFlags.Node, level);
				// The insert leaves the row list clean so the next inserts do not force a layout;
				// Subtotal marks it dirty at the end.
				_rows._dirty = false;
				r.Style = ds;
			}

			// assign total at grand totals column
			if (total != null)
				SetData(node, totalOn, total, false);

			// find column name for node
			if (!subtotalExists)
			{
				// find next row outside total group
				int lowest = node;
				// Finds a data row of the group: the next row below in above mode, the previous
				// row above in below mode.
				if (above)
					while (lowest < _rows.Count - 1 && _rows[lowest].IsNode)
						lowest++;
				else
					while (lowest > _rows.Fixed && _rows[lowest].IsNode)
						lowest--;

				// replicate group columns from content into Node row? (for drill-down)
				if (caption == null)
				{
					if (groupFrom > -1)
						for (int gi = groupFrom; gi <= groupTo; gi++)
							SetData(node, gi, GetData(lowest, gi), false);
				}
				// else insert Node caption
				else
				{
					if (!IsBadCol(_tree.Column))
					{
						if (groupFrom > -1)
						{
							// "{0}" gets the display text of the last group column, and "{0:fmt}"
							// gets its raw value so the format applies.
							if (caption.IndexOf("{0}") > -1)
								caption = string.Format(CultureInfo.CurrentCulture, caption, GetDataDisplay(lowest, groupTo));
							else if (caption.IndexOf("{0:") > -1)
								caption = string.Format(CultureInfo.CurrentCulture, caption, GetData(lowest, groupTo));
						}
						SetData(node, _tree.Column, caption, false);
					}
				}
			}

			// done
			_creatorView.OnAfterSubtotal(e1);

			// return a good row to continue processing
			if (subtotalExists)
				return bot;
			return bot + 1;
		}

		internal int CheckNodeChildren(int row, int level)
		{
			// return value
			int ret = 0;

			// get node above/below row
			bool above = _subtotPos == SubtotalPositionEnum.AboveData;

			// find valid node above/below
			if (above)
			{
				if (row >= _rows.Count - 1)
					return 0;

				// node is below, empty subtotal
				if (!_rows[row + 1].IsNode)
					ret |= 1; /* remove node*/
			}
			else
			{
				if (row <= _rows.Fixed)
					return 0;

				// node is above, empty subtotal
				if (!_rows[row - 1].IsNode)
					ret |= 1; /* remove node */
			}

			// or node has subnodes
			if (_rows[row].IsNode)
			{
				Node n = _rows[row].Node;
				if (n.GetNode(NodeTypeEnum.FirstChild) != null)
					ret |= 2; /* needs collapse before delete */
			}

			// done
			return ret;
		}

		#endregion // totals

		#region custom comparisons
		// customizable comparer
		internal int Compare(object o1, object o2)
		{
			if (_customComparer == null)
				return Types.Compare(o1, o2);
			return _customComparer.Compare(o1, o2);
		}
		#endregion // custom comparisons
	}
}
