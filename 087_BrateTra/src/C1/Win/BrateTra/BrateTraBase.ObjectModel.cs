using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using C1.Util.Win;
using System.IO;
using System.Linq;
using C1.Win.CoditionalFormatting;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// BrateTra displays tabular data in a scrollable window.
	/// </summary>
	public abstract partial class BrateTraBase : C1.Win.BrateTra.Util.BaseControls.ScrollableControl, MultiRow.IFlexGridMultiRow, IGridControl, IFormattableView, IFlexDataGrid, ISupportInitialize
	{
		//--------------------------------------------------------------------------
		#region ** object model

		string BuildSortXml()
		{
			StringBuilder sb = new StringBuilder();
			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
			xmlWriterSettings.Encoding = Encoding.UTF8;
			xmlWriterSettings.NewLineHandling = NewLineHandling.Entitize;
			xmlWriterSettings.OmitXmlDeclaration = true;
			// The result is an XML fragment with no declaration and with newlines entitized. If
			// there is no binder or its list is null, the result is an empty string.
			using (XmlWriter writer = XmlWriter.Create(sb, xmlWriterSettings))
			{
				if (dataBinder != null)
				{
					List<Column> cs = dataBinder.bm_;
					if (cs != null)
					{
						writer.WriteStartElement("ColumnsSort");
						foreach (Column col in cs)
						{
							if (col.Sort != SortFlags.None)
							{
								writer.WriteStartElement("ColumnSort");
								// The stored index is relative to the first scrollable column,
								// which makes it independent of the fixed column count. For
								// example, with Cols.Fixed = 1, a column at Index 3 is written as
								// ColumnIndex 2.
								var index = col.Index - Cols.Fixed;
								writer.WriteAttributeString("ColumnIndex", index.ToString());
								if (!string.IsNullOrEmpty(col.Name))
								{
									writer.WriteAttributeString("ColumnName", col.Name);
								}
								writer.WriteAttributeString("Sort", col.Sort.ToString());
								writer.WriteEndElement();
							}
						}
						writer.WriteEndElement();
					}
				}
			}
			return sb.ToString();
		}

		void ApplySortXml(string a)
		{
			// All sort flags are cleared first. Columns missing from the XML therefore end up
			// unsorted, and an empty string removes all sorting.
			var columns = Cols;
			if (columns != null)
			{
				foreach (Column column in columns)
				{
					column.Sort = SortFlags.None;
				}
			}
			if (string.IsNullOrEmpty(a))
			{
				// With every flag cleared, this sort over all scrollable columns applies the
				// unsorted state.
				Sort(SortFlags.UseColSort, columns.Fixed, columns.Count - 1);
				return;
			}
			if (columns != null)
			{
				XmlReader reader = XmlReader.Create(new StringReader(a));
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element && reader.Name == "ColumnSort")
					{
						string colName = reader.GetAttribute("ColumnName");
						int index = -1;
						string colIndex = reader.GetAttribute("ColumnIndex");
						if (colIndex != null)
						{
							// Adding Cols.Fixed back reverses the offset written by BuildSortXml.
							// A non-numeric index throws a FormatException, and an unknown Sort
							// name makes Enum.Parse throw ArgumentException.
							index = Convert.ToInt32(colIndex) + columns.Fixed;
						}
						SortFlags sort = SortFlags.None;
						string sortStr = reader.GetAttribute("Sort");
						if (sortStr != null)
						{
							sort = (SortFlags)Enum.Parse(typeof(SortFlags), sortStr);
						}

						if (index >= 0)
						{
							Column column = columns[index];
							// When the XML carries a name, the sort is applied only if the column
							// at that index still has the same name. This guards against columns
							// that were reordered after the XML was saved. SortMultiColumn runs
							// either way.
							if (colName != null)
							{
								if (column.Name == colName)
								{
									column.Sort = sort;
								}
							}
							else
							{
								column.Sort = sort;
							}
							SortMultiColumn(index);
						}
					}
				}
				// A single sort over all scrollable rows, keeping groups, is done after every
				// ColumnSort element has been read, not once per element.
				SortWithGroups(SortFlags.UseColSort, Rows.Fixed, Rows.Count - 1, ((IEnumerable<Column>)gridHostValue).Select(x => x.Index), true);
			}
		}

		/// <summary>
		/// Gets the cells that are currently selected in the grid.
		/// <para>In single select mode this property will return all the cells in the current row.</para>
		/// </summary>
		/// <remarks>
		/// <para>This property is read-only. Use the <see cref="IC1FlexBase.Select(CellRange)"/> method to select ranges of cells.</para>
		/// <para>In cell selection mode (the default) there is allways a cell selected. 
		/// This is reflected in the <see cref="CellRange.r1"/> and <see cref="CellRange.c1"/> 
		/// values which are always non-negative. The <see cref="CellRange.r2"/> and <see cref="CellRange.c2"/>
		/// values are -1 if there is just one cell selected. If you select other cells
		/// using code or the mouse you get non-negative values in the <see cref="CellRange.r2"/> and <see cref="CellRange.c2"/> 
		/// properties, which specify the range selected.</para>
		/// <para>Note that the <b>r1</b>, <b>c1</b>, <b>r2</b>, and <b>c2</b> values returned
		/// by the <b>Selection</b> property are normalized, so they make sense. For example, if
		/// a user selects cells by dragging the mouse upward, the value of r1 is less than the 
		/// value of r2. If the user selects a single column range by dragging the mouse to the 
		/// left, the value of c1 is less than the value of c2, and so forth.</para>
		/// </remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual CellRange Selection
		{
			get
			{

				// The returned range is a normalized copy. If there is no selection, a -1,-1 range
				// is returned.
				if (Selection2 != null)
				{
					var r = Selection2.j();
					r.Normalize();
					return r;
				}
				return new CellRange((DataBinder)null, -1, -1);
			}
		}

		/// <summary>
		/// Gets the anchor point of the selection (Row,Col).
		/// </summary>
		/// <remarks>
		/// In cell selection mode, if there's a range of cells selected, the CursorCell property is the cell that is different
		/// from the anchor point (the one that was clicked when the selection started). You can use this property to determine
		/// where the cursor is when the user selects a rectangular range of cells using the mouse or the keyboard.
		/// </remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("CursorCell", "Gets the anchor point of the selection (Row, Col).")]
		public virtual CellRange CursorCell
		{
			get
			{
				// The range is collapsed to its r1, c1 corner, so the result is always a single
				// cell.
				var r = Selection2.j();
				r.r2 = r.r1;
				r.c2 = r.c1;
				return r;
			}
		}

		/// <summary>
		/// Scrolls the grid to bring a cell into view without changing the selection.
		/// </summary>
		/// <remarks>Use this method to display programmatically modified values in a 
		/// cell, or to bring a cell to a specific part of the grid (e.g. to put a cell
		/// in context or near the top).</remarks>
		public virtual void ShowCell(int row, int col)
		{
			HitTestOptions(row, col, true, true);
		}

		/// <summary>
		/// Scrolls the grid to bring a cell into view without changing the selection.
		/// </summary>
		internal void HitTestOptions(int row, int col, bool vert, bool horz)
		{
			// While the control is hidden or updates are suspended, the scroll size may be stale,
			// so it is recomputed before cell rectangles are compared.
			if (!Visible || SuspendCount > 0)
			{
				UpdateScrollSize();
			}

			var rect = ScrollableRectangle;
			var cell = GetCellRectDisplay(row, col);
			// A cell that is already fully inside the scrollable area needs no scrolling.
			if (rect.Contains(cell))
			{
				return;
			}

			// get current & adjusted for each axis
			var newcell = cell;
			var curcell = cell;
			var bounds = base.ClientRectangle;
			int firstrow = Rows.Fixed + Rows.Frozen;
			int firstcol = Cols.Fixed + Cols.Frozen;
			
			// Fixed and frozen columns never scroll, so only columns at or beyond Cols.Fixed +
			// Cols.Frozen are adjusted horizontally. Rows follow the same rule below.
			if (col >= firstcol)
			{
				if (RightToLeft == RightToLeft.Yes)
				{
					// horizontal
					int left = bounds.X;
					if (curcell.X < left)
					{
						curcell.X = left;
					}
					int right = bounds.Right - Cols[firstcol].Left;
					if (curcell.Right > right)
					{
						curcell.X = right - curcell.Width;
					}
				}
				else
				{
					// horizontal
					int right = bounds.Right;
					if (curcell.Right > right)
					{
						// The right edge is pulled back to the client edge first, then the left
						// edge is clamped to the start of the scrollable area. For a cell wider
						// than the view, the left clamp wins, so the cell's start stays visible.
						curcell.X -= curcell.Right - right;
					}
					// When Transposed is set, the axes swap: the horizontal start comes from the
					// first scrollable row and the vertical start from the first scrollable
					// column.
					int left = Transposed ? Rows[firstrow].Top : Cols[firstcol].Left;
					if (curcell.X < left)
					{
						curcell.X = left;
					}
				}
			}
			if (row >= firstrow)
			{
				// vertical
				if (curcell.Bottom > rect.Bottom)
				{
					curcell.Y -= curcell.Bottom - rect.Bottom;
				}
				int top = Transposed ? Cols[firstcol].Left : Rows[firstrow].Top;
				if (curcell.Y < top)
				{
					curcell.Y = top;
				}
			}

			// got new positions, adjust
			if (curcell.X != newcell.X || curcell.Y != newcell.Y)
			{
				Point pt = ScrollPosition;
				// The offset is how far the cell had to move. For example, a cell at X=500 that
				// was clamped to X=300 gives -200. The sign is reversed when cu_ is set.
				int offsetX = cu_ ? newcell.X - curcell.X : curcell.X - newcell.X;
				// With fixed footers, a row whose i flag is set produces no vertical scrolling.
				int offsetY = Footers.Fixed && row >= 0 && (((RowCol)Rows[row]).i) ? 0 : curcell.Y - newcell.Y;
				pt.Offset(offsetX, offsetY);
				// vert and horz choose which axes of the computed position are applied. If both
				// are false, nothing scrolls.
				if (vert && horz)
				{
					ScrollPosition = pt;
				}
				else if (vert)
				{
					ScrollPosition = new Point(ScrollPosition.X, pt.Y);
				}
				else if (horz)
				{
					ScrollPosition = new Point(pt.X, ScrollPosition.Y);
				}
			}
		}

		/// <summary>
		/// Invalidates the grid image, forcing a redraw on the next allocation cycle.
		/// </summary>
		public new void Invalidate()
		{
			if (SuspendCount <= 0)
			{
				base.Invalidate();
			}
		}

		/// <summary>
		/// Same as the <see cref="IC1FlexBase.Invalidate(CellRange)"/> method with a cell range.
		/// </summary>
		/// <param name="row">Row index that denotes the upper left row of the range to redraw.</param>
		/// <param name="col">Column index that denotes the upper left column of the range to redraw.</param>
		public void Invalidate(int row, int col)
		{
			Invalidate(new CellRange(dataBinder, row, col));
		}

		/// <summary>
		/// Same as the <see cref="IC1FlexBase.Invalidate(CellRange)"/> method with a cell range.
		/// </summary>
		/// <param name="topRow">Row index that denotes the upper left row of the range to redraw.</param>
		/// <param name="leftCol">Column index that denotes the upper left column of the range to redraw.</param>
		/// <param name="bottomRow">Row index that denotes the lower right row of the range to redraw.</param>
		/// <param name="rightCol">Column index that denotes the lower right column of the range to redraw.</param>
		public void Invalidate(int topRow, int leftCol, int bottomRow, int rightCol)
		{
			Invalidate(new CellRange(dataBinder, topRow, leftCol, bottomRow, rightCol));
		}
		
		internal void InvalidateAt(System.Drawing.Point a)
		{
			Invalidate(new CellRange(dataBinder, a.Y, a.X));
		}

		/// <summary>
		/// Invalidates the grid image, forcing a redraw on the next allocation cycle.
		/// </summary>
		/// <param name="rg">CellRange that denotes the range to invalidate.</param>
		public virtual void Invalidate(CellRange rg)
		{
			// Nothing is invalidated while updates are suspended. EndUpdate refreshes the whole
			// view afterwards.
			if (SuspendCount > 0)
			{
				return;
			}
			// whole rows (e.g. 1,-1,2,-1)
			if (rg.c1 < 0 && rg.r1 > -1)
			{
				rg.c1 = 0;
				rg.c2 = Cols.Count - 1;
			}
			// whole cols (e.g. -1,1,-1,2)
			if (rg.r1 < 0 && rg.c1 > -1)
			{
				rg.r1 = 0;
				rg.r2 = Rows.Count - 1;
			}
			// Footers are repainted even when the range is invalid or scrolled out of view.
			if (Footers.e)
			{
				base.Invalidate(Footers.a());
			}
			// invalidate the grid
			if (!rg.IsValid)
			{
				return;
			}
			rg.Normalize();
			// Ranges past the fixed and frozen area that lie entirely outside the visible rows or
			// columns are skipped. Ranges that start in the fixed or frozen area are always
			// repainted.
			if (rg.r1 > Rows.Fixed + Rows.Frozen)
			{
				if (rg.r1 > BottomRow || rg.r2 < TopRow)
				{
					return;
				}
			}
			if (rg.c1 > Cols.Fixed + Cols.Frozen)
			{
				if (rg.c1 > RightCol || rg.c2 < LeftCol)
				{
					return;
				}
			}

			Rectangle rc = GetCellRectDisplay(rg.r1, rg.c1);
			// For a multi-cell range, the repainted area is the union of the first and last cell
			// rectangles.
			if (!rg.IsSingleCell)
			{
				rc = Rectangle.Union(rc, GetCellRectDisplay(rg.r2, rg.c2));
			}

			base.Invalidate(rc);
		}

		/// <summary>
		/// Occurs when the client area of the control is modified.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClientSizeChanged(EventArgs e)
		{
			// Column layout is recomputed before the base class raises ClientSizeChanged, so
			// handlers see updated column sizes.
			if (Cols.p)
			{
				Cols.adk = true;
				Cols.Update();
				UpdateScrollSize();
			}
			base.OnClientSizeChanged(e);
		}

		/// <summary>
		/// Gets an object with references to all cell styles in the grid.
		/// </summary>
		/// <remarks>If you modify one of a cell's style properties (e.g. 
		/// Grid.Styles.Normal.BackColor), the modification applies to all cells using
		/// that style. To change the appearance of a single cell, you need to get the
		/// style of that cell using the <see cref="CellRange.Style"/> property, then
		/// modify that style (you will need to assign a unique name to each style that
		/// needs to be updated).</remarks>
		[C1Description("Styles", "Style collection.")]
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public SellaRexCollection Styles
		{
			get
			{
				if (dataBinder != null)
				{
					return dataBinder.xf;
				}
				return null;
			}
			set
			{

				// A null value is ignored. Replacing the collection is allowed only while
				// initialization is suspended or in design mode, and the control's BackColor is
				// resynced to the new Normal style.
				if (value == null)
				{
					return;
				}
				if (!isSuspended && !DesignMode)
				{
					throw new NotSupportedException(RuntimeStrings.Errors.PropIsReadOnly);
				}
				dataBinder.xf = value;
				dataBinder.xf.i(dataBinder);
				base.BackColor = Styles.Normal.BackColor;
			}
		}

		/// <summary>
		/// Persistence property that allows you to save the grid's style information.
		/// </summary>
		/// <remarks>You can save the StyleInfo property when the application closes,
		/// or in response to the AfterEdit event (so the user's work is not lost if
		/// the application crashes). When the application is restarted, you can 
		/// restore the style by setting the StyleInfo with the previously saved value. 
		/// You can also use this property to implement undo operations.</remarks>
		[DefaultValue(null)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[RefreshProperties(RefreshProperties.All)]
		public string StyleInfo
		{
			get
			{
				string s = Styles.BuildString(true);
				// Null is returned when the styles match the default string, so the designer has
				// nothing to serialize.
				if (s != defaultStyleString)
				{
					return s;
				}
				return null;
			}
			set
			{
				// While initializing, the value is stored as pending, and VisualStyle is
				// reassigned when the string differs from the default and no visual style is being
				// serialized.
				if (isSuspended)
				{
					pendingStyleInfo = value;
					if (pendingStyleInfo != defaultStyleString && !ShouldSerializeVisualStyle())
					{
						VisualStyle = VisualStyle;
						return;
					}
				}
				else if (value != null)
				{
					// The styles are reset to the current VisualStyle before parsing, and
					// UseCompatibleTextRendering is saved and restored around the reset. A null
					// value outside initialization changes nothing.
					bool prv = UseCompatibleTextRendering;
					Styles.f(VisualStyle);
					Styles.ParseString(value);
					Styles.ael.dg_ = cu_;
					Styles.ael.dh_ = Transposed;
					UseCompatibleTextRendering = prv;
					// The control font is assigned only when it differs from the Normal style
					// font.
					if (!C1.Win.BrateTra.Util.Styles.Style.FontsEqual(base.Font, Styles.Normal.Font))
					{
						base.Font = Styles.Normal.Font;
					}
					pendingStyleInfo = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the grid should move the cursor 
		/// looking for entries as the user types.
		/// </summary>
		/// <remarks>If the AutoSearch property is set to AutoSearchEnum.FromTop, when the user types a character
		/// the grid moves the cursor to the first item starting with the character typed.
		/// If the user types another character, the grid checks whether there is an item
		/// starting with both characters and moves the cursor if necessary. The process
		/// stops until there is a timeout, the sequence cannot be matched any further,
		/// or the user presses an edit key like Enter, Delete, or Escape. If you set the 
		/// AutoSearch property to AutoSearchEnum.FromCurrent, the search always starts at the 
		/// current cell below the current row.
		/// <para>Note that the grid repeatedly looks for items using the incremental characters
		/// typed, but only beeps if the entire sequence cannot be matched. To erase the text
		/// typed so far, the user can press Esc or wait until the AutoSearchDelay time out.</para></remarks>
		[DefaultValue(AutoSearchEnum.None)]
		[C1Category("Behavior")]
		[C1Description("AutoSearch", "Gets or sets whether the grid should move the cursor searching for entries as the user types.")]
		public AutoSearchEnum AutoSearch
		{
			get
			{
				return KeyHandler.bw_;
			}
			set
			{
				KeyHandler.bw_ = value;
			}
		}

		/// <summary>
		/// Gets or sets the delay (in seconds) before the AutoSearch buffer is reset.
		/// </summary>
		/// <remarks>You can change the AutoSearch property at any time, for example when you
		/// switch from one column to another. This reinitializes the search and lets you
		/// search on the same typed text in different columns.
		/// <para>If you don't want to reset the search when an AutoSearch buffer timeout
		/// happens, set the AutoSearchDelay property to 0. In this case the search would 
		/// only reset when an edit key is pressed (Enter, Delete, or Escape).</para></remarks>
		[DefaultValue(1.0)]
		[C1Category("Behavior")]
		[C1Description("AutoSearchDelay", "Gets or sets the delay (in seconds) before the AutoSearch buffer is reset.")]
		public double AutoSearchDelay
		{
			get
			{
				return KeyHandler.bx_;
			}
			set
			{
				KeyHandler.bx_ = value;
			}
		}

		/// <summary>
		/// Gets or sets the action to be performed when the user presses the ENTER key.
		/// </summary>
		/// <remarks>By default, the grid moves the cursor to a new row when the user presses
		/// the [Enter] key. You can change that to the new cursor position 
		/// or the next column/row.</remarks>
		[DefaultValue(KeyActionEnum.MoveDown)]
		[C1Category("Behavior")]
		[C1Description("KeyActionEnter", "Gets or sets the action to be performed when the user presses the ENTER key.")]
		public KeyActionEnum KeyActionEnter
		{
			get
			{
				return KeyHandler.aaw;
			}
			set
			{
				KeyHandler.aaw = value;
			}
		}

		/// <summary>
		/// Gets or sets the action to be performed when the user presses the TAB key.
		/// </summary>
		/// <remarks>By default, the grid uses the [Tab] key to move the cursor to navigate
		/// between controls, not cells. You can change this behavior to move the cursor
		/// to the next cell.</remarks>
		[DefaultValue(KeyActionEnum.None)]
		[C1Category("Behavior")]
		[C1Description("KeyActionTab", "Gets or sets the action to be performed when the user presses the TAB key.")]
		public KeyActionEnum KeyActionTab
		{
			get
			{
				return KeyHandler.aax;
			}
			set
			{
				KeyHandler.aax = value;
			}
		}

		/// <summary>
		/// Gets or sets the image to be used in cell buttons.
		/// </summary>
		[DefaultValue(null)]
		[C1Category("Appearance")]
		[C1Description("CellButtonImage", "Gets or sets the image to be used in cell buttons.")]
		public virtual Image CellButtonImage
		{
			get
			{
				return dataBinder.br_;
			}
			set
			{
				dataBinder.br_ = value;
			}
		}

		/// <summary>
		/// Gets the row where the mouse is most recently clicked.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int MouseRow
		{
			get
			{
				// This is computed from the current mouse position at the time of the call.
				return HitTest().Row;
			}
		}

		/// <summary>
		/// Gets the column where the mouse is most recently clicked.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int MouseCol
		{
			get
			{
				return HitTest().Column;
			}
		}
		
		/// <summary>
		///  Returns an object with information about what part of the grid is under the given coordinates.
		/// </summary>
		/// <returns>Returns an object with information about the grid element under the mouse.</returns>
		public HitTestInfo HitTest(int x, int y)
		{
			return editController.b(x, y, global::bb.c);
		}

		/// <summary>
		/// Returns an object with information about what part of the grid is under a specified location.
		/// </summary>
		/// <remarks>
		/// The HitTest method returns a structure that has several
		/// members (fields) that identify what grid element is under the given point,
		/// which can be specified explicitly or as a System.Drawing.Point structure. You can call
		/// the method any time, but it only makes sense when used for mouse
		/// events to determine exactly which part of the grid is under the mouse.
		/// </remarks>
		public HitTestInfo HitTest(Point pt)
		{
			return editController.b(pt.X, pt.Y, global::bb.c);
		}

		/// <summary>
		/// Returns an object with information about what part of the grid is under the mouse.
		/// </summary>
		public HitTestInfo HitTest()
		{
			// Before the window handle exists, an empty HitTestInfo is returned instead of mapping
			// the screen position.
			if (!IsHandleCreated)
			{
				return new HitTestInfo();
			}
			return HitTest(PointToClient(Control.MousePosition));
		}

		/// <summary>
		/// Gets a Rectangle object that measures the coordinates of the specified cell.
		/// </summary>
		/// <param name="row">Cell's row.</param>
		/// <param name="col">Cell's column.</param>
		/// <param name="show">Scrolls the grid to bring this cell into view before measuring.</param>
		/// <returns>Returns a new Rectangle whose coordinates measure the size of the cell.</returns>
		public Rectangle GetCellRect(int row, int col, bool show)
		{
			// With show set, the grid scrolls first, so the rectangle reflects the scrolled
			// position.
			if (show)
			{
				ShowCell(row, col);
			}
			return GetCellRectDisplay(row, col, true, true);
		}

		/// <summary>
		/// Gets a Rectangle object that measures the coordinates of the 
		/// specified cell.
		/// </summary>
		public Rectangle GetCellRect(int row, int col)
		{
			return GetCellRect(row, col, false);
		}

		/// <summary>
		/// Searches for a row that starts with a specified string and returns its index.
		/// </summary>
		/// <param name="caseSensitive">Indicates whether the search should be case sensitive.</param>
		/// <param name="fullMatch">Indicates whether to match the whole value.</param>
		/// <param name="strFind">The string to search for.</param>
		/// <param name="rowStart">The index of the first row to search.</param>
		/// <param name="col">The index of the column to search.</param>
		/// <param name="wrap">Indicates whether the search should wrap at the end of the grid.</param>
		/// <returns>Returns the index of the matching cell, or -1 if no match was found.</returns>
		internal virtual int FindRow(string strFind, int rowStart, int col, bool caseSensitive, bool fullMatch, bool wrap, bool includeHidden = false)
		{
			return dataBinder.bn(strFind, rowStart, col, caseSensitive, fullMatch, wrap, includeHidden);
		}

		/// <summary>
		/// Searches for a row that starts with a specified string and returns its index.
		/// </summary>
		/// <param name="strFind">The string to search for.</param>
		/// <param name="rowStart">The index of the first row to search.</param>
		/// <param name="col">The index of the column to search.</param>
		/// <param name="caseSensitive">Indicates whether the search should be case sensitive.</param>
		/// <param name="fullMatch">Indicates whether to match the whole value.</param>
		/// <param name="wrap">Indicates whether the search should wrap at the end of the grid.</param>
		/// <returns>Returns the index of the matching cell, or -1 if no match was found.</returns>
		public virtual int FindRow(string strFind, int rowStart, int col, bool caseSensitive, bool fullMatch, bool wrap)
		{
			return dataBinder.bn(strFind, rowStart, col, caseSensitive, fullMatch, wrap, false);
		}

		/// <summary>
		/// Searches for the first cell in a column that matches a specified value and returns its index.
		/// </summary>
		/// <remarks>
		/// <para>When searching, the grid only looks at the value contained in the cells,
		/// not the text displayed. For example, the numeric value 1000 displayed as "1,000" 
		/// is considered to be the integer 1000, not the string "1,000".
		/// </para>
		/// </remarks>
		/// <param name="objFind">The object to search for.</param>
		/// <param name="rowStart">The index of the first row to search.</param>
		/// <param name="col">The index of the column to search.</param>
		/// <param name="wrap">Indicates whether the search should wrap at the end of the grid.</param>
		/// <returns>Returns the index of the matching cell, or -1 if no match was found.</returns>
		public virtual int FindRow(object objFind, int rowStart, int col, bool wrap)
		{
			return dataBinder.bn(objFind, rowStart, col, wrap);
		}

		/// <summary>
		/// Searches for the first cell in a column that matches a specified regular expression.
		/// </summary>
		/// <param name="pattern">A regular expression pattern to use to match text in the column.</param>
		/// <param name="rowStart">The index of the first row to search.</param>
		/// <param name="col">The index of the column to search.</param>
		/// <param name="wrap">Indicates whether the search should wrap at the end of the grid.</param>
		/// <returns>Returns the index of the matching cell, or -1 if no match was found.</returns>
		public virtual int FindRowRegex(string pattern, int rowStart, int col, bool wrap)
		{
			return dataBinder.f(pattern, rowStart, col, wrap);
		}

		/// <summary>
		/// Gets or sets whether the grid should paint its contents.
		/// </summary>
		/// <remarks>You can set the Redraw property to False during grid updates to improve
		/// performance and eliminate flicker. Be sure to set Redraw back to True
		/// (for example in a finally block); otherwise the grid might not be refreshed.</remarks>
		[C1Description("Redraw", "Gets or sets whether the grid should paint its contents.")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Behavior")]
		public bool Redraw
		{
			get
			{
				return SuspendCount <= 0;
			}
			// Setting true calls EndUpdate until the suspend count reaches zero, undoing any
			// number of nested BeginUpdate calls. Setting false suspends only if painting is
			// currently active, so the count is left at 1 at most.
			set
			{
				if (value)
				{
					while (SuspendCount > 0)
					{
						EndUpdate();
					}
				}
				else
				{
					while (SuspendCount <= 0)
					{
						BeginUpdate();
					}
				}
			}
		}

		/// <summary>
		/// Suspends painting of the grid and layout logic until the 
		/// EndUpdate method is called.
		/// </summary>
		public override void BeginUpdate()
		{
			base.BeginUpdate();
			if (dataBinder != null)
			{
				// The binder's copy of the suspend count is refreshed after the base class changes
				// it, so both always agree.
				dataBinder.bp_ = SuspendCount;
			}
		}

		/// <summary>
		/// Resumes painting of the grid and layout logic.
		/// </summary>
		public override void EndUpdate()
		{
			base.EndUpdate();
			// Pending work runs only when the outermost EndUpdate brings the count to zero. A
			// dirty grid is regrouped; otherwise only footers are reapplied. Rows, scroll size and
			// unused styles are handled after that.
			if (SuspendCount <= 0)
			{
				if (isDirty)
				{
					RegroupIfIdle();
					isDirty = false;
				}
				else
				{
					ApplyFooters();
				}
				RefreshRows();
				UpdateScrollSize();
				UpdateScrollArea();
				Styles.ClearUnused();
			}
			if (dataBinder != null)
			{
				dataBinder.bp_ = SuspendCount;
			}
		}

		/// <summary>
		/// Gets or sets whether the control should fire the OwnerDrawCell event.
		/// </summary>
		/// <remarks>
		/// If the DrawMode property is set to DrawModeEnum.OwnerDraw, the grid fires the
		/// <see cref="IC1FlexBase.OwnerDrawCell"/> event to allow you to customize the
		/// appearance of the grid's cells by drawing them yourself.
		/// </remarks>
		[C1Description("DrawMode", "Gets or sets whether the control should fire the OwnerDrawCell event.")]
		[DefaultValue(DrawModeEnum.Normal)]
		[C1Category("Behavior")]
		public DrawModeEnum DrawMode
		{
			get
			{
				return DrawStyle;
			}
			set
			{
				// A repaint happens only when the mode actually changes.
				if (DrawStyle == value)
				{
					return;
				}
				DrawStyle = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets whether the control should use an off-screen buffer when painting to reduce flicker.
		/// </summary>
		[C1Description("DoubleBuffer", "Gets or sets whether the control should use an off-screen buffer when painting to reduce flicker.")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DoubleBuffer
		{
			get
			{
				return GetStyle(ControlStyles.OptimizedDoubleBuffer);
			}
			set
			{
				// SetStyle is skipped when the value is unchanged.
				if (DoubleBuffer == value)
				{
					return;
				}
				SetStyle(ControlStyles.OptimizedDoubleBuffer, value);
			}
		}

		/// <summary>
		/// Gets or sets the delimiters used when copying and pasting to the system clipboard.
		/// </summary>
		/// <remarks>The string must contain two different characters.</remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ClipSeparators
		{
			get
			{
				return dataBinder.xs;
			}
			set
			{
				// Exactly two distinct characters are required. Null, any other length, or a
				// repeated character throws.
				if (value == null || value.Length != 2 || value[0] == value[1])
				{
					// Delimiter characters must be different.
					throw new ArgumentException(RuntimeStrings.Errors.ClipSeparatorsMustBeDistinctChars);
				}
				dataBinder.xs = value;
			}
		}

		/// <summary>
		/// Gets or sets the selection contents as text in Clip format.
		/// </summary>
		/// <remarks>The Clip format is a row by row set of values separated by column 
		/// separators. Rows are separated by row separators.</remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public String Clip
		{
			get
			{
				// In ListBox selection mode, the text is built by a separate path that does not
				// use the selection ranges.
				if (SelectionMode == SelectionModeEnum.ListBox)
				{
					return dataBinder.ac(ClipboardCopyMode, false);
				}
				return dataBinder.ae(this.GetSelectionRangesRaw(), ClipboardCopyMode, false, true);
			}
			set
			{
				this.PasteClip(Selection2.l(), value, false, true, true, true);
			}
		}

		/// <summary>
		/// Pastes clip text in a region of the grid.
		/// </summary>
		internal System.Drawing.Size PasteClip(CellRange rgDestination, string clip, bool undoing, bool user, bool applyFilters, bool doPaste = true)
		{
			return dataBinder.ah(this, rgDestination, clip, undoing, user, applyFilters, doPaste);
		}

		/// <summary>
		/// Clears a range of cells in the grid without removing them.
		/// </summary>
		/// <remarks>The <b>Clear</b> method gives you fine-grained control over what to remove from the grid.</remarks>
		public void Clear(ClearFlags clearFlags, CellRange rg)
		{
			// Any open edit is finished before clearing, so the editor's value is not written back
			// over the cleared cells.
			FinishEditing();
			if ((clearFlags & ClearFlags.Filter) != 0)
			{
				bool doApplyFilters = false;
				// Column indexes outside the grid, such as -1 in a whole-row range, are skipped.
				// Filters are reapplied once, and only if at least one active filter was reset.
				for (int i = rg.LeftCol; i <= rg.RightCol; ++i)
				{
					var columns = Cols;
					if (columns != null && i > -1 && i < columns.Count)
					{
						Column column = columns[i];
						if (column != null)
						{
							var filter = column.Filter;
							if (filter != null && filter.IsActive)
							{
								filter.Reset();
								doApplyFilters = true;
							}
						}
					}
				}
				if (doApplyFilters)
				{
					ApplyFilters();
				}
			}
			dataBinder.aa(clearFlags, rg);
		}

		/// <summary>
		/// Performs a clear operation, removing specified cell content and styles.
		/// </summary>
		public void Clear(ClearFlags clearFlags, int topRow, int leftCol, int bottomRow, int rightCol)
		{
			Clear(clearFlags, new CellRange(dataBinder, topRow, leftCol, bottomRow, rightCol));
		}

		/// <summary>
		/// Clears clearFlags from a single cell.
		/// </summary>
		/// <param name="clearFlags">clearFlags to clear.</param>
		/// <param name="row">Index of the row to clear.</param>
		/// <param name="col">Index of the column to clear.</param>
		public void Clear(ClearFlags clearFlags, int row, int col)
		{
			Clear(clearFlags, new CellRange(dataBinder, row, col, row, col));
		}

		/// <summary>
		/// Clears grid content according to the parameter.
		/// </summary>
		/// <param name="clearFlags">cell content to be cleaned, e.g., style or span.</param>
		public void Clear(ClearFlags clearFlags)
		{
			if (dataBinder != null)
			{
				// This covers the whole grid, including fixed rows and columns.
				Clear(clearFlags, new CellRange(dataBinder, 0, 0, Rows.Count - 1, Cols.Count - 1));
			}
		}

		/// <summary>
		/// Removes all the items in the grid.
		/// </summary>
		public virtual void Clear()
		{
			Clear(ClearFlags.All);
		}

		/// <summary>
		/// Gets a CellRange object that represents a range of cells in the grid.
		/// </summary>
		public CellRange GetCellRange(int row, int col)
		{
			return new CellRange(dataBinder, row, col);
		}

		/// <summary>
		/// Gets a CellRange object that represents a range of cells in the grid.
		/// </summary>
		public CellRange GetCellRange(int topRow, int leftCol, int bottomRow, int rightCol)
		{
			return new CellRange(dataBinder, topRow, leftCol, bottomRow, rightCol);
		}

		/// <summary>
		/// Creates a Metafile containing an image of the entire grid.
		/// </summary>
		public Image CreateImage()
		{
			// The image covers the whole grid, including fixed rows and columns.
			return CreateImage(0, 0, Rows.Count - 1, Cols.Count - 1);
		}

		/// <summary>
		/// Creates a Metafile containing an image of a range in the grid.
		/// </summary>
		public Image CreateImage(
			int topRow, int leftCol, int bottomRow, int rightCol)
		{
			CellRange rg = new CellRange(dataBinder, topRow, leftCol, bottomRow, rightCol);
			return CreateImage(rg);
		}

		/// <summary>
		/// Creates a Metafile containing an image of a range in the grid.
		/// </summary>
		public Image CreateImage(CellRange rg)
		{
			return CreateImage(rg, System.Drawing.Imaging.EmfType.EmfOnly, DrawColorMode.Color);
		}

		/// <summary>
		/// Creates a Metafile containing an image of a range in the grid.
		/// </summary>
		public Image CreateImage(int topRow, int leftCol, int bottomRow, int rightCol, 
			System.Drawing.Imaging.EmfType emfType)
		{
			CellRange rg = new CellRange(dataBinder, topRow, leftCol, bottomRow, rightCol);
			return CreateImage(rg, emfType, DrawColorMode.Color);
		}

		/// <summary>
		/// Creates a Metafile containing an image of a range in the grid.
		/// </summary>
		public Image CreateImage(CellRange rg, 
			System.Drawing.Imaging.EmfType emfType, DrawColorMode colorMode = DrawColorMode.Color)
		{
			// build image
			Metafile mf = null;
			// Everything from here to the restore loop runs with painting suspended. The finally
			// block always pairs BeginUpdate with EndUpdate, so the grid repaints once at the end
			// and not after each visibility change below.
			try
			{
				// make sure only required info will be exported
				BeginUpdate();
				int n;
				List<int> hidden = new List<int>();
				List<int> hiddenCols = new List<int>();
				rg.Normalize();
				// Only a range that does not cover every row needs rows hidden. Visible rows
				// between the first scrollable row and r2 that lie outside the range are hidden,
				// so the range is laid out starting right after the fixed and frozen rows. Fixed
				// and frozen rows are never hidden, so they always appear in the image.
				if (rg.r1 > 0 || rg.r2 < Rows.Count - 1)
				{
					for (n = Rows.Fixed + Rows.Frozen; n <= rg.r2; n++)
					{
						if (Rows[n].Visible && !rg.ContainsRow(n))
						{
							Rows[n].Visible = false;
							hidden.Add(n);
						}
					}
				}
				// Columns follow the same rule as rows: only scrollable columns up to c2 that lie
				// outside the range are hidden.
				if (rg.c1 > 0 || rg.c2 < Cols.Count - 1)
				{
					for (n = Cols.Fixed + Cols.Frozen; n <= rg.c2; n++)
					{
						if (Cols[n].Visible && !rg.ContainsCol(n))
						{
							Cols[n].Visible = false;
							hiddenCols.Add(n);
						}
					}
				}

				// create metafile
				Rectangle rcBounds = new Rectangle(0, 0, Cols[rg.c2].Right, Rows[rg.r2].Bottom);
				if (rcBounds.Width == 0)
					rcBounds.Width = 1;
				if (rcBounds.Height == 0)
					rcBounds.Height = 1;
				// The screen Graphics is used only as a reference device context for the metafile,
				// in pixel units. Its HDC is released right after the Metafile is built.
				using (Graphics g = CreateGraphics())
				{
					g.PageUnit = GraphicsUnit.Pixel;
					IntPtr hdc = g.GetHdc();
					mf = new Metafile(hdc, rcBounds, MetafileFrameUnit.Pixel, emfType);
					g.ReleaseHdc(hdc);
				}

				// draw metafile
				using (Graphics g = Graphics.FromImage(mf))
				{
					// clear background
					Brush b = Styles.Normal.d;
					if (colorMode == DrawColorMode.Grayscale)
					{
						b = CellPainter.ToGrayscaleBrush(Styles.Normal.d);
					}
					g.FillRectangle(b, rcBounds);

					BackgroundBrush = b;
					// draw all cells between r1,c1 and r2,c2
					rg.Normalize();
					// Drawing starts at row and column 0, so fixed cells are included. Rows with
					// zero display height are skipped, including the rows hidden above.
					for (int r = 0; r <= rg.r2; r++)
					{
						if (Rows[r].HeightDisplay > 0)
						{
							for (int c = 0; c <= rg.c2; c++)
							{
								DrawCellImage(g, r, c, rcBounds, colorMode);
							}
						}
					}
					Model.xf.ael.r();
					BackgroundBrush = null;

					// clear background brush
					if (colorMode == DrawColorMode.Grayscale)
					{
						b.Dispose();
					}

					// draw border around empty area
					SellaRex cel = Styles[SellaRexEnum.EmptyArea];
					// The EmptyArea border is drawn over the whole rectangle, then again as
					// 1-pixel strips on the left, right and top edges.
					if (cel.Border.Style != BorderStyleEnum.None)
					{
						cel.aeo.DrawCell(g, rcBounds, string.Empty, null, CellDrawOptions.c, colorMode, null);
						Rectangle rc = rcBounds;
						rc.Width = 1;
						cel.aeo.DrawCell(g, rc, string.Empty, null, CellDrawOptions.c, colorMode, null);
						rc.X = rcBounds.Right - 1;
						cel.aeo.DrawCell(g, rc, string.Empty, null, CellDrawOptions.c, colorMode, null);
						rc = rcBounds;
						rc.Height = 1;
						cel.aeo.DrawCell(g, rc, string.Empty, null, CellDrawOptions.c, colorMode, null);
					}
				}

				// round-trip the metafile through memory
				if (mf != null)
				{
					byte[] buffer = Win32.GetMetafileData(mf);
					mf.Dispose();
					mf = Win32.ReadMetafileFromMemory(buffer);
				}

				// show the rows and columns hidden above again
				foreach (int r in hidden)
				{
					Rows[r].Visible = true;
				}
				foreach (int c in hiddenCols)
				{
					Cols[c].Visible = true;
				}
			}
			finally
			{
				EndUpdate();
			}
			return mf;
		}

		/// <summary>
		/// Draws a cell image on a Graphics object.
		/// </summary>
		/// <param name="g">Graphics object in which the image is drawn.</param>
		/// <param name="row">Index of the row containing the cell to be drawn.</param>
		/// <param name="col">Index of the column containing the cell to be drawn.</param>
		/// <param name="rcBounds">Rectangle that limits the image area.</param>
		protected internal virtual void DrawCellImage(Graphics g, int row, int col, Rectangle rcBounds)
		{
			DrawCellImage(g, row, col, rcBounds, DrawColorMode.Color);
		}

		/// <summary>
		/// Draws a cell image on a Graphics object.
		/// </summary>
		/// <param name="g">Graphics object in which the image is drawn.</param>
		/// <param name="row">Index of the row containing the cell to be drawn.</param>
		/// <param name="col">Index of the column containing the cell to be drawn.</param>
		/// <param name="rcBounds">Rectangle that limits the image area.</param>
		/// <param name="colorMode">Color mode of the image, grayscale or color.</param>
		protected internal virtual void DrawCellImage(Graphics g, int row, int col, Rectangle rcBounds, DrawColorMode colorMode)
		{

			// The cell rectangle is clipped to the image bounds, and cells with nothing left to
			// draw are skipped.
			Rectangle rc = dataBinder.bh(row, col);
			rc.Intersect(rcBounds);
			if (rc.Width == 0 || rc.Height == 0)
			{
				return;
			}
			// When cu_ is set, X is mirrored inside the bounds. For example, with a bounds width
			// of 300 and a cell at X=0 that is 100 wide, the new X is 200.
			if (cu_)
			{
				rc.X = rcBounds.Width - rc.Width - rc.X;
			}

			Image img;
			CheckEnum check;
			String s = GetDataDisplay(row, col, out img, out check);
			C1.Win.BrateTra.Util.Styles.Style cs = GetSellaRex(row, col);
			IList<CharacterRange> highlightRanges = GetSearchHighlights(s, row, col);

			Sparkline sparkline = null;
			// The column's single Sparkline object is given this cell's data just before drawing,
			// so its Data always reflects the last cell drawn.
			if (Cols[col].ShowSparkline)
			{
				sparkline = Cols[col].Sparkline;
				sparkline.Data = GetData(row, col);
			}

			DrawCell(g, row, col, cs, rc, s, highlightRanges, img, check, sparkline, colorMode);
		}

		/// <summary>
		/// Gets or sets a reference to the cell editor that is currently active.
		/// </summary>
		/// <remarks>
		/// <para>If there is no active editor, the Editor property returns null (Nothing).</para>
		/// </remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Editor", "Gets or sets a reference to the cell editor that is currently active.")]
		public Control Editor
		{
			get
			{
				return Editing.aa_;
			}
			set
			{
				// The editor can be assigned only while layout is paused; otherwise this throws.
				if (!isLayoutPaused)
				{
					// you can't set an editor explicitly!
					throw new ApplicationException(RuntimeStrings.Errors.EditorCannotBeSet);
				}
				Editing.aa_ = value;
			}
		}

		/// <summary>
		/// If True then empty strings from grid's editor are interpreted as null values.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("EmptyAsNull", "If True then empty strings from editor are interpreted as null values.")]
		public bool EmptyAsNull
		{
			get
			{
				return isPrinting;
			}

			set
			{

				if (isPrinting != value)
				{
					isPrinting = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the list of items to be used by the drop-down editor.
		/// </summary>
		/// <remarks>
		/// <para>The ComboList uses a "|" symbol to separate individual items.</para></remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("ComboList", "Gets or sets the list of items to be used by the drop-down editor.")]
		public String ComboList
		{
			get
			{
				return dataBinder.xt;
			}
			set
			{
				// An empty string is stored as null, so empty and null mean the same thing.
				dataBinder.xt = value != null && value.Length > 0 ? value : null;
			}
		}

		/// <summary>
		/// Gets or sets the input mask to use when editing cells.
		/// </summary>
		/// <remarks>
		/// <para>EditMask is a textbox mask - for example, EditMask = "(999) 000-0000" to edit phone numbers.</para></remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("EditMask", "Gets or sets the input mask to use when editing cells.")]
		[Editor(typeof(EditMaskUITypeEditor), typeof(UITypeEditor))]
		public string EditMask
		{
			get
			{
				return dataBinder.xu;
			}
			set
			{
				// As with ComboList, an empty mask is stored as null.
				dataBinder.xu = value != null && value.Length > 0 ? value : null;
			}
		}

		/// <summary>
		/// Starts an edit operation programmatically.
		/// </summary>
		/// <param name="row">The row of the cell to be edited.</param>
		/// <param name="col">The column of the cell to be edited.</param>
		/// <param name="key">The character to be put in the editor (also
		/// used to decide whether to start an edit sequence).</param>
		/// <returns>True if the edit sequence started successfully.</returns>
		public virtual bool StartEditing(int row, int col, char key)
		{

			return StartEditing(row, col, key, true);
		}

		/// <summary>
		/// Starts the edit operation programmatically.
		/// </summary>
		/// <param name="row">The row of the cell to be edited.</param>
		/// <param name="col">The column of the cell to be edited.</param>
		/// <param name="key">The character to be put in the editor (also
		/// used to decide whether to start an edit sequence).</param>
		/// <param name="ptMouse">The position of last mouse click to set initial cursor position.</param>
		/// <returns>True if the edit sequence started successfully.</returns>
		public virtual bool StartEditing(int row, int col, char key, Point ptMouse)
		{
			return StartEditingInternal(row, col, key, true, ptMouse, true);
		}

		/// <summary>
		/// Starts an edit operation programmatically.
		/// </summary>
		/// <param name="row">The row of the cell to be edited.</param>
		/// <param name="col">The column of the cell to be edited.</param>
		/// <returns>True if the edit sequence started successfully.</returns>
		public bool StartEditing(int row, int col)
		{

			// A carriage return with force set starts editing without inserting a printable
			// character.
			return StartEditing(row, col, '\r', true);
		}

		/// <summary>
		/// Starts editing the current cell programmatically.
		/// </summary>
		/// <returns>True if the edit sequence started successfully.</returns>
		public bool StartEditing()
		{
			return StartEditing(Row, Col, '\r', true);
		}

		/// <summary>
		/// Finishes an edit operation programmatically.
		/// </summary>
		/// <returns>True if successful.</returns>
		public bool FinishEditing()
		{

			return FinishEditing(false);
		}

		/// <summary>
		/// Finishes an edit operation programmatically.
		/// </summary>
		/// <param name="cancel">True to cancel edits.</param>
		/// <returns>True if successful.</returns>
		public bool FinishEditing(bool cancel)
		{
			if (Editing != null)
			{
				return Editing.b(cancel);
			}
			return false;
		}

		/// <summary>
		/// Starts the edit operation programmatically.
		/// </summary>
		/// <param name="row">The row of the cell to be edited.</param>
		/// <param name="col">The column of the cell to be edited.</param>
		/// <param name="key">The character to be put in the editor (also
		/// used to decide whether to start an edit sequence).</param>
		/// <param name="force">True to force editing to start even if the
		/// key passed in should otherwise not start editing (not a
		/// printable character).</param>
		/// <returns>True if the edit sequence started successfully.</returns>
		protected internal virtual bool StartEditing(int row, int col, char key, bool force)
		{
			return StartEditingInternal(row, col, key, force, Point.Empty, false);
		}

		/// <summary>
		/// Starts the edit operation programmatically.
		/// </summary>
		/// <param name="row">The row of the cell to be edited.</param>
		/// <param name="col">The column of the cell to be edited.</param>
		/// <param name="ptMouse">The position of last mouse click to set initial cursor position.</param>
		/// <param name="dblClick">Data editing begins even if AllowEditing is false.</param>
		/// <returns>True if the edit sequence started successfully.</returns>
		protected internal virtual bool StartEditing(int row, int col, Point ptMouse, bool dblClick)
		{
			return StartEditingInternal(row, col, '\0', false, ptMouse, dblClick);
		}

		bool StartEditingInternal(int row, int col, char key, bool force, Point ptMouse, bool dblClick)
		{
			BrateTra fg = this as BrateTra;

			// The -2,-2 range is used when this grid is not a BrateTra, so no merged range is
			// available.
			CellRange cr = new CellRange(dataBinder, -2, -2);

			if (fg != null)
			{
				cr = fg.GetMergedRange(row, col, false);
			}

			// Bool cells start editing directly, without changing the selection.
			if (dataBinder.q(row, col) == typeof(bool))
			{
				return Editing.a(row, col, key, force, ptMouse, dblClick);
			}

			// A cell that is neither selected nor fixed is selected first. The merged range is
			// used when it is valid; otherwise the single cell is selected.
			if (!IsCellSelected(row, col) && !IsCellFixed(row, col))
			{
				// select the cell
				if (!Selection.f(cr))
				{
					if (cr.IsValid)
					{
						Select(cr);
					}
					else
					{
						Select(row, col);
					}
				}
			}

			// The condition is checked again after the selection attempt. If the cell still is not
			// covered, no editor is started and false is returned.
			if (IsCellSelected(row, col) || IsCellFixed(row, col) || Selection.f(cr))
			{
				return Editing.a(row, col, key, force, ptMouse, dblClick);
			}

			return false;
		}

		/// <summary>
		/// Gets a a reference to the grid tree (outline column).
		/// </summary>
		[C1Description("Tree", "Controls the appearance of the grid tree (outline column).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Layout")]
		public GridTree Tree
		{
			get
			{
				return dataBinder.bf_;
			}
		}

		/// <summary>
		/// Gets the root nodes of this level in the outlining hierarchy.
		/// </summary>
		[Browsable(false)]
		public Node[] Nodes
		{
			get
			{
				// Only level-0 nodes are collected, and a new array is built on every call.
				List<Node> lst = new List<Node>();
				foreach (Row row in Rows)
				{
					if (row.IsNode)
					{
						Node nd = row.Node;
						if (nd.Level == 0)
						{
							lst.Add(nd);
						}
					}
				}
				return lst.ToArray();
			}
		}

		/// <summary>
		/// Gets or sets the specific list in a <see cref="IC1FlexBase.DataSource"/> object that the grid should display.
		/// </summary>
		/// <remarks>
		/// <para>The <see cref="DataMember"/> property is used when DataSource refers to a multi-member 
		/// data collection such as a <b>DataSet</b></para>
		/// </remarks>
		[C1Description("DataMember", "Gets or sets the specific list in a DataSource object that the grid should display.")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))]
		[C1Category("Data")]
		public string DataMember
		{
			get
			{
				return dataBinder.ap();
			}
			set
			{
				SetDataBinding(DataSource, value);
			}
		}

		/// <summary>
		/// Gets or sets the data source for the grid.
		/// </summary>
		/// <remarks>
		/// You can set the DataSource property to any value that implements
		/// IList, IListSource, or IEnumerable. Common values
		/// are Array objects, <b>DataTable</b> objects, and <b>DataSet</b> 
		/// objects. Whenever you set the DataSource property to a valid object,
		/// the control binds itself to that data source, and display its contents.
		/// </remarks>
		[C1Description("DataSource", "Gets or sets the data source for the grid.")]
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[AttributeProvider(typeof(IListSource))]
		[C1Category("Data")]
		public object DataSource
		{
			get
			{
				return dataBinder.GetDataSource();
			}
			set
			{
				// Passing a DataBinder or another grid shares that binder instead of binding to
				// data. If the other grid has no binder, a new DataBinder is created.
				if (value is DataBinder || value is BrateTraBase)
				{
					Styles.ClearUnused();
					DataBinder newBinder =
						value is BrateTraBase ? ((BrateTraBase)value).dataBinder : (DataBinder)value;
					if (newBinder == null)
					{
						newBinder = new DataBinder(this, 50, 10, 1, 1);
					}
					if (dataBinder != null)
					{
						// The handler is unhooked from the old binder before swapping, so change
						// events only ever come from the current binder.
						dataBinder.a -= this.OnGridChanged;
					}
					dataBinder = newBinder;
					if (dataBinder != null)
					{
						dataBinder.bg_ = this;
						dataBinder.a += this.OnGridChanged;
					}
					PerformLayout();
					this.OnGridChanged(this, new GridChangedEventArgs(GridChangedTypeEnum.StyleChanged));
					return;
				}
				SetDataBinding(value, DataMember);
			}
		}

		/// <summary>
		/// Gets or sets a collection of <see cref="GroupDescription"/> objects that describes how items are grouped.
		/// </summary>
		[C1Description("GroupDescriptions", "Gets or sets a collection of GroupDescription objects that describes how items are grouped.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Data")]
		public IList<GroupDescription> GroupDescriptions
		{
			get
			{
				return groupDescriptionsList;
			}
			set
			{
				// Grouping cannot be used in transposed mode, so assigning non-null descriptions
				// turns Transposed off. Assigning null leaves it unchanged.
				if (value != null && Transposed)
				{
					Transposed = false;
				}
				groupDescriptionsList = value;
				RegroupIfIdle();
			}
		}

		/// <summary>
		/// Gets the footers.
		/// </summary>
		[C1Description("Footers", "Gets the footers.")]
		[C1Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Footers Footers { get; private set; }

		#endregion
	}
}
