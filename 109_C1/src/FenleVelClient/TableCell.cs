using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using C1.FenleVelClient;
using C1.FenleVelClient.Util;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient {
	/// <summary>
	/// A cell covers the rectangle from (Row, Col) to (LastRow, LastCol). It keeps its owner's
	/// MaxRow and MaxCol at least as large as its own coordinates whenever it is created or its
	/// span grows.
	/// </summary>
	[C1ClassSerialization(true)]
	internal class TableCell : IComparable, IStyleOwner, IDocumentLocation {

		internal const CellSplitBehaviorEnum DefSplitBehavior = CellSplitBehaviorEnum.Split;
		internal const ThreeStateEnum DefRepeatGridLines = ThreeStateEnum.Undefined;

		/// <summary>
		/// Containing collection.
		/// </summary>
		[C1ParentReference]
		private TableCellCollection			_owner;
		
		/// <summary>
		/// Cell row number.
		/// </summary>
		[XmlAttribute("RowNo")]
		private int							_rowNo;
		
		/// <summary>
		/// Cell column number.
		/// </summary>
		[XmlAttribute("ColNo")]
		private int							_colNo;
		
		/// <summary>
		/// Number of columns the cell spans.
		/// </summary>
		[XmlAttribute("SpanCols")]
		[DefaultValue(1)]
		private int							_spanCols = 1;

		/// <summary>
		/// Number of rows the cell spans.
		/// </summary>
		[XmlAttribute("SpanRows")]
		[DefaultValue(1)]
		private int							_spanRows = 1;

		/// <summary>
		/// Cell rendering.
		/// </summary>
		[XmlAttribute("RenderObject")]
		[C1Reference]
		private RenderObject				_renderObject;
		
		/// <summary>
		/// Cell style.
		/// </summary>
		[XmlElement("Style")]
		[C1ReferenceDest]
		private Style						_style;
		
		/// <summary>
		/// Cell style for inheritance.
		/// </summary>
		[XmlElement("SellaRex")]
		[C1ReferenceDest]
		private Style						_sellaRex;

		/// <summary>
		/// User defined data.
		/// </summary>
		private object						_tag;

		/// <summary>
		/// Vertical splitting behavior.
		/// </summary>
		[XmlAttribute("VertSplitBehavior")]
		[DefaultValue(CellSplitBehaviorEnum.Split)]
		private CellSplitBehaviorEnum		_vertBehavior;

		/// <summary>
		/// Horizontal splitting behavior.
		/// </summary>
		[XmlAttribute("HorzSplitBehavior")]
		[DefaultValue(CellSplitBehaviorEnum.Split)]
		private CellSplitBehaviorEnum		_horzBehavior;

		/// <summary>
		/// Override property.
		/// </summary>
		[XmlAttribute("RepeatGridLinesVert")]
		[DefaultValue(ThreeStateEnum.Undefined)]
		private ThreeStateEnum				_repeatVertical;

		/// <summary>
		/// Override property.
		/// </summary>
		[XmlAttribute("RepeatGridLinesHorz")]
		[DefaultValue(ThreeStateEnum.Undefined)]
		private ThreeStateEnum				_repeatHorizontal;

		/// <summary>
		/// Deserialization only.
		/// </summary>
		internal TableCell() {
		}

		/// <summary>
		/// These properties read the older SplitVertBehavior and SplitHorzBehavior attribute names
		/// into the same fields. Their ShouldSerialize methods return false, so only the newer
		/// names are ever written.
		/// </summary>
		[XmlAttribute("SplitVertBehavior")]
		private CellSplitBehaviorEnum SerializeSplitVertBehavior { get { return _vertBehavior; } set { _vertBehavior = value; } }
		[XmlAttribute("SplitHorzBehavior")]
		private CellSplitBehaviorEnum SerializeSplitHorzBehavior { get { return _horzBehavior; } set { _horzBehavior = value; } }

		protected bool ShouldSerializeSplitVertBehavior() {
			return false;
		}

		protected bool ShouldSerializeSplitHorzBehavior() {
			return false;
		}

		protected bool ShouldSerializeStyle() {
			// A style is saved only when it differs from the default or has children. A style that
			// was created lazily by a getter but never changed is left out.
			return _style != null && (!_style.IsDefault() || _style.ChildCount > 0);
		}

		protected bool ShouldSerializeSellaRex() {
			return _sellaRex != null && (!_sellaRex.IsDefault() || _sellaRex.ChildCount > 0);
		}

		/// <summary>
		/// This registers the styles that already exist, without creating them. Cells that never
		/// touched Style or SellaRex contribute nothing.
		/// </summary>
		internal void InitDependencies(C1PrintDocument.CollectDependenciesEventArgs e) {
			if (_style != null) e.Add(_style);
			if (_sellaRex != null) e.Add(_sellaRex);
		}


		internal TableCell(TableCellCollection owner, int rowNo, int colNo) {
			_owner = owner;
			_rowNo = rowNo;
			_colNo = colNo;
			// MaxCol and MaxRow only ever grow here. Shrinking them requires a full
			// CalcExternalBounds.
			if (_colNo > _owner.MaxCol) _owner.MaxCol = _colNo;
			if (_rowNo > _owner.MaxRow) _owner.MaxRow = _rowNo;
		}

		internal void Assign(TableCell cell, bool assignFormat, bool content, bool assignStyle, bool keepContentObjectsRefs) {
			_spanCols = cell._spanCols;
			_spanRows = cell._spanRows;
			_vertBehavior = cell._vertBehavior;
			_horzBehavior = cell._horzBehavior;
			// The getters create the target style before copying into it. A null source clears the
			// target, so the copy never keeps a stale style.
			if (cell._style != null)     Style.Assign(              cell.Style);     else _style = null;
			if (cell._sellaRex != null) SellaRex.Assign(          cell.SellaRex); else _sellaRex = null;
			// Content is replaced only when the content flag is set. Assigning through
			// RenderObject moves the copy into the table's children and links it back to this
			// cell.
			if (content) if (cell._renderObject == null) RenderObject = null; else RenderObject = cell.RenderObject.Clone(true, content, true, true, true, assignStyle);
		}
		
		/// <summary>
		/// Column number of the leftmost cell in current span.
		/// </summary>
		internal int ColInt { get { return _colNo; } set { _colNo = value; } }

		/// <summary>
		/// Line number of the topmost cell in current span.
		/// </summary>
		internal int RowInt { get { return _rowNo; } set { _rowNo = value; } }

		/// <summary>
		/// Number of columns to span.
		/// </summary>
		internal int SpanColsInt { get { return _spanCols; } set { _spanCols = value; } }
		
		/// <summary>
		/// Number of rows to span.
		/// </summary>
		internal int SpanRowsInt { get { return _spanRows; } set { _spanRows = value; } }
		
		/// <summary>
		/// Copies data from other cell into this cell (including content if flag is specified). 
		/// </summary>
		/// <param name="cell">Cell to copy.</param>
		public void Assign(TableCell cell) {
			Assign(cell, true, true, true, true);
		}
		
		/// <summary>
		/// True if cell has intersection with visible (not hidden) rows and columns.
		/// </summary>
		public bool IsVisible() {
			// Columns are checked first so that a cell whose columns are all hidden returns
			// without scanning its rows. Example: Col 2, SpanCols 3 checks columns 2, 3 and 4.
			bool colVisible = false;
			for (int j = Col; j <= LastCol; j++) {
				if (Table.Cols.GetVectorVisible(j)) { colVisible = true; break; }
			}
			if (!colVisible) return false;
			for (int i = Row; i <= LastRow; i++) {
				if (Table.Rows.GetVectorVisible(i)) return true;
			}
			return false;
		}

		#region User Data

		/// <summary>
		/// User defined data.
		/// </summary>
		public object Tag { get { return _tag; } set { _tag = value; } }
		
		#endregion
		
		#region Public properties

		/// <summary>
		/// Reference to cells container.
		/// </summary>
		public TableCellCollection Owner { get { return _owner; } }
		
		/// <summary>
		/// This cell's table.
		/// </summary>
		public RenderTable Table { get { return _owner.Owner; } }
		
		#region Coords

		/// <summary>
		/// Line number of the topmost cell in current span.
		/// </summary>
		public int Row { get { return _rowNo; } }

		/// <summary>
		/// Column number of the leftmost cell in current span.
		/// </summary>
		public int Col { get { return _colNo; } }

		/// <summary>
		/// Line number of the topmost cell in current span.
		/// <para>Obsolete, use Row instead.</para>
		/// </summary>
		[Obsolete("Obsolete, use Row instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int RowNo { get { return _rowNo; } }

		/// <summary>
		/// Column number of the leftmost cell in current span.
		/// <para>Obsolete, use Col instead.</para>
		/// </summary>
		[Obsolete("Obsolete, use Col instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int ColNo { get { return _colNo; } }
		
		/// <summary>
		/// Number of columns to span.
		/// </summary>
		public int SpanCols { 
			get { return _spanCols; }
			set { 
				// Spans must be at least 1. Zero or a negative value would make LastCol fall
				// before Col.
				if (value <= 0) throw new Exception(string.Format("Value [{0}] is incorrect for RenderCell.SpanCols property it can't be less than 1.", value));
				_spanCols = value;
				// Growing a span can push the cell past the current MaxCol. Shrinking it never
				// lowers MaxCol.
				if (LastCol > _owner.MaxCol) _owner.MaxCol = LastCol;
			}
		}
		
		/// <summary>
		/// Number of rows to span.
		/// </summary>
		public int SpanRows { 
			get { return _spanRows; }
			set {
				// This applies the same rule as SpanCols: a value of 0 or less is rejected before
				// any state changes.
				if (value <= 0) throw new Exception(string.Format("Value [{0}] is incorrect for RenderCell.SpanRows property it can't be less than 1.", value));
				_spanRows = value;
				if (LastRow > _owner.MaxRow) _owner.MaxRow = LastRow;
			}
		}
		
		/// <summary>
		/// Last column the cell spans - Col+SpanCols-1.
		/// </summary>
		public int LastCol { get { return _colNo + _spanCols - 1; } }
		
		/// <summary>
		/// Last row the cell spans - Row+SpanRows-1.
		/// </summary>
		public int LastRow { get { return _rowNo + _spanRows - 1; } }
		#endregion
		
		/// <summary>
		/// RenderObject displayed in cell.
		/// </summary>
		public RenderObject RenderObject {
			get { return _renderObject; }
			set {
				// Setting the object the cell already holds returns early. Otherwise it would be
				// removed from and re-added to the table's children, and its back-link would be
				// cleared.
				if (value == _renderObject) return;
				// The old object is unlinked and detached from the table before the new one is
				// attached. This keeps Table.Children holding only the current content.
				if (_renderObject != null) {
					_renderObject.TableCellInt = null;
					Table.Children.Remove(_renderObject);
				}
				_renderObject = value;
				if (_renderObject != null) {
					Table.Children.Add(_renderObject);
					_renderObject.TableCellInt = this;
				}
			}
		}

		/// <summary>
		/// Text reads as empty when the content is not a RenderText. Setting it replaces other
		/// content with a RenderText that first copies the old object's settings through Assign.
		/// </summary>
		public string Text {
			get {
				RenderText rt = _renderObject as RenderText;
				if (rt == null) return string.Empty;
				return rt.Text;
			}
			set {
				RenderText rt = _renderObject as RenderText;
				// The replacement gets its text before it is attached through RenderObject. As a
				// result, the old object leaves Table.Children and the new one enters it.
				if (rt == null) {
					rt = new RenderText(Table.Document);
					if (_renderObject != null) rt.AssignFrom(_renderObject, true, true, true, true, true, true);
					rt.Text = value;
					RenderObject = rt;
				}
				else rt.Text = value;
			}
		}
		
		/// <summary>
		/// Image of cell, if any.
		/// </summary>
		public Image Image {
			get {
				RenderImage ri = _renderObject as RenderImage;
				if (ri == null) return null;
				return ri.Image;
			}
			set {
				RenderImage ri = _renderObject as RenderImage;
				if (ri == null) {
					// This mirrors Text: non-image content is turned into a RenderImage that
					// carries over the old object's settings.
					ri = new RenderImage(Table.Document);
					if (_renderObject != null) ri.AssignFrom(_renderObject, true, true, true, true, true, true);
					ri.Image = value;
					RenderObject = ri;
				}
				else ri.Image = value;
			}
		}

		/// <summary>
		/// Area of cell, if any.
		/// </summary>
		public RenderArea Area {
			// Unlike Text and Image, merely reading Area replaces any non-area content with a new
			// RenderArea. An empty cell also gets one.
			get {
				RenderArea ra = _renderObject as RenderArea;
				if (ra != null) return ra;
				ra = new RenderArea(Table.Document);
				if (_renderObject != null) ra.AssignFrom(_renderObject, true, true, true, true, true, true);
				RenderObject = ra;
				return ra;
			}
		}
		
		/// <summary>
		/// Style used for rendering, doesn't affect siblings and descendants.
		/// </summary>
		public Style Style {
			get {
				// Style and SellaRex are created on first access. Reading them for display
				// therefore allocates, but ShouldSerializeStyle skips them while they are still
				// default.
				if (_style == null) _style = Style.Create(this);
				return _style;
			}
		}
		
		/// <summary>
		/// Cell-specific settings, affects ancestors and descendants.
		/// </summary>
		public Style SellaRex {
			get {
				if (_sellaRex == null) _sellaRex = Style.Create(this);
				return _sellaRex;
			}
		}

		public Rectangle Bounds {
			// The X coordinate is the column and Y is the row. Example: a cell at row 3, column 1,
			// spanning 2 columns and 1 row gives Rectangle(1, 3, 2, 1).
			get { return new Rectangle(_colNo, _rowNo, _spanCols, _spanRows); }
		}
		
		public CellSplitBehaviorEnum HorzSplitBehavior { get { return _horzBehavior; } set { _horzBehavior = value; } }
		
		public CellSplitBehaviorEnum VertSplitBehavior { get { return _vertBehavior; } set { _vertBehavior = value; } }
		
		public ThreeStateEnum RepeatGridLinesVert { get { return _repeatVertical; } set { _repeatVertical = value; } }
		
		public ThreeStateEnum RepeatGridLinesHorz { get { return _repeatHorizontal; } set { _repeatHorizontal = value; } }
		
		#endregion

		#region IComparable

		/// <summary>
		/// Cells are ordered row first, then column. The argument is either another cell or a Point
		/// whose X is the column and Y is the row, which is how the collection indexer looks cells
		/// up.
		/// </summary>
		int IComparable.CompareTo(object obj) {
			Point p;
			TableCell c = obj as TableCell;
			if (c != null) p = new Point(c._colNo, c._rowNo);
			else p = (Point)obj;
			int n = _rowNo - p.Y;
			if (n == 0) return _colNo - p.X;
			return n;
		}

		#endregion

		#region IStyleOwner

		object	IStyleOwner.GetProp(int styleNo, C1.FenleVelClient.Scripting.IScriptContext context) { return null; }
		/// <summary>
		/// The first value found wins, in this order: user cell groups, then the column, column
		/// groups, the row, and finally row groups. So column settings override row settings.
		/// </summary>
		object	IStyleOwner.GetAmbientPropValue(int styleNo, C1.FenleVelClient.Scripting.IScriptContext context) {
			object o;

			//UserCellGroups
			ArrayList ucgs = this.Table.UserCellGroups.Intersection(_rowNo, _colNo);
			if (ucgs != null) {
				foreach (UserCellGroup ucg in ucgs) {
					o = ucg.Style.GetValue(styleNo);
					if (o != null) return o;
				}
			}

			//TableCols
			TableCol col = Table.Cols.FindCol(_colNo);
			if (col != null) {
				o = col.Style.GetValue(styleNo);
				if (o != null) return o;
			}

			//TableColGroups
			ucgs = this.Table.ColGroups.GetGroupsForPos(_colNo);
			if (ucgs != null) {
				foreach (TableVectorGroup vg in ucgs) {
					o = vg.Style.GetValue(styleNo);
					if (o != null) return o;
				}
			}

			//TableRows
			TableRow row = Table.Rows.FindRow(_rowNo);
			if (row != null) {
				o = row.Style.GetValue(styleNo);
				if (o != null) return o;
			}

			//TableRowGroups
			ucgs = Table.RowGroups.GetGroupsForPos(_rowNo);
			if (ucgs != null) {
				foreach (TableVectorGroup vg in ucgs) {
					o = vg.Style.GetValue(styleNo);
					if (o != null) return o;
				}
			}

			return null;
		}

		object IStyleOwner.GetNonAmbientPropValue(int styleNo, C1.FenleVelClient.Scripting.IScriptContext context) { return null; }
		bool IStyleOwner.HasStyle { get { return _style != null; } }

		Style IStyleOwner.Style { get { return Style; } }
		/// <summary>
		/// Lookups that find nothing in the chain above fall back to the owning table's style.
		/// </summary>
		IStyleOwner IStyleOwner.AmbientParent { get { return Table; } }
		Dictionary IStyleOwner.Dictionary { get { return ((IStyleOwner)Table).Dictionary; } }

		#endregion

	}
}
