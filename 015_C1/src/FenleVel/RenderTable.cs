/*
 * Represents a table render object whose rows, columns, cells, row and column groups and user cell
 * groups live in separate collections created together in InitRenderObject. When a cell's content
 * asks for a style property, the table walks a fixed chain (cell, user cell group, column, column
 * group, row, row group, table) and returns the first value found. InternalBuildFragment works out
 * the table's extent, drops hidden rows and columns, builds child fragments for visible cell
 * content and records where grid lines repeat. When groups or children carry internal data
 * binding, CreateDataBindingCopy hands the table to the nested DataBindingResolver. The resolver
 * splits rows and columns into nested vectors and writes an expanded copy into a new table, moving
 * a running row and column cursor as it goes.
 */
using Strings = C1.FenleVel.Localization.Strings;
namespace C1.FenleVel
{
	using System;
	using System.Text.RegularExpressions;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Xml;
	using System.Xml.Serialization;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Reflection;
	using C1.FenleVel.DataBinding;
	using C1.FenleVel.Serialization;

	public partial class RenderTable : RenderObject
	{
		#region constants
		/// <summary>
		/// Bits kept in the base object's flags through GetFlag and SetFlag. The four header and
		/// footer bits are stored inverted: a cleared bit, the default, reads as true in the
		/// matching property.
		/// </summary>
		internal const int c_flgVertPageHeaderOnFirstPage	= 0x010;
		internal const int c_flgHorzPageHeaderOnFirstPage	= 0x020;
		internal const int c_flgVertPageFooterOnLastPage	= 0x040;
		internal const int c_flgHorzPageFooterOnLastPage	= 0x080;
		/// <summary>
		/// The two grid-line bits are not inverted: a set bit reads as true in RepeatGridLinesVert
		/// and RepeatGridLinesHorz.
		/// </summary>
		internal const int c_flgRepeatGridLinesVert			= 0x100;
		internal const int c_flgRepeatGridLinesHorz			= 0x200;
		internal const int c_flgMaxRenderTable				= 0x400;
		#endregion

		#region fields
		/// <summary>
		/// Default stretch and sizing values; the DefaultValue attributes on the matching fields
		/// below use the same enum members.
		/// </summary>
		internal const StretchTableEnum c_DefStretchColumns = StretchTableEnum.None;
		internal const StretchTableEnum c_DefStretchRows = StretchTableEnum.None;
		internal const TableSizingModeEnum c_DefRowSizingMode = TableSizingModeEnum.Default;
		internal const TableSizingModeEnum c_DefColumnSizingMode = TableSizingModeEnum.Default;

		/// <summary>
		/// Created lazily by the SellaRex getter, so it stays null until first read. It is written
		/// out only when ShouldSerializeSellaRex returns true.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None), C1ReferenceDest, XmlElement("SellaRex")]
		private Style _sellaRex;

		/// <summary>
		/// The row, column and cell collections are all created in InitRenderObject and passed this
		/// table as owner.
		/// </summary>
		[C1CollectionSerialization(false, true), C1TypeSerialization(C1TypeSerializationEnum.Content), XmlElement("Rows")]
		private TableRowCollection _rows;

		[C1CollectionSerialization(false, true), C1TypeSerialization(C1TypeSerializationEnum.Content), XmlElement("Cols")]
		private TableColCollection _cols;

		[C1CollectionSerialization(false, true), C1TypeSerialization(C1TypeSerializationEnum.Content), XmlElement("Cells")]
		private TableCellCollection _cells;

		/// <summary>
		/// The row groups collection wraps _rows and the column groups collection wraps _cols, so
		/// group positions are row and column indices.
		/// </summary>
		[C1CollectionSerialization(false, true), C1TypeSerialization(C1TypeSerializationEnum.Content), XmlElement("RowGroups")]
		private TableVectorGroupCollection _rowGroups;

		[C1CollectionSerialization(false, true), C1TypeSerialization(C1TypeSerializationEnum.Content), XmlElement("ColGroups")]
		private TableVectorGroupCollection _colGroups;

		[C1CollectionSerialization(false, true), C1TypeSerialization(C1TypeSerializationEnum.Content), XmlElement("UserGroups")]
		private UserCellGroupCollection _userCellGroups;

		/// <summary>
		/// Backs both the obsolete Stretch property and StretchColumns, and is serialized under the
		/// attribute name "Stretch".
		/// </summary>
		[DefaultValue(StretchTableEnum.None), XmlAttribute("Stretch")]
		private StretchTableEnum _stretchColumns;
		[DefaultValue(StretchTableEnum.None), XmlAttribute("StretchRows")]
		private StretchTableEnum _stretchRows;
		[DefaultValue(TableSizingModeEnum.Default), XmlAttribute("RowSizingMode")]
		private TableSizingModeEnum _rowSizingMode;
		[DefaultValue(TableSizingModeEnum.Default), XmlAttribute("ColumnSizingMode")]
		private TableSizingModeEnum _columnSizingMode;

		#endregion

		#region ctor

		/// <summary>
		/// Creates a table with no owning document by chaining to the document constructor with a
		/// null document.
		/// </summary>
		public RenderTable()
			: this((C1PrintDocument)null)
		{
		}

		public RenderTable(int rowCount, int colCount)
			: this((C1PrintDocument)null, rowCount, colCount)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public RenderTable(C1PrintDocument document)
			: base(document)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public RenderTable(C1PrintDocument document, int rowCount, int colCount)
			: this(document)
		{
			// Rows and Cols are the collections made in InitRenderObject; setting Count here sizes
			// the new table to rowCount by colCount.
			Rows.Count = rowCount;
			Cols.Count = colCount;
		}

		#endregion

		#region protected methods
		[Obfuscation(Exclude = true)]
		protected bool ShouldSerializeSellaRex()
		{
			// Writes the style only when it exists and either has properties of its own or has
			// child styles.
			return _sellaRex != null && (!_sellaRex.IsEmpty() || _sellaRex.ChildCount > 0);
		}

		/// <summary>
		/// Exposes the column collection's internal count for XML serialization; DefaultValue(-1)
		/// marks -1 as the value that does not need writing.
		/// </summary>
		[XmlAttribute("ColCount")]
		[DefaultValue(-1)]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected int SerializeColCount
		{
			get
			{
				return _cols.CountInt;
			}
			set
			{
				_cols.CountInt = value;
			}
		}
		[XmlAttribute("RowCount")]
		[DefaultValue(-1)]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected int SerializeRowCount
		{
			get
			{
				return _rows.CountInt;
			}
			set
			{
				_rows.CountInt = value;
			}
		}

		/// <summary>
		/// Clears the back reference from the removed child's cell, so the cell no longer points at
		/// an object that has left this table.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected internal override void OnChildRemove(RenderObject child)
		{
			base.OnChildRemove(child);
			if (child.TableCellInt != null)
				child.TableCellInt.RenderObject = null;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected override void InitRenderObject()
		{
			// Calls the base initialization first, then creates every table collection. The group
			// collections must come after _rows and _cols because they are built over them.
			base.InitRenderObject();
			_stretchColumns = StretchTableEnum.None;
			_stretchRows = StretchTableEnum.None;
			_rows = new TableRowCollection(this);
			_cols = new TableColCollection(this);
			_cells = new TableCellCollection(this);
			_rowGroups = new TableVectorGroupCollection(_rows);
			_colGroups = new TableVectorGroupCollection(_cols);
			_userCellGroups = new UserCellGroupCollection(this);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected override Unit GetDefaultWidth()
		{
			// Unless set otherwise, a table takes the full width of its parent.
			return new Unit(LengthRef.Predefined.ParentWidth);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected override int GetDefaultFlags()
		{
			// Adds bit 1 to the base default flags. The table's own property bits start at 0x010
			// and stay cleared, so the four inverted header and footer properties start out true.
			return base.GetDefaultFlags() | 1;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected override SplitBehaviorEnum GetDefaultSplitVertBehavior()
		{
			// Tables may be split across pages vertically by default.
			return SplitBehaviorEnum.SplitIfNeeded;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected override object GetAmbientPropValueForChild(RenderObject roChild, int propKey)
		{
			TableCell cell = roChild.TableCellInt;

			if (cell == null)
				return base.GetAmbientPropValueForChild(roChild, propKey);

			object val = cell.Style.GetPropValueNoDefTable(propKey);

			if (val != null)
				return val;

			val = _userCellGroups.GetPropValueNoDefTable(cell.Row, cell.Col, propKey);

			if (val != null)
				return val;

			TableCol col = _cols.FindCol(cell.Col);

			if (col != null)
			{
				val = col.Style.GetPropValueNoDefTable(propKey);

				if (val != null)
					return val;
			}
			
			val = _colGroups.GetPropValueNoDefTable(cell.Col, propKey);

			if (val != null)
				return val;

			TableRow row = _rows.FindRow(cell.Row);

			if (row != null)
			{
				val = row.Style.GetPropValueNoDefTable(propKey);

				if (val != null)
					return val;
			}

			val = _rowGroups.GetPropValueNoDefTable(cell.Row, propKey);

			if (val != null)
				return val;
	
			return base.GetAmbientPropValueForChild(roChild, propKey);
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected override object GetNonAmbientPropValueForChild(RenderObject roChild, int propKey)
		{
			TableCell cell = roChild.TableCellInt;

			if (cell == null)
				return base.GetNonAmbientPropValueForChild(roChild, propKey);

			object val = cell.SellaRex.GetPropValueNoDefTable(propKey);

			if (val != null)
				return val;

			val = _userCellGroups.GetPropValueNoDefTableFromSellaRex(cell.Row, cell.Col, propKey);

			if (val != null)
				return val;

			TableCol col = _cols.FindCol(cell.Col);

			if (col != null)
			{
				val = col.SellaRex.GetPropValueNoDefTable(propKey);

				if (val != null)
					return val;
			}
			
			val = _colGroups.GetPropValueNoDefTableFromSellaRex(cell.Col, propKey);

			if (val != null)
				return val;

			TableRow row = _rows.FindRow(cell.Row);

			if (row != null)
			{
				val = row.SellaRex.GetPropValueNoDefTable(propKey);

				if (val != null)
					return val;
			}

			val = _rowGroups.GetPropValueNoDefTableFromSellaRex(cell.Row, propKey);

			if (val != null)
				return val;

			// Reading SellaRex here creates the table's inline style if it did not exist yet.
			val = SellaRex.GetPropValueNoDefTable(propKey);

			if (val != null)
				return val;

			return base.GetNonAmbientPropValueForChild(roChild, propKey);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected override bool GetAssignChildren()
		{
			return false;
		}

		#endregion

		#region internal methods

		/// <summary>
		/// Returns null both when no cell exists at (row, col) and when the cell has no content
		/// object.
		/// </summary>
		internal RenderObject GetCellRenderObject(int row, int col)
		{
			TableCell cell = Cells.FindCell(row, col);

			return (cell != null) ? cell.RenderObject : null;
		}

		/// <summary>
		/// Unlike the property lookups, this picks a whole element rather than a property value.
		/// The first element that exists at the position wins, even if its Style is empty. The
		/// order is cell, first user group found, column, first column group, row, first row group,
		/// and finally the table's own Style.
		/// </summary>
		internal Style GetSellaRex(int row, int col)
		{
			TableCell cell = _cells.FindCell(row, col);
			
			if (cell != null)
				return cell.Style;

			ArrayList al = _userCellGroups.FindGroupsAtPos(row, col);

			if (al != null)
				return ((UserCellGroup)(al[0])).Style;

			TableCol tableCol = _cols.FindCol(col);

			if (tableCol != null)
				return tableCol.Style;

			al = _colGroups.FindGroupsAtPos(col);

			if (al != null)
				return ((TableVectorGroup)(al[0])).Style;

			TableRow tableRow = _rows.FindRow(row);

			if (tableRow != null)
				return tableRow.Style;

			al = _rowGroups.FindGroupsAtPos(row);

			if (al != null)
				return ((TableVectorGroup)(al[0])).Style;

			return Style;
		}

		/// <summary>
		/// Gathers fonts from the base, from the table's SellaRex if it was ever created, and from
		/// every cell, row, column, row group, column group and user cell group.
		/// </summary>
		internal override void GetFonts(C1PrintDocument.UniqueFonts fonts)
		{
			base.GetFonts(fonts);
			if (_sellaRex != null)
				fonts.AddStyle(_sellaRex);
			foreach (TableCell cell in _cells)
				cell.GetFonts(fonts);
			foreach (TableVector row in _rows)
				row.GetFonts(fonts);
			foreach (TableVector col in _cols)
				col.GetFonts(fonts);
			foreach (TableVectorGroup row in _rowGroups)
				row.GetFonts(fonts);
			foreach (TableVectorGroup col in _colGroups)
				col.GetFonts(fonts);
			foreach (UserCellGroup group in _userCellGroups)
				group.GetFonts(fonts);
		}
		#endregion

		#region public methods

		/// <summary>
		/// Copies base settings first. Table-specific settings are copied only when the source is a
		/// RenderTable. If the source has no SellaRex, this table's SellaRex is dropped too;
		/// otherwise the getter creates one if needed and copies the source's non-inherited values
		/// into it. Structure (rows, columns, cells, groups) is copied only when assignElements is
		/// true, and the binding, children, anchors and hyperlink switches are passed on to the
		/// cell copy.
		/// </summary>
		public virtual void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors,
			bool assignHyperlink, bool assignElements, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			RenderTable result = source as RenderTable;

			if (result != null)
			{
				_stretchColumns = result._stretchColumns;
				_stretchRows = result._stretchRows;
				_rowSizingMode = result._rowSizingMode;
				_columnSizingMode = result._columnSizingMode;

				if (result._sellaRex != null)
				{
					SellaRex.AssignNonInheritedFrom(result.SellaRex);
				}
				else
				{
					_sellaRex = null;
				}

				if (assignElements)
				{
					Rows.AssignFrom(result.Rows);
					Cols.AssignFrom(result.Cols);
					Cells.AssignFrom(result.Cells, assignDataBinding, assignChildren, assignAnchors, assignHyperlink);
					RowGroups.AssignFrom(result.RowGroups);
					ColGroups.AssignFrom(result.ColGroups);
					UserCellGroups.AssignFrom(result.UserCellGroups);
				}
			}
		}

		/// <summary>
		/// The base signature always copies structure by forwarding with assignElements set to
		/// true. Resolve calls the longer overload directly with false, so that only settings are
		/// copied.
		/// </summary>
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors,
			bool assignHyperlink, bool assignName, bool assignStyle)
		{
			AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, true, assignName, assignStyle);
		}
		#endregion

		#region public properties

		public TableSizingModeEnum RowSizingMode
		{
			get
			{
				return _rowSizingMode;
			}
			set
			{
				_rowSizingMode = value;
			}
		}

		public TableSizingModeEnum ColumnSizingMode
		{
			get
			{
				return _columnSizingMode;
			}
			set
			{
				_columnSizingMode = value;
			}
		}

		public TableRowCollection Rows
		{
			get
			{
				return _rows;
			}
		}

		public TableColCollection Cols
		{
			get
			{
				return _cols;
			}
		}

		public TableVectorGroupCollection RowGroups
		{
			get
			{
				return _rowGroups;
			}
		}

		public TableVectorGroupCollection ColGroups
		{
			get
			{
				return _colGroups;
			}
		}

		public TableCellCollection Cells
		{
			get
			{
				return _cells;
			}
		}

		public UserCellGroupCollection UserCellGroups
		{
			get
			{
				return _userCellGroups;
			}
		}

		[Obsolete("Use StretchColumns instead.")]
		public StretchTableEnum Stretch
		{
			get
			{
				return _stretchColumns;
			}
			set
			{
				_stretchColumns = value;
			}
		}

		public StretchTableEnum StretchColumns
		{
			get
			{
				return _stretchColumns;
			}
            set
            {
                _stretchColumns = value;
            }
        }

		public StretchTableEnum StretchRows
		{
			get
			{
				return _stretchRows;
			}
			set
			{
				_stretchRows = value;
			}
		}

		/// <summary>
		/// Never returns null: the first read creates an inline style tied to this table.
		/// </summary>
		public Style SellaRex
		{
			get
			{
				if (_sellaRex == null)
					_sellaRex = Style.CreateInlineStyle(this);

				return _sellaRex;
			}
		}
		/// <summary>
		/// Inverted bit: assigning false sets 0x010, and assigning true clears it. The same pattern
		/// applies to the next three properties.
		/// </summary>
		public bool VertPageHeaderOnFirstPage
		{
			get
			{
				return !GetFlag(c_flgVertPageHeaderOnFirstPage);
			}
			set
			{
				SetFlag(c_flgVertPageHeaderOnFirstPage, !value);
			}
		}
		public bool HorzPageHeaderOnFirstPage
		{
			get
			{
				return !GetFlag(c_flgHorzPageHeaderOnFirstPage);
			}
			set
			{
				SetFlag(c_flgHorzPageHeaderOnFirstPage, !value);
			}
		}
		public bool VertPageFooterOnLastPage
		{
			get
			{
				return !GetFlag(c_flgVertPageFooterOnLastPage);
			}
			set
			{
				SetFlag(c_flgVertPageFooterOnLastPage, !value);
			}
		}
		public bool HorzPageFooterOnLastPage
		{
			get
			{
				return !GetFlag(c_flgHorzPageFooterOnLastPage);
			}
			set
			{
				SetFlag(c_flgHorzPageFooterOnLastPage, !value);
			}
		}
		/// <summary>
		/// Table-wide switch for repeating grid lines. InternalBuildFragment treats cells that set
		/// their own three-state value to the opposite as exceptions.
		/// </summary>
		public bool RepeatGridLinesVert
		{
			get
			{
				return GetFlag(c_flgRepeatGridLinesVert);
			}
			set
			{
				SetFlag(c_flgRepeatGridLinesVert, value);
			}
		}
		public bool RepeatGridLinesHorz
		{
			get
			{
				return GetFlag(c_flgRepeatGridLinesHorz);
			}
			set
			{
				SetFlag(c_flgRepeatGridLinesHorz, value);
			}
		}
		#endregion

		#region overrides

		/// <summary>
		/// Returns true when the base finds the aggregate, or when any row group or column group
		/// with a defined binding uses the same binding as the aggregate.
		/// </summary>
		internal override bool ChildrenContainsAggregate(DataBinding.Aggregate aggregate)
		{
			if (base.ChildrenContainsAggregate(aggregate))
				return true;

			foreach (TableVectorGroup rowGroup in RowGroups)
				if ((rowGroup.DataBindingDefined) && (rowGroup.DataBinding == aggregate.DataBinding))
					return true;

			foreach (TableVectorGroup rowGroup in ColGroups)
				if ((rowGroup.DataBindingDefined) && (rowGroup.DataBinding == aggregate.DataBinding))
					return true;

			return false;
		}

		internal override RenderFragment InternalBuildFragment()
		{
			// Builds the main fragment. The visible-cells list also fills multiRowColumnMap, which
			// the grid-line pruning below reads, and which may come back null.
			RenderTableFragment result = new RenderTableFragment(this);
			bool[,] multiRowColumnMap;
			List<TableCell> visibleList = Cells.BuildVisibleCellsList(out multiRowColumnMap);
			Size userCellGroupBounds = UserCellGroups.GetRightBottomBounds();

			// Takes the largest extent any part of the model implies. For example, if
			// Cols.CountInt is 3 but a cell sits in column 5, the table is laid out with 6
			// columns. The row count below is worked out the same way.
			int colCount = Math.Max(userCellGroupBounds.Width, Math.Max(ColGroups.GetBound(), Math.Max(Cells.MaxCol + 1, Math.Max(Cols.CountInt, Cols.GetMaxVectorOrdinal()))));
			int rowCount = Math.Max(userCellGroupBounds.Height, Math.Max(RowGroups.GetBound(), Math.Max(Cells.MaxRow + 1, Math.Max(Rows.CountInt, Rows.GetMaxVectorOrdinal()))));

			// Keeps visible row ordinals in ascending order. For example, 5 rows with rows 1 and 3
			// hidden give [0, 2, 4]. Column ordinals are filtered the same way next.
			List<int> invisibleRows = Rows.GetNotVisibleOrdinals();
			List<int> rows = new List<int>(rowCount);

			for (int i = 0; i < rowCount; i++)
			{
				if (!invisibleRows.Contains(i))
					rows.Add(i);
			}
			result.RowsOrdinals = rows.ToArray();

			List<int> invisibleCols = Cols.GetNotVisibleOrdinals();
			List<int> cols = new List<int>(colCount);
			for (int i = 0; i < colCount; i++)
			{
				if (!invisibleCols.Contains(i))
					cols.Add(i);
			}
			result.ColsOrdinals = cols.ToArray();

			// Grid-line analysis and child fragments run only when the table has children.
			// Otherwise ResolvedInfo's repeat lists are left as they were.
			if (HasChildren)
			{
				List<int> repColumns = new List<int>();
				List<int> repRows = new List<int>();

				foreach (TableCell tableCell in visibleList)
				{
					// Horizontal repetition collects column indices from each cell's column span,
					// and vertical repetition collects row indices from its row span. Only cells
					// whose setting differs from the table-wide one add anything.
					AnalyseVectorsForRepeatedGridLines(RepeatGridLinesHorz, tableCell.RepeatGridLinesHorz, tableCell.Col, tableCell.LastCol, repColumns);
					AnalyseVectorsForRepeatedGridLines(RepeatGridLinesVert, tableCell.RepeatGridLinesVert, tableCell.Row, tableCell.LastRow, repRows);

					if (tableCell.RenderObject != null)
					{
						//skip hidden cells
						if (invisibleCols.Count > 0)
						{
							// The loop stops at the first visible column in the cell's span, and
							// the cell is skipped only when every column it spans is hidden. For a
							// cell over columns 2–4 with columns 2 and 3 hidden, cP stops at 4, so
							// the cell is kept. Rows are checked the same way below.
							int cP;

							for (cP = tableCell.Col; cP <= tableCell.LastCol && invisibleCols.Contains(cP); cP++)
								/* empty */;

							if (cP > tableCell.LastCol)
								continue;
						}
						if (invisibleRows.Count > 0)
						{
							int rP;

							for (rP = tableCell.Row; rP <= tableCell.LastRow && invisibleRows.Contains(rP); rP++)
								/* empty */;

							if (rP > tableCell.LastRow)
								continue;
						}
						BuildMainFragmenForChild(result, tableCell.RenderObject);
					}
				}
				// Pruning runs only when the visible-cells pass produced a map.
				if (multiRowColumnMap != null)
				{
					if (RepeatGridLinesHorz)
					{
						// If the map's row dimension does not match the number of visible rows,
						// all collected columns are dropped. Otherwise a column is kept only when
						// the map holds true for it in every row index.
						if (multiRowColumnMap.GetLength(0) != result.RowsOrdinals.Length)
						{
							repColumns.Clear();
						}
						else
						{
							for (int i = 0; i < repColumns.Count; )
							{
								int j;
								for (j = 0; j < multiRowColumnMap.GetLength(0) && multiRowColumnMap[j, repColumns[i]]; j++)
									/* empty */;

								if (j < multiRowColumnMap.GetLength(0))
									repColumns.RemoveAt(i);
								else
									i++;
							}
						}
						// Removes columns Col up to, but not including, LastCol of every cell that
						// explicitly sets horizontal repetition to True. The loop stops early once
						// nothing is left.
						if (repColumns.Count > 0)
						{
							foreach (TableCell cell in visibleList)
							{
								if (cell.RepeatGridLinesHorz == ThreeStateEnum.True)
									for (int c = cell.Col; c < cell.LastCol; c++)
										repColumns.Remove(c);

								if (repColumns.Count <= 0)
									break;
							}
						}
					}
					// The vertical case mirrors the horizontal one with the map's dimensions
					// swapped: its column dimension is compared with the visible column count, and
					// each kept row must be true in every column index.
					if (RepeatGridLinesVert)
					{
						if (multiRowColumnMap.GetLength(1) != result.ColsOrdinals.Length)
						{
							repRows.Clear();
						}
						else
						{
							for (int i = 0; i < repRows.Count; )
							{
								int j;
								for (j = 0; j < multiRowColumnMap.GetLength(1) && multiRowColumnMap[repRows[i], j]; j++)
									/* empty */;

								if (j < multiRowColumnMap.GetLength(1))
									repRows.RemoveAt(i);
								else
									i++;
							}
						}
						if (repRows.Count > 0)
						{
							foreach (TableCell cell in visibleList)
							{
								if (cell.RepeatGridLinesVert == ThreeStateEnum.True)
									for (int r = cell.Row; r < cell.LastRow; r++)
										repRows.Remove(r);

								if (repRows.Count <= 0)
									break;
							}
						}
					}
				}
				// An empty list is stored as null, so readers can treat null as "no repeated grid
				// lines".
				ResolvedInfo.RepeatGridLinesCols = repColumns.Count == 0 ? null : repColumns;
				ResolvedInfo.RepeatGridLinesRows = repRows.Count == 0 ? null : repRows;
			}
			return result;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected override RenderObject CreateDataBindingCopy(OutlineNode parentOutline)
		{
			// Without the Internal binding bit, the base copy logic applies. Otherwise the
			// resolver builds a new, expanded table, and that new table is returned as the copy.
			if ((DataBindingMode & DataBindingModeEnum.Internal) == 0)
				return base.CreateDataBindingCopy(parentOutline);

			DataBindingResolver resolver = new DataBindingResolver(this);
			resolver.Resolve(parentOutline);

			// Enlarges the document's progress range by the extra copies each child produced. For
			// example, a child with 4 copies adds 3.
			if (HasChildren)
				foreach (RenderObject child in Children)
					if (child.Copies != null)
						Document.ProgressMax += child.Copies.Count - 1;

			return resolver.Result;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected override void ResolveChildrenDataBinding(RenderObject copiesParent, OutlineNode parentOutline)
		{
			// With internal binding, the resolver has already copied each cell's content through
			// AddDataBindingCopy, so the base pass over children is skipped.
			if ((DataBindingMode & DataBindingModeEnum.Internal) == 0)
				base.ResolveChildrenDataBinding(copiesParent, parentOutline);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected override C1DataBinding GetDataBindingForChild(RenderObject child)
		{
			// For cell content, a column group's binding takes precedence over a row group's.
			// Children outside cells, or cells covered by neither, fall back to the base.
			if (child.TableCellInt == null)
				return base.GetDataBindingForChild(child);

			C1DataBinding result = ColGroups.GetDataBinding(child.TableCellInt.Col);

			if (result != null)
				return result;

			result = RowGroups.GetDataBinding(child.TableCellInt.Row);

			if (result != null)
				return result;

			return base.GetDataBindingForChild(child);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected override void InternalResetLayoutDimensions(RefDim dimensions)
		{
			// Clears every table-specific "resolved" flag so that grid lines, columns, rows and
			// both header kinds are worked out again on the next layout.
			base.InternalResetLayoutDimensions(dimensions);

			TableResolvedInfo resInfo = ResolvedInfo;

			resInfo.GridLinesResolved = false;
			resInfo.ColsResolved = false;
			resInfo.RowsResolved = false;
			resInfo.VertHeadersResolved = false;
			resInfo.HorzHeadersResolved = false;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected internal override int GetApproximateCountOfFragmentsToProcess()
		{
			// Estimates how many fragments the table will need. It takes the average number of
			// rows per existing fragment and divides the main fragment's rows by it, rounding up.
			// For example, fragments of 10 and 20 rows average 15, so a main fragment of 40 rows
			// gives 40/15 = 2 remainder 10, which is 3. If the existing fragments hold no rows, it
			// returns 1.
			int sumCountOfFragments = 0;

			for (int i = 0; i < Fragments.Count; i++)
				sumCountOfFragments += ((RenderTableFragment)(Fragments[i])).RowsOrdinals.Length;

			int countOfFragmetsToProcess = ((RenderTableFragment)MainFragment).RowsOrdinals.Length;

			if (sumCountOfFragments == 0)
				return 1;

			sumCountOfFragments /= Fragments.Count;

			int result = countOfFragmetsToProcess / sumCountOfFragments;

			if ((countOfFragmetsToProcess % sumCountOfFragments) != 0)
				result++;

			return result;
		}
		#endregion 

		#region private methods

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		private void AnalyseVectorsForRepeatedGridLines(bool tableRepeatGridLines, ThreeStateEnum cellRepeatGridLines, int cellStart, int cellEnd, List<int> vectors)
		{
			if (tableRepeatGridLines)
			{
				if (cellRepeatGridLines == ThreeStateEnum.False)
				{
					for (int j = cellStart; j <= cellEnd; j++)
						if (!vectors.Contains(j))
							vectors.Add(j);
				}
			}
			else
			{
				if (cellRepeatGridLines == ThreeStateEnum.True)
				{
					for (int j = cellStart; j <= cellEnd; j++)
						if (!vectors.Contains(j))
							vectors.Add(j);
				}
			}
		}
		#endregion

		#region internal mem

		internal override FragmentResolvedInfo CreateResolvedInfo()
		{
			// The ResolvedInfo property casts to TableResolvedInfo, so this override must keep
			// returning that type.
			return new TableResolvedInfo();
		}

		/// <summary>
		/// Asks each fragment in order and stops at the first one that reports the range. On
		/// success it sets rf, x and size; with no fragments, or no match, it returns false and
		/// leaves them unchanged. The row and cell-bounds lookups below work the same way.
		/// </summary>
		internal bool GetColRangePosition(int colNo, int colCount, ref RenderTableFragment rf, ref double x, ref double size)
		{
			if (!HasFragments)
				return false;

			foreach (RenderTableFragment curRF in Fragments)
			{
				if (curRF.GetColRangePosition(colNo, colCount, ref x, ref size))
				{
					rf = curRF;
					return true;
				}
			}
			return false;
		}

		internal bool GetRowRangePosition(int rowNo, int rowCount, ref RenderTableFragment rf, ref double y, ref double size)
		{
			if (!HasFragments)
				return false;

			foreach (RenderTableFragment curRF in Fragments)
			{
				if (curRF.GetRowRangePosition(rowNo, rowCount, ref y, ref size))
				{
					rf = curRF;
					return true;
				}
			}

			return false;
		}

		internal bool GetCellRangeBounds(int colNo, int rowNo, int colCount, int rowCount, ref RenderTableFragment rf, ref RectangleD bounds)
		{
			if (!HasFragments)
				return false;

			foreach (RenderTableFragment curRF in Fragments)
			{
				if (curRF.GetCellRangeBounds(colNo, rowNo, colCount, rowCount, ref bounds))
				{
					rf = curRF;
					return true;
				}
			}

			return false;
		}

		internal TableResolvedInfo ResolvedInfo
		{
			get { return (TableResolvedInfo)base.ResolvedInfo; }
		}

		public override DataBindingModeEnum DataBindingMode
		{
			get
			{
				// Reports Internal when either group collection is bound, or when any child
				// carries the Internal bit. The result is always combined with the base mode.
				DataBindingModeEnum result = DataBindingModeEnum.None;

				if ((ColGroups.DataBindingMode != DataBindingModeEnum.None) ||
					(RowGroups.DataBindingMode != DataBindingModeEnum.None))
					result = DataBindingModeEnum.Internal;
				else
					if (HasChildren)
				{
					foreach (RenderObject child in Children)
					{
						if ((child.DataBindingMode & DataBindingModeEnum.Internal) != 0)
						{
							result = DataBindingModeEnum.Internal;
							break;
						}
					}
				}

				return result | base.DataBindingMode;
			}
		}
		#endregion

		#region DataBindingResolver

		/// <summary>
		/// Expands a bound table into a new one. Rows and columns are first split into trees of
		/// vectors. Vectors are then written row-major into Result, while CurrentRow and CurrentCol
		/// track the next free position there.
		/// </summary>
		private class DataBindingResolver
		{
			/// <summary>
			/// A run of Count consecutive original positions starting at Position. Group is null
			/// for a plain run. Children holds the nested runs inside a group, and Parent is the
			/// vector that owns the list this one sits in, or null at the top level.
			/// </summary>
			public class Vector
			{
				public int Position;
				public int Count;
				public TableVectorGroup Group;
				public VectorList Children;
				public VectorList Owner;

				public List<RenderObject> RenderObjects;

				public Vector()
				{
					Children = new VectorList(this);
					RenderObjects = new List<RenderObject>();
				}

				public Vector Parent
				{
					get
					{
						if (Owner != null)
							return Owner.Owner;
						return null;
					}
				}
			}

			public class VectorList : List<Vector>
			{
				public Vector Owner;

				public VectorList(Vector owner) : base()
				{
					Owner = owner;
				}

				private Vector AddVector(int position, int count, TableVectorGroup group)
				{
					Vector result = new Vector();

					result.Position = position;
					result.Count = count;
					result.Owner = this;
					result.Group = group;

					Add(result);
					return result;
				}

				/// <summary>
				/// Splits startPosition..endPosition into vectors. Each group that lies wholly
				/// inside the range and whose parent is parentGroup gets a group vector, with a
				/// plain run for any gap before it. Groups are taken in collection order, while i
				/// marks the first position not yet covered. For example, range 0–9 with a
				/// top-level group on 3–5 gives plain 0–2, group 3–5 and plain 6–9.
				/// </summary>
				public void Prepare(int startPosition, int endPosition, TableVectorGroupCollection groups, TableVectorGroup parentGroup)
				{
					int i = startPosition;

					for (int i1 = 0; i1 < groups.Count; i1++)
					{
						TableVectorGroup group = groups[i1];

						if ((group.Position >= startPosition) &&
							(group.LastPosition <= endPosition) &&
							(group.GetParent() == parentGroup))
						{
							if (group.Position > i)
								AddVector(i, group.Position - i, null);

							Vector newVector = AddVector(group.Position, group.Count, group);

							// Recursing with the group as parent means a group with no nested
							// groups gets a single plain child covering its whole range. A group's
							// content is always written through its Children.
							newVector.Children.Prepare(group.Position, group.LastPosition, groups, group);

							i = group.LastPosition + 1;
						}
					}

					if (i <= endPosition)
						AddVector(i, endPosition - i + 1, null);
				}
			}

			/// <summary>
			/// Original is the source table and Result the expanded copy. MaxCurrentCol is the
			/// furthest column reached, MaxCellsCol and MaxCellsRow are the highest indices where a
			/// cell was written, ProcessedCols lists result columns whose settings were already
			/// copied, and UserCellGroups maps each source user group to its copy.
			/// </summary>
			public RenderTable Original;
			public RenderTable Result;

			public VectorList Rows;
			public VectorList Cols;

			public int CurrentRow;
			public int CurrentCol;
			public int MaxCurrentCol;
			public int MaxCellsCol;
			public int MaxCellsRow;

			public List<int> ProcessedCols;

			public Dictionary<UserCellGroup, UserCellGroup> UserCellGroups;

			public DataBindingResolver(RenderTable original)
			{
				Original = original;
				Rows = new VectorList(null);
				Cols = new VectorList(null);

				ProcessedCols = new List<int>();

				UserCellGroups = new Dictionary<UserCellGroup, UserCellGroup>();
			}

			private void WriteRowVectors(VectorList rows, OutlineNode parentOutline)
			{
				foreach (Vector vec in rows)
				{
					if (vec.Group == null)
						WriteRow(vec, parentOutline);
					else
						GenerateRowGroup(vec, parentOutline);
				}
			}

			private void WriteColVectors(Vector row, VectorList cols, OutlineNode parentOutline)
			{
				foreach (Vector vec in cols)
				{
					if (vec.Group == null)
						WriteCol(row, vec, parentOutline);
					else
						GenerateColGroup(row, vec, parentOutline);
				}
			}

			/// <summary>
			/// Group-running aggregates are reset when they use this binding or one of its child
			/// bindings. Document-running aggregates are reset when any of the group's cell objects
			/// contains them.
			/// </summary>
			private void ResetLinkedAggregates(C1DataBinding dataBinding, List<RenderObject> renderObjects)
			{
				foreach (Aggregate aggregate in dataBinding.Document.DataSchema.Aggregates)
				{
					switch (aggregate.Running)
					{
						case RunningEnum.Group:
							if ((aggregate.DataBinding == dataBinding) || dataBinding.IsParentFor(aggregate.DataBinding))
								aggregate.ResetValue();
							break;
						case RunningEnum.Document:
							foreach (RenderObject renderObject in renderObjects)
							{
								if (renderObject.ChildrenContainsAggregate(aggregate))
									aggregate.ResetValue();
							}
							break;
					}
				}
			}

			/// <summary>
			/// Writes a column group inside one row vector. With List binding, the group's child
			/// vectors are written once per data record, so 2 columns over 3 records take 6 result
			/// columns. Without it, they are written once. Afterwards a column group covering every
			/// result column written here gets the source group's settings.
			/// </summary>
			private void GenerateColGroup(Vector row, Vector col, OutlineNode parentOutline)
			{
				int start = CurrentCol;

				DataBindingModeEnum mode = col.Group.DataBindingMode;

				if ((mode & DataBindingModeEnum.List) != 0)
				{
					IDataHandler dataHandler = col.Group.DataBinding.DataHandler;

					try
					{
						// Collects content objects from every original cell in the row-by-column
						// block, so aggregate resets can find the aggregates they contain.
						List<RenderObject> renderObjects = new List<RenderObject>();

						for (int r = 0; r < row.Count; r++)
						{
							for (int c = 0; c < col.Count; c++)
							{
								TableCell cell = Original.Cells.FindCell(row.Position + r, col.Position + c);

								if ((cell != null) && (cell.RenderObject != null))
									renderObjects.Add(cell.RenderObject);
							}
						}

						dataHandler.BeginDataEnumeration();

						bool first = true;
						while (dataHandler.MoveNext())
						{
							// Aggregates are reset between records but not before the first one.
							if (!first)
								ResetLinkedAggregates(col.Group.DataBinding, renderObjects);
							first = false;

							OutlineNode outline = col.Group.DataBinding.CreateOutline(parentOutline);

							int start1 = CurrentCol;
							WriteColVectors(row, col.Children, (outline == null) ? parentOutline : outline);
							// Points the outline entry at the first result column written for this
							// record.
							if (outline != null)
								outline.Location = Result.Cols[start1];
						}
					}
					finally
					{
						// The finally block ends the enumeration even if writing a record throws.
						dataHandler.EndDataEnumeration();
					}
				}
				else
				{
					WriteColVectors(row, col.Children, parentOutline);
				}

				TableVectorGroup newGroup = Result.ColGroups[start, CurrentCol - start];

				newGroup.AssignFrom(col.Group);
			}

			/// <summary>
			/// Row counterpart of GenerateColGroup. Collected cells span every original column of
			/// the group's rows, and a result group is created only when at least one row was
			/// written, so a binding with no records leaves no group.
			/// </summary>
			private void GenerateRowGroup(Vector row, OutlineNode parentOutline)
			{
				int start = CurrentRow;

				DataBindingModeEnum mode = row.Group.DataBindingMode;

				if ((mode & DataBindingModeEnum.List) != 0)
				{
					IDataHandler dataHandler = row.Group.DataBinding.DataHandler;

					try
					{
						List<RenderObject> renderObjects = new List<RenderObject>();

						int colCount = Original.Cols.Count;
						for (int r = 0; r < row.Count; r++)
						{
							for (int c = 0; c < colCount; c++)
							{
								TableCell cell = Original.Cells.FindCell(row.Position + r, c);

								if ((cell != null) && (cell.RenderObject != null))
									renderObjects.Add(cell.RenderObject);
							}
						}

						dataHandler.BeginDataEnumeration();

						bool first = true;
						while (dataHandler.MoveNext())
						{
							if (!first)
								ResetLinkedAggregates(row.Group.DataBinding, renderObjects);
							first = false;

							OutlineNode outline = row.Group.DataBinding.CreateOutline(parentOutline);

							int start1 = CurrentRow;
							WriteRowVectors(row.Children, (outline == null) ? parentOutline : outline);
							if (outline != null)
								outline.Location = Result.Rows[start1];
						}
					}
					finally
					{
						dataHandler.EndDataEnumeration();
					}
				}
				else
				{
					WriteRowVectors(row.Children, parentOutline);
				}

				if (CurrentRow > start)
				{
					TableVectorGroup newGroup = Result.RowGroups[start, CurrentRow - start];

					newGroup.AssignFrom(row.Group);
				}
			}

			/// <summary>
			/// Copies each existing original cell in the block to the same offset from (CurrentRow,
			/// CurrentCol) in Result. Positions without a source cell create nothing. A warning is
			/// added when the cell's own content has List binding, and the content is then copied
			/// into the new cell.
			/// </summary>
			private void WriteCells(int row, int col, int rowCount, int colCount, OutlineNode parentOutline)
			{
				for (int r = 0; r < rowCount; r++)
				{
					for (int c = 0; c < colCount; c++)
					{
						TableCell cell = Original.Cells.FindCell(row + r, col + c);

						if (cell == null)
							continue;

						MaxCellsCol = Math.Max(MaxCellsCol, c + CurrentCol);
						MaxCellsRow = Math.Max(MaxCellsRow, r + CurrentRow);

						TableCell newCell = Result.Cells[r + CurrentRow, c + CurrentCol];

						newCell.AssignFrom(cell, false, false, false, true);

						if (cell.RenderObject != null)
						{
							if ((cell.RenderObject.DataBindingMode & DataBindingModeEnum.List) != 0)
								Original.Document.AddWarning(GenerateErrorEnum.DataBinding, cell.RenderObject, Strings.RenderObject.Errors.DataBindingInCell);

							cell.RenderObject.AddDataBindingCopy(null, newCell, parentOutline);
						}
					}
				}
			}

			/// <summary>
			/// Copies the parts of user cell groups that overlap this block into Result. Each
			/// overlap is clipped to the block and shifted by (CurrentCol - col, CurrentRow - row).
			/// The first overlap of a source group creates its copy, and later ones reuse it
			/// through the dictionary.
			/// </summary>
			private void WriteUserCellGroups(int row, int col, int rowCount, int colCount)
			{
				Rectangle rect = new Rectangle(col, row, colCount, rowCount);

				foreach (UserCellGroup group in Original.UserCellGroups)
				{
					for (int rc = 0; rc < group.Ranges.Length; rc++)
					{
						if (group.Ranges[rc].IntersectsWith(rect))
						{
							UserCellGroup newGroup;

							if (UserCellGroups.ContainsKey(group))
							{
								newGroup = UserCellGroups[group];
							}
							else
							{
								newGroup = new UserCellGroup();
								newGroup.AssignFrom(group);
								UserCellGroups.Add(group, newGroup);
								Result.UserCellGroups.Add(newGroup);
							}

							Rectangle tRect = Rectangle.Intersect(rect, group.Ranges[rc]);
							tRect.Offset(CurrentCol - col, CurrentRow - row);

							// Tries to join the new piece with an existing range that has the same
							// width and touches it above or below, or the same height and touches
							// it left or right. For example, (1,6,2,1) followed by (1,7,2,1)
							// becomes (1,6,2,2).
							if (newGroup.Ranges != null)
							{
								bool merged = false;

								for (int t = 0; t < newGroup.Ranges.Length && !merged; t++)
								{
									if (newGroup.Ranges[t].Width == tRect.Width)
									{
										// Ranges is an array of Rectangle structs, so assigning
										// through the index changes the stored rectangle in place.
										if (newGroup.Ranges[t].Y == tRect.Bottom)
										{
											newGroup.Ranges[t].Y -= tRect.Height;
											newGroup.Ranges[t].Height += tRect.Height;
											merged = true;
										}
										else if (newGroup.Ranges[t].Bottom == tRect.Top)
										{
											newGroup.Ranges[t].Height += tRect.Height;
											merged = true;
										}
									}
									if (!merged && newGroup.Ranges[t].Height == tRect.Height)
									{
										if (newGroup.Ranges[t].X == tRect.Right)
										{
											newGroup.Ranges[t].X -= tRect.Width;
											newGroup.Ranges[t].Width += tRect.Width;
											merged = true;
										}
										else if (newGroup.Ranges[t].Right == tRect.Left)
										{
											newGroup.Ranges[t].Width += tRect.Width;
											merged = true;
										}
									}
								}

								// After a merge, this piece is done and the next range of this
								// original group is processed.
								if (merged)
									continue;

								// Array.Resize makes a new array, so it is stored back through
								// RangesInt before the new last slot is filled below.
								Rectangle[] ranges = newGroup.Ranges;
								Array.Resize(ref ranges, ranges.Length + 1);
								newGroup.RangesInt = ranges;
							}
							else
							{
								newGroup.RangesInt = new Rectangle[1];
							}
							newGroup.Ranges[newGroup.Ranges.Length - 1] = tRect;
						}
					}
				}
			}

			private void WriteCol(Vector row, Vector col, OutlineNode parentOutline)
			{
				// Cells and user group pieces are written before CurrentCol moves, because both
				// use it as the target offset.
				WriteCells(row.Position, col.Position, row.Count, col.Count, parentOutline);

				WriteUserCellGroups(row.Position, col.Position, row.Count, col.Count);

				// Because WriteRow reruns the column layout for every row vector, the same result
				// column is reached repeatedly. ProcessedCols makes sure a column's settings are
				// copied only the first time.
				for (int i = 0; i < col.Count; i++)
					if (!ProcessedCols.Contains(CurrentCol + i))
					{
						ProcessedCols.Add(CurrentCol + i);
						TableCol curCol = Original.Cols.FindCol(col.Position + i);
						if (curCol != null)
							Result.Cols[CurrentCol + i].AssignFrom(curCol);
					}

				CurrentCol += col.Count;
				MaxCurrentCol = Math.Max(MaxCurrentCol, CurrentCol);
			}

			private void WriteRow(Vector row, OutlineNode parentOutline)
			{
				// Each row vector starts at column 0 and lays out the whole column vector tree
				// again, including repeating bound column groups.
				CurrentCol = 0;
				WriteColVectors(row, Cols, parentOutline);

				for (int i = 0; i < row.Count; i++)
				{
					TableRow curRow = Original.Rows.FindRow(row.Position + i);

					if (curRow != null)
						Result.Rows[CurrentRow + i].AssignFrom(curRow);
				}

				// CurrentRow advances only after the columns are written, so every cell of this
				// row vector shares the same row offset.
				CurrentRow += row.Count;
			}

			public void Resolve(OutlineNode parentOutline)
			{
				int rowCount = Original.Rows.Count;
				int colCount = Original.Cols.Count;

				// Vectors cover positions 0 through Count - 1 of the original table. With zero
				// rows or columns, the range is empty and Prepare adds nothing.
				Rows.Prepare(0, rowCount - 1, Original.RowGroups, null);

				Cols.Prepare(0, colCount - 1, Original.ColGroups, null);

				Result = new RenderTable(Original.Document);
				// Copies table settings only, with no elements, name, style, binding, children or
				// anchors, because the writing pass below rebuilds the content.
				Result.AssignFrom(Original, false, false, false, true, false, false, false);
				
				WriteRowVectors(Rows, parentOutline);
				// Extends Result when trailing columns or rows received no cells. For example,
				// MaxCurrentCol 8 with the last cell in column 5 sets the column count to 8.
				if (MaxCurrentCol > MaxCellsCol + 1)
					Result.Cols.Count = MaxCurrentCol;

				if (CurrentRow > MaxCellsRow + 1)
					Result.Rows.Count = CurrentRow;
			}
		}
		#endregion
	}
}
