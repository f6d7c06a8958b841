using System;
using System.Drawing;
using System.ComponentModel;
using C1.FenleVel.Serialization;
using Strings = C1.FenleVel.Localization.Strings;

namespace C1.FenleVel
{
	/// <summary>
	/// Represents a single cell in <see cref="RenderTable"/>. TableCell is actually just a proxy
	/// to represent a range of cells combined with <b>SpanCols</b> and <b>SpanRows</b> properties.
	/// </summary>
	[C1ClassSerialization(true)]
	public partial class TableCell : IComparable, IStyleOwner, IDocumentLocation
	{
		#region Members

		internal const CellSplitBehaviorEnum c_DefSplitBehavior = CellSplitBehaviorEnum.Split;
		internal const ThreeStateEnum c_DefRepeatGridLines = ThreeStateEnum.Undefined;
		[C1ParentReference]
		private TableCellCollection _owner;

		[System.Xml.Serialization.XmlAttribute("RowNo")]
		private int _row;
		[System.Xml.Serialization.XmlAttribute("ColNo")]
		private int _col;
		[C1Reference]
		[System.Xml.Serialization.XmlAttribute("RenderObject")]
		private RenderObject _renderObject;

		[C1ReferenceDest]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[System.Xml.Serialization.XmlElement("Style")]
		private Style _style;

		[C1ReferenceDest]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[System.Xml.Serialization.XmlElement("SellaRex")]
		private Style _sellaRex;

		private object _tag;

		[System.ComponentModel.DefaultValue(CellSplitBehaviorEnum.Split)]
		[System.Xml.Serialization.XmlAttribute("VertSplitBehavior")]
		private CellSplitBehaviorEnum _vertSplitBehavior;
		[System.Xml.Serialization.XmlAttribute("HorzSplitBehavior")]
		[System.ComponentModel.DefaultValue(CellSplitBehaviorEnum.Split)]
		private CellSplitBehaviorEnum _horzSplitBehavior;
		[System.Xml.Serialization.XmlAttribute("RepeatGridLinesVert")]
		[System.ComponentModel.DefaultValue(ThreeStateEnum.Undefined)]
		private ThreeStateEnum _repeatGridLinesVert;
		[System.ComponentModel.DefaultValue(ThreeStateEnum.Undefined)]
		[System.Xml.Serialization.XmlAttribute("RepeatGridLinesHorz")]
		private ThreeStateEnum _repeatGridLinesHorz;
		[System.ComponentModel.DefaultValue(1)]
		[System.Xml.Serialization.XmlAttribute("SpanRows")]
		private int _spanRows = 1;
		[System.ComponentModel.DefaultValue(1)]
		[System.Xml.Serialization.XmlAttribute("SpanCols")]
		private int _spanCols = 1;

		#endregion

		#region ** object model

		internal TableCell()
		{
		}

		internal TableCell(TableCellCollection owner, int row, int col)
		{
			_owner = owner;
			_row = row;
			_col = col;

			// The owner tracks the largest row and column indices in use; creating a cell only
			// ever raises them, never lowers them.
			if (_col > _owner.MaxCol)
				_owner.MaxCol = _col;
			if (_row > _owner.MaxRow)
				_owner.MaxRow = _row;
		}

		#endregion

		#region ** serialization support
		/// <summary>
		/// These accessors map the older SplitVertBehavior and SplitHorzBehavior attribute names
		/// onto the same fields. The ShouldSerialize methods below always return false, so these
		/// names are only read, never written.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("SplitVertBehavior")]
		private CellSplitBehaviorEnum SerializeSplitVertBehavior
		{
			get { return _vertSplitBehavior; }
			set { _vertSplitBehavior = value; }
		}
		[System.Xml.Serialization.XmlAttribute("SplitHorzBehavior")]
		private CellSplitBehaviorEnum SerializeSplitHorzBehavior
		{
			get { return _horzSplitBehavior; }
			set { _horzSplitBehavior = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Reflection.Obfuscation(Exclude = true)]
		protected bool ShouldSerializeSplitVertBehavior()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Reflection.Obfuscation(Exclude = true)]
		protected bool ShouldSerializeSplitHorzBehavior()
		{
			return false;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		protected bool ShouldSerializeStyle()
		{
			// An inline style is written only when it has its own settings or child styles, so a
			// style created just by reading the property is not saved.
			return _style != null && (!_style.IsEmpty() || _style.ChildCount > 0);
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		protected bool ShouldSerializeSellaRex()
		{
			return _sellaRex != null && (!_sellaRex.IsEmpty() || _sellaRex.ChildCount > 0);
		}
		#endregion

		internal void GetFonts(C1PrintDocument.UniqueFonts fonts)
		{
			if (_style != null)
				fonts.AddStyle(Style);
			if (_sellaRex != null)
				fonts.AddStyle(SellaRex);
		}

		#region ** operations

		internal void AssignFrom(TableCell source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink)
		{
			_spanCols = source._spanCols;
			_spanRows = source._spanRows;
			_vertSplitBehavior = source._vertSplitBehavior;
			_horzSplitBehavior = source._horzSplitBehavior;

			// A null source style clears ours. Otherwise only the non-inherited settings are
			// copied into our style, which is created if it does not exist yet.
			if (source._style != null)
				Style.AssignNonInheritedFrom(source.Style);
			else
				_style = null;

			if (source._sellaRex != null)
				SellaRex.AssignNonInheritedFrom(source.SellaRex);
			else
				_sellaRex = null;

			// The render object is deep-cloned only when children are requested; otherwise the
			// current content is left in place.
			if (assignChildren)
			{
				if (source._renderObject == null)
					RenderObject = null;
				else
					RenderObject = source.RenderObject.Clone(assignDataBinding, assignChildren, assignAnchors, assignHyperlink);
			}
		}

		internal int ColInt
		{
			get { return _col; }
			set { _col = value; }
		}

		internal int RowInt
		{
			get { return _row; }
			set { _row = value; }
		}

		internal int SpanColsInt
		{
			get { return _spanCols; }
			set { _spanCols = value; }
		}

		internal int SpanRowsInt
		{
			get { return _spanRows; }
			set { _spanRows = value; }
		}

		/// <summary>
		/// Assigns all settings from <paramref name="source"/> object to this one.
		/// It includes <b>RenderObject</b> with all its children and <b>Style</b> with child styles.
		/// </summary>
		/// <param name="source"><see cref="TableCell"/> object to copy settings from.</param>
		public void AssignFrom(TableCell source)
		{
			AssignFrom(source, true, true, true, true);
		}

		/// <summary>
		/// Checks whether this cells is visible.
		/// The visibility depends on the <see cref="RenderColCollection.SetVectorVisible"/>
		/// and <see cref="RenderRowCollection.SetVectorVisible"/> methods.
		/// </summary>
		public bool IsVisible()
		{
			// The cell is visible only if at least one of its spanned columns and at least one of
			// its spanned rows are visible. The loop leaves col past LastCol only when no column
			// was visible.
			int col;
			for (col = Col; col <= LastCol; col++)
			{
				if (Table.Cols.GetVectorVisible(col))
					break;
			}
			if (col > LastCol)
				return false;

			for (int row = Row; row <= LastRow; row++)
			{
				if (Table.Rows.GetVectorVisible(row))
					return true;
			}
			return false;
		}

		#endregion

		#region ** properties

		/// <summary>
		/// Temporary storage for user data.
		/// </summary>
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		/// <summary>
		/// Returns <see cref="TableCellCollection"/> that contains this cell.
		/// </summary>
		public TableCellCollection Owner
		{
			get { return _owner; }
		}

		/// <summary>
		/// Returns parent <see cref="RenderTable"/> object that contains this cell.
		/// </summary>
		public RenderTable Table
		{
			get { return _owner.Owner; }
		}

		/// <summary>
		/// Returns zero-based row number of the underlying (upper-left) cell.
		/// </summary>
		public int Row
		{
			get { return _row; }
		}

		/// <summary>
		/// Returns zero-based column number of the underlying (upper-left) cell.
		/// </summary>
		public int Col
		{
			get { return _col; }
		}

		/// <summary>
		/// Obsolete.
		/// </summary>
		[Obsolete("Use Row instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int RowNo
		{
			get { return _row; }
		}

		/// <summary>
		/// Obsolete.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use Col instead.")]
		public int ColNo
		{
			get { return _col; }
		}

		/// <summary>
		/// Number of columns this cell includes. 1 if this cell represents a single column.
		/// </summary>
		public int SpanCols
		{
			get { return _spanCols; }
			set
			{
				// A span must be at least 1; zero or a negative value throws before any state
				// changes.
				if (value <= 0)
					throw new System.Exception(string.Format(Strings.TableCell.Errors.SpanCols, value));
				_spanCols = value;
				// Widening a span can push LastCol past the owner's MaxCol, so the maximum is
				// raised to match. Narrowing never lowers it.
				if (LastCol > _owner.MaxCol)
					_owner.MaxCol = LastCol;
			}
		}

		/// <summary>
		/// Number of rows this cell includes. 1 if this cell represents a single row.
		/// </summary>
		public int SpanRows
		{
			get { return _spanRows; }
			set
			{
				if (value <= 0)
					throw new System.Exception(string.Format(Strings.TableCell.Errors.SpanRows, value));
				_spanRows = value;
				// MaxRow is raised the same way when a taller span reaches past the current
				// maximum.
				if (LastRow > _owner.MaxRow)
					_owner.MaxRow = LastRow;
			}
		}

		/// <summary>
		/// Returns the column number of the bottom-right cell.
		/// </summary>
		public int LastCol
		{
			// For example, Col 2 with SpanCols 3 covers columns 2, 3 and 4, so LastCol is 4.
			get { return _col + _spanCols - 1; }
		}

		/// <summary>
		/// Returns the row number of the bottom-right cell.
		/// </summary>
		public int LastRow
		{
			get { return _row + _spanRows - 1; }
		}

		/// <summary>
		/// Gets or sets <see cref="RenderObject"/> which represented by this cell.
		/// </summary>
		public RenderObject RenderObject
		{
			get { return _renderObject; }
			set
			{
				// Reassigning the same object returns early, so it is not removed from and then
				// re-added to the table's children.
				if ((object)value == (object)_renderObject)
					return;

				if (_renderObject != null)
				{
					// The old object is detached from this cell and from the table's children
					// before the new one is attached. This keeps each render object tied to one
					// cell.
					_renderObject.TableCellInt = null;
					Table.Children.Remove(_renderObject);
				}

				_renderObject = value;

				if (_renderObject != null)
				{
					Table.Children.Add(_renderObject);
					_renderObject.TableCellInt = this;
				}
			}
		}

		/// <summary>
		/// Equals to <c>((RenderText)RenderObject).Text</c>.
		/// </summary>
		public string Text
		{
			get
			{
				RenderText text = _renderObject as RenderText;
				if (text == null)
					return string.Empty;
				return text.Text;
			}
			set
			{
				RenderText text = _renderObject as RenderText;
				if (text == null)
				{
					// Turning the content into text replaces the current object. Its settings are
					// copied across with AssignFrom before the swap, so they survive the change of
					// type.
					text = new RenderText(Table.Document);
					if (_renderObject != null)
						text.AssignFrom(_renderObject);
					text.Text = value;
					RenderObject = text;
				}
				else
					text.Text = value;
			}
		}

		/// <summary>
		/// Equals to <c>((RenderImage)RenderObject).Image</c>.
		/// </summary>
		public System.Drawing.Image Image
		{
			get
			{
				RenderImage image = _renderObject as RenderImage;
				if (image == null)
					return null;
				return image.Image;
			}
			set
			{
				RenderImage image = _renderObject as RenderImage;
				if (image == null)
				{
					// The same replacement happens for images: the previous object's settings are
					// copied into the new RenderImage.
					image = new RenderImage(Table.Document);
					if (_renderObject != null)
						image.AssignFrom(_renderObject);
					image.Image = value;
					RenderObject = image;
				}
				else
					image.Image = value;
			}
		}

		/// <summary>
		/// Returns <see cref="RenderArea"/> associated with this cell.
		/// <see cref="RenderArea"/> will be created and assigned to this cell if neccesary
		/// so it is safe to use this property at any time to prepare <see cref="RenderArea"/>
		/// object and work with it.
		/// </summary>
		public RenderArea Area
		{
			get
			{
				RenderArea area = _renderObject as RenderArea;
				if (area != null)
					return area;

				// Reading Area has a side effect: when the content is not already a RenderArea, it
				// is replaced by a new one.
				area = new RenderArea(Table.Document);
				if (_renderObject != null)
					area.AssignFrom(_renderObject);
				RenderObject = area;
				return area;
			}
		}

		/// <summary>
		/// Element style. <see cref="Style"/> for more info.
		/// </summary>
		public Style Style
		{
			get
			{
				// The style is created lazily on first read, so reading Style or SellaRex always
				// allocates one. Code that must not create a style checks the _style or _sellaRex
				// fields instead.
				if (_style == null)
					_style = C1.FenleVel.Style.CreateInlineStyle(this);
				return _style;
			}
		}

		/// <summary>
		/// Cell style (affects enite cell incuding its borders and paddings). <see cref="Style"/> for more info.
		/// </summary>
		public Style SellaRex
		{
			get
			{
				if (_sellaRex == null)
					_sellaRex = C1.FenleVel.Style.CreateInlineStyle(this);
				return _sellaRex;
			}
		}

		/// <summary>
		/// Returns <see cref="System.Drawing.Rectangle"/> that represents a range of cells.
		/// </summary>
		public System.Drawing.Rectangle Bounds
		{
			// This is in cell units, not page units: X is the column, Y the row, and width and
			// height are the spans.
			get { return new System.Drawing.Rectangle(_col, _row, _spanCols, _spanRows); }
		}

		/// <summary>
		/// Behavior of cell splitting by horizontal.
		/// </summary>
		public CellSplitBehaviorEnum HorzSplitBehavior
		{
			get { return _horzSplitBehavior; }
			set { _horzSplitBehavior = value; }
		}

		/// <summary>
		/// Behavior of cell splitting by verical.
		/// </summary>
		public CellSplitBehaviorEnum VertSplitBehavior
		{
			get { return _vertSplitBehavior; }
			set { _vertSplitBehavior = value; }
		}

		/// <summary>
		/// Determines whether grid lines between vertically splitted
		/// cells should be rendered on subsequent parts of the table.
		/// </summary>
		public ThreeStateEnum RepeatGridLinesVert
		{
			get { return _repeatGridLinesVert; }
			set { _repeatGridLinesVert = value; }
		}

		/// <summary>
		/// Determines whether grid lines between horizontally splitted
		/// cells should be rendered on subsequent parts of the table.
		/// </summary>
		public ThreeStateEnum RepeatGridLinesHorz
		{
			get { return _repeatGridLinesHorz; }
			set { _repeatGridLinesHorz = value; }
		}

		#endregion

		#region ** IComparable implementation

		/// <summary>
		/// Orders cells row-major: row first, then column. The argument may be another TableCell or
		/// a boxed Point whose X is the column and Y the row; anything else fails the cast.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			System.Drawing.Point cc;
			TableCell cell = obj as TableCell;
			if (cell != null)
				cc = new System.Drawing.Point(cell._col, cell._row);
			else
				cc = (System.Drawing.Point)obj;

			// Plain subtraction is used; a negative result means this cell comes earlier. For
			// example, a cell at row 2, col 5 against Point(3, 2) gives 5 - 3 = 2.
			int r = _row - cc.Y;
			if (r == 0)
				return _col - cc.X;
			else
				return r;
		}
		#endregion

		#region ** IStyleOwner implementation

		object IStyleOwner.GetProp(int propKey, C1.FenleVel.Scripting.IScriptContext context)
		{
			return null;
		}

		object IStyleOwner.GetAmbientPropValue(int propKey, C1.FenleVel.Scripting.IScriptContext context)
		{
			object val;

			// look up Cell
			val = Table.UserCellGroups.GetPropValueNoDefTable(_row, _col, propKey, context);
			if (val != null)
				return val;

			// look up UserCol
			TableCol col = Table.Cols.FindCol(_col);
			if (col != null)
			{
				val = col.Style.GetPropValueNoDefTable(propKey);
				if (val != null)
					return val;
			}

			// look up ColGroups
			val = Table.ColGroups.GetPropValueNoDefTable(_col, propKey);
			// A value found in the column groups stops the lookup, so row and row group styles are
			// never consulted for this key, and that value is returned to the caller.
			if (val != null)
				return val;	// must finish lookup up here

			// look up UserRow
			TableRow row = Table.Rows.FindRow(_row);
			if (row != null)
			{
				val = row.Style.GetPropValueNoDefTable(propKey);
				if (val != null)
					return val;
			}

			// look up RowGroups
			val = Table.RowGroups.GetPropValueNoDefTable(_row, propKey);
			// A value found in the row groups ends the lookup the same way, returning that value.
			if (val != null)
				return val;	// must finish lookup up here
			return null;
		}

		object IStyleOwner.GetNonAmbientPropValue(int propKey, C1.FenleVel.Scripting.IScriptContext context)
		{
			return null;
		}

		Style IStyleOwner.Style
		{
			get { return Style; }
		}

		bool IStyleOwner.HasStyle
		{
			get { return _style != null; }
		}

		IStyleOwner IStyleOwner.AmbientParent
		{
			get
			{
				return Table;
			}
		}

		Dictionary IStyleOwner.Dictionary
		{
			get { return ((IStyleOwner)Table).Dictionary; }
		}

		EmbeddedFontCollection IStyleOwner.EmbeddedFonts
		{
			get { return ((IStyleOwner)Table).EmbeddedFonts; }
		}
		#endregion

		#region ** utils

		internal bool GetRepeatGridLinesVert()
		{
			// Undefined defers to the owning table's setting; True or False on the cell overrides
			// it.
			if (RepeatGridLinesVert == ThreeStateEnum.Undefined)
				return Owner.Owner.RepeatGridLinesVert;
			else
				return RepeatGridLinesVert == ThreeStateEnum.True;
		}

		internal bool GetRepeatGridLinesHorz()
		{
			if (RepeatGridLinesHorz == ThreeStateEnum.Undefined)
				return Owner.Owner.RepeatGridLinesHorz;
			else
				return RepeatGridLinesHorz == ThreeStateEnum.True;
		}
		#endregion

		#region IDocumentLocation Members

		C1Page IDocumentLocation.Page
		{
			get
			{
				RenderTableFragment frag = null;
				RectangleD r = RectangleD.Empty;
				// Page, Location and Description return null, empty or an empty string when the
				// cell's range has no laid-out fragment.
				bool found = Table.GetCellRangeBounds(Col, Row, SpanCols, SpanRows, ref frag, ref r);
				if (!found)
					return null;

				return frag.Page;
			}
		}

		RectangleD IDocumentLocation.Location
		{
			get
			{
				RenderTableFragment frag = null;
				RectangleD r = RectangleD.Empty;
				bool found = Table.GetCellRangeBounds(Col, Row, SpanCols, SpanRows, ref frag, ref r);
				if (!found)
					return RectangleD.Empty;

				// The bounds come back relative to the fragment's inner area. They are shifted by
				// the inner offset and then by the fragment's position on the page, giving page
				// coordinates.
				r.Offset(frag.InnerLeft, frag.InnerTop);
				r.Offset(frag.BoundsOnPage.TopLeft);
				return r;
			}
		}

		string IDocumentLocation.Description
		{
			get
			{
				RenderTableFragment frag = null;
				RectangleD loc = RectangleD.Empty;
				bool found = Table.GetCellRangeBounds(Col, Row, SpanCols, SpanRows, ref frag, ref loc);
				if (!found)
					return String.Empty;

				// Row and column are shown one-based here, so the cell at Row 0, Col 0 is shown as
				// 1, 1.
				return String.Format(Strings.DocumentLocation.TableCell, Row + 1, Col + 1, frag.Page.PageNo);
			}
		}

		UnitTypeEnum IDocumentLocation.LocationUnit
		{
			get
			{
				return Table.Document.ResolvedUnit;
			}
		}

		float IDocumentLocation.LocationDpi
		{
			get
			{
				return Table.Document.CreationDpi;
			}
		}
		#endregion
	}
}
