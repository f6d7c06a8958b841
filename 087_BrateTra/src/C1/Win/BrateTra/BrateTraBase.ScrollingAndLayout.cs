/*
 * Turns a saved search definition into an applied search, maps client pixel coordinates to row and
 * column indices, moves the selection by keyboard-style steps, and computes cell rectangles for
 * painting and editing. It also applies column sorting, derives the visible cell range from the
 * scroll position, and paints a translucent column highlight band. Most members read shared state:
 * dataBinder, the cached scrollRange, the ordered sorted-column list in gridHostValue, and the
 * Transposed flag, which swaps the roles of X and Y throughout. UpdateScrollSize sets ScrollSize
 * and then calls UpdateScrollArea, which rebuilds scrollRange through ComputeVisibleRange.
 * ApplySort can re-run LoadSearchDefinition after sorting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using System.Xml;
using C1.Win.BrateTra.MultiRow;
using C1.Win.CoditionalFormatting;

namespace C1.Win.BrateTra
{
	public abstract partial class BrateTraBase : C1.Win.BrateTra.Util.BaseControls.ScrollableControl, IFlexGridMultiRow, IGridControl, IFormattableView, IFlexDataGrid, ISupportInitialize
	{
		#region ** IsValid, GetSellaRex

		/// <summary>
		/// Parses the XML definition and passes the values to ApplySearch. When the depth-0 element
		/// has another name, the definition is rebuilt from the current values into
		/// searchDefinitionText, and the method returns without calling ApplySearch.
		/// </summary>
		private void LoadSearchDefinition(string definition)
		{
			string text = string.Empty;
			SearchHighlightMode searchHighlightMode = SearchHighlightMode.OnlyFirst;
			bool filter = true;
			bool onlyVisibleColumns = false;
			bool onlyVisibleRows = false;
			if (!string.IsNullOrEmpty(definition))
			{
				using (StringReader stringReader = new StringReader(definition))
				{
					using (XmlReader xml = XmlReader.Create(stringReader))
					{
						while (xml.Read())
						{
							if (xml.NodeType == XmlNodeType.Element && xml.Depth == 0)
							{
								if (xml.Name == "SearchDefinition")
								{
									string attribute = xml.GetAttribute("Search");
									text = ((attribute == null) ? string.Empty : attribute);
									string attribute2 = xml.GetAttribute("HighlightMode");
									// When HighlightMode is absent, the boolean Highlight
									// attribute is read instead. A missing or "false" value gives
									// None, and "true" keeps OnlyFirst.
									if (attribute2 == null)
									{
										attribute2 = xml.GetAttribute("Highlight");
										bool flag = attribute2 != null && bool.Parse(attribute2);
										if (!flag)
										{
											searchHighlightMode = SearchHighlightMode.None;
										}
									}
									else
									{
										// Enum.Parse throws on a name that SearchHighlightMode
										// does not define.
										searchHighlightMode = (SearchHighlightMode)Enum.Parse(typeof(SearchHighlightMode), attribute2);
									}
									// A missing attribute reads as false, so a SearchDefinition
									// element without Filter turns filtering off, unlike the true
									// default used for an empty definition.
									string attribute3 = xml.GetAttribute("Filter");
									filter = (attribute3 != null && bool.Parse(attribute3));
									string attribute4 = xml.GetAttribute("OnlyVisibleColumns");
									onlyVisibleColumns = (attribute4 != null && bool.Parse(attribute4));
									string attribute5 = xml.GetAttribute("OnlyVisibleRows");
									onlyVisibleRows = (attribute5 != null && bool.Parse(attribute5));
								}
								else
								{
									this.searchDefinitionText = this.BuildSearchDefinitionXml(text, searchHighlightMode, filter, onlyVisibleColumns, onlyVisibleRows);
									return;
								}
							}
						}
					}
				}
			}
			else
			{
				// A null or empty definition resets the stored text, clears the filter, and then
				// applies the defaults: empty text, OnlyFirst, and filter on.
				this.searchDefinitionText = "<SearchDefinition />";
				ClearFilter();
			}
			ApplySearch(text, searchHighlightMode, filter, onlyVisibleColumns, onlyVisibleRows);
		}
		#endregion


		#region ** Scrolling

		/// <summary>
		/// Created on first access and cached in accessibleProviderValue, so UiaElement always
		/// returns the same instance.
		/// </summary>
		internal AccessibleProvider Accessibility
		{
			get
			{
				if (accessibleProviderValue == null)
				{
					accessibleProviderValue = new AccessibleProvider(this);
				}
				return accessibleProviderValue;
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IRawElementProviderFragment UiaElement
		{
			get
			{
				return Accessibility;
			}
		}

		/// <summary>
		/// Does nothing without dataBinder or when cv_ is positive. The scroll extent along each
		/// axis is the n value of the last entry in that axis's collection.
		/// </summary>
		private void UpdateScrollSize()
		{
			if (dataBinder == null) { return; }

			if (base.cv_ <= 0)
			{
				Size size = new Size(0, 0);
				// When transposed, rows run horizontally, so the row collection gives the width
				// and the column collection gives the height.
				RowColCollection rowColCollection = this.Transposed ? (RowColCollection)Rows : Cols;
				int count = rowColCollection.Count;
				if (count > 0)
				{
					size.Width = rowColCollection[(count - 1)].n;
				}
				rowColCollection = (this.Transposed ? (RowColCollection)Cols : Rows);
				count = rowColCollection.Count;
				if (count > 0)
				{
					size.Height = rowColCollection[(count - 1)].n;
				}
				ScrollSize = size;
				this.UpdateScrollArea();
				// The default small-change step is the default column width and row height, each
				// at least 5 pixels; a default width of 3 gives 5. CustomSmallChange replaces this
				// whenever it is not 0×0.
				size = new Size(Math.Max(5, Cols.DefaultSizeDisplay), Math.Max(5, Rows.DefaultSizeDisplay));
				Size empty = CustomSmallChange;
				if (empty.Equals(default(Size)))
				{
					da_ = size;
				}
				else
				{
					da_ = CustomSmallChange;
				}
			}
		}

		/// <summary>
		/// Returns null when no dataBinder is attached; MoveSelection dereferences it without a
		/// check.
		/// </summary>
		internal CellSelection Selection2
		{
			get
			{
				if (dataBinder != null)
				{
					return dataBinder.xg;
				}

				return null;
			}
		}

		internal AccessibilityHelper Editing
		{
			get
			{
				return AccessibilityHelperRef;
			}
		}

		internal DataBinder Model
		{
			get
			{
				return dataBinder;
			}
		}

		internal GridEditTracker Navigator
		{
			get
			{
				if (dataBinder != null)
				{
					return dataBinder.xp;
				}

				return null;
			}
		}

		internal EditController2 Layout
		{
			get
			{
				return editController;
			}
		}

		internal MouseStateKind Engine
		{
			get
			{
				return editController.by_;
			}
		}

		internal CellRange SelectionRange
		{
			get
			{
				return scrollRange;
			}
		}

		internal GridStyleOptions ActiveResize
		{
			get
			{
				return gridStyleOptions;
			}
			set
			{
				gridStyleOptions = value;
			}
		}

		internal bool EditAllowed
		{
			get
			{
				return isSuspended;
			}
		}

		internal bool EditorFocused
		{
			get
			{
				return isAutoSizeQueued;
			}
			private set
			{
				isAutoSizeQueued = value;
			}
		}

		/// <summary>
		/// True only when both isAutoSizeQueued (through EditorFocused) and needsDataRefresh are
		/// set.
		/// </summary>
		internal bool EditorActive
		{
			get
			{
				return EditorFocused && needsDataRefresh;
			}
		}

		internal void RefreshLayout() { editController.af(); }

		/// <summary>
		/// Returns -1 when X falls on no column. In right-to-left mode X is first mirrored against
		/// the client width, or the client height when transposed.
		/// </summary>
		internal int ColumnAt(int X, bool hRange)
		{
			int columnIndex = -1;

			if (base.cu_)
				X = (Transposed ? ClientRectangle.Height : ClientRectangle.Width) - X;

			if (hRange == true)
			{
				// Fixed and frozen columns do not scroll, so they are tested in client coordinates
				// first; the first one whose Right edge passes X wins.
				int count = Cols.Fixed + Cols.Frozen; //scrollable rect not contain fixed cols
				for (int i = 0; i < count; i++)
				{
					if (Cols[i].Right > X)
					{
						columnIndex = i;
						break;
					}
				}
			}
			if (columnIndex < 0)
			{
				// Scrolled columns are looked up in content coordinates: with X 250 and
				// ScrollPosition.X -100, Cols.d receives 350.
				columnIndex = Cols.d(X - (Transposed ? ScrollPosition.Y : ScrollPosition.X));
			}
			//return last column if x coordinate > than the last column right border 
			if (columnIndex < 0 && this.IsDraggingColumn && X > 0)
				columnIndex = Cols.c();
			return columnIndex;
		}

		/// <summary>
		/// Returns -1 when y falls on no row. Unlike ColumnAt, it does not mirror for right-to-left
		/// layout.
		/// </summary>
		internal int RowAt(int y, bool frozen, bool checkIfFooter = false)
		{
			int rowIndex = -1;
			int count;
			if (frozen == true)
			{
				count = Rows.Fixed + Rows.Frozen; //scrollable rect not contain fixed rows
				for (int i = 0; i < count; i++)
				{
					if (Rows[i].Bottom > y)
					{
						rowIndex = i;
						break;
					}
				}
			}
			if (rowIndex < 0)
			{
				// num is how far y lies below the top of the footer band, which spans the last
				// Footers.f pixels of the client area; a positive num means y is inside that band.
				int num = y - (this.ClientRectangle.Height - this.Footers.f);
				if ((num <= 0 || checkIfFooter) || this.Footers.d.Count == 0)
				{
					rowIndex = Rows.d(y - (Transposed ? ScrollPosition.X : ScrollPosition.Y));
					// When footers are Fixed and the scrolled lookup lands on a row with flag i
					// set, the result is redirected to Rows.g() - 1.
					if (rowIndex >= 0 && ((RowCol)Rows[rowIndex]).i && this.Footers.Fixed)
					{
						rowIndex = Rows.g() - 1;
					}
				}
				else
				{
					// Footer rows stay pinned to the bottom, so the offset into the band is added
					// to the first footer's m with no scroll offset. For example, height 400, f 50
					// and y 380 give num 30 and Rows.d(m + 30).
					int num2 = this.Footers.d[0].m + num;
					rowIndex = Rows.d(num2);
				}
			}
			return rowIndex;
		}

		/// <summary>
		/// Combines the column and row lookups into a Point, with X as the column and Y as the row,
		/// and (-1, -1) for no hit. Only X is mirrored for right-to-left layout, and when
		/// transposed each frozen test compares the opposite coordinate.
		/// </summary>
		internal virtual Point HitTest2(int X, int Y, bool checkRange, bool checkIfFooter = false)
		{
			int i, count;
			Point ret = new Point(-1, -1);

			if (base.cu_)
				X = this.ClientRectangle.Width - X;

			if (checkRange == true)
			{
				count = Cols.Fixed + Cols.Frozen; //scrollable rect not contain fixed cols
				for (i = 0; i < count; i++)
				{
					if (Cols[i].Right > (this.Transposed ? Y : X))
					{
						ret.X = i;
						break;
					}
				}
			}
			if (ret.X < 0)
				ret.X = Cols.d((Transposed ? Y - ScrollPosition.Y : X - ScrollPosition.X));
			//return last column if x coordinate > than the last column right border 
			if (ret.X < 0 && this.IsDraggingColumn && X > 0)
				ret.X = Cols.c();

			if (checkRange == true)
			{
				count = Rows.Fixed + Rows.Frozen; //scrollable rect not contain fixed rows
				for (i = 0; i < count; i++)
				{
					if (Rows[i].Bottom > (this.Transposed ? X : Y))
					{
						ret.Y = i;
						break;
					}
				}
			}
			if (ret.Y < 0)
			{
				int smartFooters = Y - (this.ClientRectangle.Height - this.Footers.f);
				if ((smartFooters <= 0 || checkIfFooter) || this.Footers.d.Count == 0)
				{
					ret.Y = Rows.d((Transposed ? X - ScrollPosition.X : Y - ScrollPosition.Y));
					if (ret.Y >= 0 && ((RowCol)Rows[ret.Y]).i && this.Footers.Fixed)
						ret.Y = ret.X < Cols.Fixed ? -1 : Rows.g() - 1;
				}
				else
				{
					int row = this.Footers.d[0].m + smartFooters;
					ret.Y = Rows.d(row);
				}

			}
			return ret;
		}

		/// <summary>
		/// Always includes the frozen-area tests and the footer-band redirect.
		/// </summary>
		internal Point HitTestCell(int X, int Y)
		{
			return HitTest2(X, Y, true);
		}

		internal virtual bool CanSelect(int r, int c)
		{
			return dataBinder.k(r, c);
		}

		internal virtual bool IsEditorAt(int r, int c)
		{
			// True only for a visible editor of positive width positioned on the cell held in ab_
			// and ac_.
			return Editor != null && Editor.Visible && Editor.Width > 0 && r == AccessibilityHelperRef.ab_ && c == AccessibilityHelperRef.ac_;
		}

		protected Size CustomSmallChange { get; set; }


		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal virtual void MoveSelection(MoveCursorEnum move, bool extend)
		{
			// When extending, the move starts from the moving corner (r2, c2) of the current
			// selection; otherwise it starts from the anchor (r1, c1).
			var cr = Selection2.j();
			int row = extend ? cr.r2 : cr.r1;
			int col = extend ? cr.c2 : cr.c1;
			MoveSelection(move, extend, row, col);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal virtual void MoveSelection(MoveCursorEnum move, bool extend, int row, int col)
		{
			int nc;
			// GetPrevious and GetNext return the same index when no step is possible, which these
			// equality checks rely on. A value not handled here leaves row and col unchanged.
			switch (move)
			{
				// Wraps at the first column to the previous row's Cols.c() column; CellNext wraps
				// to the next row's Cols.b() column. Nothing changes when there is no row to wrap
				// to.
				case MoveCursorEnum.CellPrev:
					nc = Cols.GetPrevious(col);
					if (nc != col)
					{
						col = nc;
					}
					else
					{
						var nr = Rows.GetPrevious(row);
						if (nr != row)
						{
							row = nr;
							col = Cols.c();
						}
					}
					break;
				case MoveCursorEnum.CellNext:
					nc = Cols.GetNext(col);
					if (nc != col)
					{
						col = nc;
					}
					else
					{
						var nr = Rows.GetNext(row);
						if (nr != row)
						{
							row = nr;
							col = Cols.b();
						}
					}
					break;
				case MoveCursorEnum.CellUp: row = Rows.GetPrevious(row); break;
				case MoveCursorEnum.CellDown: row = Rows.GetNext(row); break;

				case MoveCursorEnum.PageUp: row = FindPageUp(Rows, row, true); break;
				case MoveCursorEnum.PageDown: row = FindPageDown(Rows, row, true); break;

				case MoveCursorEnum.PageLeft: col = FindPageUp(Cols, col, false); break;
				case MoveCursorEnum.PageRight: col = FindPageDown(Cols, col, false); break;
				case MoveCursorEnum.HomeUp: row = Rows.b(); break;
				case MoveCursorEnum.EndDown: row = Rows.c(); break;
				case MoveCursorEnum.HomeLeft: col = Cols.b(); break;
				case MoveCursorEnum.EndRight: col = Cols.c(); break;
				case MoveCursorEnum.CellLeft:
					nc = Cols.GetPrevious(col);
					if (nc == col)
					{
						// At the column edge, CellLeft and CellRight leave the column alone and
						// let dataBinder.bf_.m choose the new row.
						row = dataBinder.bf_.m(row, MoveCursorEnum.CellLeft);
					}
					else
					{
						col = nc;
					}
					break;
				case MoveCursorEnum.CellRight:
					nc = Cols.GetNext(col);
					if (nc == col)
					{
						row = dataBinder.bf_.m(row, MoveCursorEnum.CellRight);
					}
					else
					{
						col = nc;
					}
					break;
			}

			CellRange cr;
			// Extending keeps the anchor and moves only r2 and c2; in MultiRange mode the range is
			// also passed to v before being applied.
			if (extend)
			{
				cr = Selection2.j();
				cr.r2 = row;
				cr.c2 = col;
				if (SelectionMode == SelectionModeEnum.MultiRange)
					Selection2.v(cr);
			}
			else
			{
				cr = new CellRange(dataBinder, row, col);
			}
			Selection2.b(this, cr, true, false);
		}
		/// <summary>
		/// Sums the sizes (l) of the items after pos until they fill the scrollable rectangle's
		/// height or width. With a view of 100 and items of 30, the sums 30, 60, 90 and 120 stop at
		/// pos + 3. If the sum never fills the view, the last index is used.
		/// </summary>
		internal int FindPageDown(RowColCollection rcc, int pos, bool height)
		{
			// Any pos below -1 is returned unchanged.
			if (pos < -1) { return pos; }

			Rectangle rc = ScrollableRectangle;
			int dim = height ? rc.Height : rc.Width;

			int curr = 0;
			int move = -1;
			for (int i = pos; i < rcc.Count - 1; i++)
			{
				curr += rcc[i + 1].l;
				if (curr >= dim)
				{
					move = i;
					break;
				}
			}
			if (move < 0)
				move = rcc.Count - 1;

			// A zero-size target is stepped forward, then back if still zero. A result equal to
			// pos is advanced by one, so the page always moves when it can.
			if (rcc[move].l == 0)
				move = rcc.GetNext(move);
			if (rcc[move].l == 0)
				move = rcc.GetPrevious(move);
			if (move == pos && move < rcc.Count - 1)
				move = rcc.GetNext(move);
			return move;
		}

		/// <summary>
		/// Mirrors FindPageDown upward and never goes above the first non-fixed index; a pos at or
		/// above rcc.Fixed is returned unchanged. With a view of 100 and items of 30, it stops at
		/// pos - 3.
		/// </summary>
		internal int FindPageUp(RowColCollection rcc, int pos, bool height)
		{
			if (pos <= rcc.Fixed) { return pos; }

			Rectangle rc = ScrollableRectangle;
			int dim = height ? rc.Height : rc.Width;

			int curr = 0;
			int move = -1;
			for (int i = pos; i > rcc.Fixed; i--)
			{
				curr += rcc[i - 1].l;
				if (curr >= dim)
				{
					move = i;
					break;
				}
			}
			// When the items above pos do not fill a page, the result is the first non-fixed
			// index.
			if (move < 0)
				move = rcc.Fixed;

			if (rcc[move].l == 0)
				move = rcc.GetPrevious(move);
			if (rcc[move].l == 0)
				move = rcc.GetNext(move);
			if (move == pos && move > rcc.Fixed)
				move = rcc.GetPrevious(move);
			return move;
		}


		protected internal virtual int CheckNodeChildren(int row, int col, int level)
		{
			return dataBinder.bd(row, level);
		}
		#endregion


		#region ** GetDisplayRect, GetStyleRect, GetEditorRect

		/// <summary>
		/// Builds the rectangle from the client area, so a negative row or col keeps the full
		/// client extent on that axis. When transposed, column positions go on Y and row positions
		/// on X.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal virtual Rectangle GetCellRectDisplay(int row, int col, bool clipHorz, bool clipVert)
		{
			// any valid row/col index required
			if (col >= Cols.Count || row >= Rows.Count)
				return Rectangle.Empty;

			Rectangle rc = ClientRectangle;
			var rect = rc;
			if (col > -1 && Transposed)
			{
				rect.Y = Cols[col].Left;
				rect.Height = Cols[col].WidthDisplay;
			}
			else if (col > -1 && !Transposed)
			{
				rect.X = Cols[col].Left;
				rect.Width = Cols[col].WidthDisplay;
			}

			if (row > -1 && Transposed)
			{
				rect.X = Rows[row].Top;
				rect.Width = Rows[row].HeightDisplay;
			}
			else if (row > -1 && !Transposed)
			{
				rect.Y = Rows[row].Top;
				rect.Height = Rows[row].HeightDisplay;
			}

			int frozenRows = Rows.Fixed + Rows.Frozen;
			int frozenCols = Cols.Fixed + Cols.Frozen;
			// The scroll offset applies only to items past the fixed and frozen ones.
			if (row >= frozenRows && Transposed || col >= frozenCols && !Transposed)
				rect.X += ScrollPosition.X;
			if (row >= frozenRows && !Transposed || col >= frozenCols && Transposed)
				rect.Y += ScrollPosition.Y;

			// Footer rows are pinned to the bottom by summing footer heights from the last one up
			// to this row. With the last footer at 25 and this row at 20, Y becomes Bottom - 45.
			if (Footers.e && row > -1 && Footers.d.Contains(Rows[row]))
			{
				int all_footers_height = 0;
				for (int i = Footers.d.Count - 1; i >= 0; i--)
				{
					all_footers_height += Footers.d[i].HeightDisplay;
					if ((object)Footers.d[i] == (object)Rows[row])
						break;
				}
				rect.Y = rc.Bottom - all_footers_height;
			}

			// entire row/col beyond fixed areas
			if (clipHorz)
			{
				// Scrolled items are trimmed so they do not overlap the frozen area.
				// Rows[frozenRows] and Cols[frozenCols] exist here because the index is at least
				// frozenRows (or frozenCols) and below Count.
				if (Transposed ? row >= frozenRows : col >= frozenCols)
				{
					int horzBorder = Transposed ? Rows[frozenRows].Top : Cols[frozenCols].Left;
					if (rect.X < horzBorder)
					{
						rect.Width -= horzBorder - rect.X;
						rect.X = horzBorder;
					}
				}

				// The far edge is capped 3 pixels past the client edge. A rectangle at X 480 with
				// width 40 in a 500-wide client ends at 520 and is cut to width 23.
				if (rect.X > rc.Right + 3)
				{
					rect.X = rc.Right + 3;
					rect.Width = 0;
				}
				if (rect.Right > rc.Right + 3)
				{
					rect.Width -= rect.Right - rc.Right - 3;
				}
			}

			if (clipVert)
			{
				if (Transposed ? col >= frozenCols : row >= frozenRows)
				{
					int vertBorder = Transposed ? Cols[frozenCols].Left : Rows[frozenRows].Top;
					if (rect.Y < vertBorder)
					{
						rect.Height -= vertBorder - rect.Y;
						rect.Y = vertBorder;
					}
				}

				if (rect.Y > rc.Bottom + 3)
				{
					rect.Y = rc.Bottom + 3;
					rect.Height = 0;
				}
				if (rect.Bottom > rc.Bottom + 3)
				{
					rect.Height -= rect.Bottom - rc.Bottom - 3;
				}
			}

			// While a column is being dragged, the last column stretches to the client's right
			// edge, and any column after it is placed just outside the client area.
			if (this.IsDraggingColumn && rect.Right < rc.Right)
			{
				int lastCol = Cols.c();
				if (col == lastCol)
					rect.Width = rc.Right - rect.Left;
				if (col > lastCol)
					rect.X = rc.Right + 1;
			}

			// normalize for small rectangles
			if (rect.Width < 0) rect.Width = 0;
			if (rect.Height < 0) rect.Height = 0;

			// In right-to-left mode the finished rectangle is mirrored horizontally.
			if (base.cu_)
				rect.X = ClientRectangle.Width - rect.Right;
			return rect;
		}
		/// <summary>
		/// Applies the same clipping flag to both axes.
		/// </summary>
		internal Rectangle GetCellRect2(int r, int c, bool fVisible)
		{
			return this.GetCellRectDisplay(r, c, fVisible, fVisible);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal Rectangle GetCellRectDisplay(int row, int col)
		{
			return GetCellRectDisplay(row, col, false, false);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal virtual Rectangle GetCellRectEditor(int row, int col)
		{
			Rectangle rect = this.GetCellRectDisplay(row, col);
			// Cells where h is false are clipped to the scrollable area. Cells where h holds but g
			// does not are clipped on one axis only, depending on whether the column or the row is
			// frozen.
			if (!dataBinder.h(row, col))
				rect.Intersect(ScrollableRectangle);
			else if (!dataBinder.g(row, col))
			{
				if (!((RowColCollection)Cols).g(col))
				{
					Rectangle fr = this.GetScrollableRectangle(false);
					Rectangle sr = this.ScrollableRectangle;

					// Combines the two rectangles: the larger left edge and the smaller width,
					// with the vertical extent taken from the first rectangle.
					Rectangle rClip = new Rectangle(Math.Max(fr.X, sr.X), fr.Y, Math.Min(fr.Width, sr.Width), fr.Height);
					rect.Intersect(rClip);
				}
				else if (!Rows.g(row))
				{
					Rectangle fr = this.GetScrollableRectangle(false);
					Rectangle sr = this.ScrollableRectangle;

					Rectangle rClip = new Rectangle(fr.X, sr.Y, fr.Width, sr.Height);
					rect.Intersect(rClip);
				}
			}

			// The clipped rectangle is reduced to its style's content area, and then the left
			// margin from bf_.j is removed when the rectangle is wider than 12 pixels.
			rect = GetSellaRexDisplay(row, col).GetContentRectangle(rect);

			int marginL = dataBinder.bf_.j(row, col);
			if (marginL > 0 && rect.Width > (12))
			{
				// In right-to-left mode only the width shrinks, so the margin comes off the right
				// end.
				if (!base.cu_)
				{
					rect.X += marginL;
				}
				rect.Width -= marginL;
			}

			return rect;
		}
		#endregion

		#region ** Sort

		internal bool IsLastColumn(int colIndex)
		{
			// Can be true only while a column is being dragged.
			return IsDraggingColumn && colIndex == Cols.c();
		}

		internal void ToggleSort(int colIndex)
		{
			ToggleSortOrder(colIndex, false);
		}

		internal void ToggleSortOrder(int colIndex, bool intoSortedColumnsOnly)
		{
			// A column with the Ascending bit set flips to Descending; one that is unsorted or
			// descending becomes Ascending.
			SortFlags sortFlag = ((Cols[colIndex].Sort & SortFlags.Ascending) != 0 ? SortFlags.Descending : SortFlags.Ascending);
			ApplySort(colIndex, intoSortedColumnsOnly, sortFlag);
		}

		private void SortColumn(int colIndex, SortFlags order)
		{
			ApplySort(colIndex, false, order);
		}

		/// <summary>
		/// gridHostValue holds the ordered sort columns. Does nothing when sorting is disabled.
		/// </summary>
		private void ApplySort(int colIndex, bool intoSortedColumnsOnly, SortFlags order)
		{
			if (AllowSorting == AllowSortingEnum.None)
				return;

			Column column = Cols[colIndex];
			bool removeFromSort = false;
			// Outside ColumnRange mode, requesting sort-list-only on a column already in the list
			// removes it and clears its sort order.
			if (intoSortedColumnsOnly && AllowSorting != AllowSortingEnum.ColumnRange && gridHostValue.Contains(column))
			{
				order = SortFlags.None;
				removeFromSort = true;
			}

			SortColEventArgs e = new SortColEventArgs(colIndex, order);
			OnBeforeSort(e);
			if (e.Cancel)
				return;
			// A handled BeforeSort passes only this column and e.Order to dataBinder.bq, leaving
			// gridHostValue and column.Sort untouched.
			if (e.Handled)
			{
				dataBinder.bq(new List<SortFlags> { e.Order }, new List<int> { colIndex });
				return;
			}

			if (removeFromSort)
			{
				gridHostValue.Remove(colIndex);
			}
			else
			{
				switch (AllowSorting)
				{
					case AllowSortingEnum.SingleColumn:
						SortSingleColumn(colIndex);
						break;
					case AllowSortingEnum.MultiColumn:
						SortMultiColumn(colIndex);
						break;
					case AllowSortingEnum.ColumnRange:
						SortColumnRange(Cols.Fixed, colIndex);
						break;
					case AllowSortingEnum.Auto:
						// Auto mode starts a fresh single-column sort when an unsorted column is
						// sorted normally, and otherwise adds the column to the sort list.
						if (!intoSortedColumnsOnly && column.Sort == SortFlags.None)
							SortSingleColumn(colIndex);
						else
							SortMultiColumn(colIndex);
						break;
				}
			}

			// The order comes from the event arguments, so a BeforeSort handler may change it.
			column.Sort = e.Order;
			// When the data source sorts, the open edit is finished and the pending edit ended
			// first; otherwise the non-fixed rows are sorted locally, keeping groups.
			if (dataBinder.@as())
			{
				FinishEditing();
				GridDataBinder binder = dataBinder.DataSource;
				binder.EndPendingEdit();
				binder.SortGrid(SortFlags.UseColSort, gridHostValue.Select(x => x.Index));
			}
			else
			{
				SortWithGroups(SortFlags.UseColSort, Rows.Fixed, Rows.Count - 1, gridHostValue.Select(x => x.Index), true);
			}
			// Keeps the current row in view after rows move, then re-applies the stored search
			// when scrollStateValue.p is set.
			ShowCell(this.Row, -1);
			if (scrollStateValue != null && scrollStateValue.p)
				LoadSearchDefinition(SearchDefinition);
			OnAfterSort(e);
		}

		internal void RemoveSortRange(int first, int last)
		{
			// Removes each index from first to last, inclusive.
			if (gridHostValue.Count == 0)
				return;
			for (int i = first; i <= last; i++)
				gridHostValue.Remove(i);
		}

		internal void ClearSort()
		{
			gridHostValue.RemoveUnindexed();
		}

		private void SortSingleColumn(int colIndex)
		{
			foreach (Column column in gridHostValue)
				column.Sort = SortFlags.None;
			gridHostValue.ClearColumns();
			gridHostValue.AddColumn(Cols[colIndex]);
		}

		private void SortMultiColumn(int colIndex)
		{
			gridHostValue.AddColumn(Cols[colIndex]);
		}

		/// <summary>
		/// Makes the sort span every column from first through last. Columns past last, up to the
		/// last sorted index clamped to Cols.Count - 1, lose their order. Unsorted columns before
		/// last become Ascending; for example, first 1 and last 3 give the list [1, 2, 3].
		/// </summary>
		private void SortColumnRange(int first, int last)
		{
			if (gridHostValue.Count > 0)
			{
				for (int i = Math.Min(Cols.Count - 1, gridHostValue.Last().Index); i > last; i--)
					Cols[i].Sort = SortFlags.None;
			}
			for (int i = first; i < last; i++)
			{
				if (Cols[i].Sort == SortFlags.None)
					Cols[i].Sort = SortFlags.Ascending;
			}
			gridHostValue.ClearColumns();
			gridHostValue.AddColumns(Enumerable.Range(first, last - first + 1).ToList());
		}
		#endregion

		#region ** Visible range

		internal void UpdateScrollArea()
		{
			if (dataBinder == null)
				return;

			// isEditModeActive blocks re-entry: calls made during the update that lead back here
			// return at once, and the flag is reset in finally even when one of them throws.
			if (!isEditModeActive)
			{
				try
				{
					CellRange oldRange = scrollRange;
					isEditModeActive = true;
					scrollRange = ComputeVisibleRange(ScrollPosition);
					if (Editor != null)
						Editing.i();
					GridDataBinder binder = dataBinder.DataSource;
					if (binder != null && binder.ActiveLink != null)
						binder.ActiveLink.BoundControlScrolled();
					// The previous range is handed over so row details can be updated against the
					// old view.
					UpdateRowDetailsForSelection(oldRange);
				}
				finally
				{
					isEditModeActive = false;
				}
			}
		}

		/// <summary>
		/// Returns the scrollable rows and columns visible at position, or -1 on an axis whose
		/// items are all fixed or frozen. Trailing footer rows are excluded when Footers.e is set.
		/// </summary>
		internal CellRange ComputeVisibleRange(Point position)
		{
			CellRange range = new CellRange(dataBinder, -1, -1);
			Rectangle rc = ScrollableRectangle;
			RowCollection rows = Rows;
			int frozenRows = rows.Fixed + rows.Frozen;
			int footerCount = this.Footers.e ? this.Footers.d.Count : 0;
			// Stops the view from scrolling past the last non-footer row's top. With that top at
			// 1000, a view height of 300 and Y at 800, Y becomes 700.
			if (frozenRows > 0 && position.Y + rc.Height >= rows[rows.Count - footerCount - 1].Top)
				position.Y = Math.Max(0, rows[rows.Count - footerCount - 1].Top - rc.Height);

			if (frozenRows < rows.Count - footerCount)
			{
				int top = rows[frozenRows].Top - (Transposed ? position.X : position.Y);
				range.r1 = rows.d(top);
				range.r2 = rows.d(top + (Transposed ? rc.Width : rc.Height) - 1);
				// A bottom edge past the last row gives -1, which is replaced by the last
				// non-footer row. A result inside the fixed rows collapses the range to
				// frozenRows.
				if (range.r2 < 0)
					range.r2 = rows.Count - footerCount - 1;
				if (range.r2 < rows.Fixed)
					range.r1 = range.r2 = frozenRows;
			}
			if (range.r2 < range.r1)
				range.r2 = range.r1;

			ColumnCollection cols = Cols;
			int frozenCols = cols.Fixed + cols.Frozen;
			if (frozenCols < cols.Count)
			{
				int left = cols[frozenCols].Left - (Transposed ? position.Y : position.X);
				range.c1 = cols.d(left);
				range.c2 = cols.d(left + (Transposed ? rc.Height : rc.Width) - 1);
				if (range.c2 < 0)
					range.c2 = cols.Count - 1;
				if (range.c2 < frozenCols)
					range.c1 = range.c2 = frozenCols;
			}
			if (range.c2 < range.c1)
				range.c2 = range.c1;

			// Unless hidden columns are shown, invisible rows and columns are trimmed from both
			// ends, always keeping at least one of each.
			if (!ShowHiddenColumns && range.IsValid)
			{
				while (range.r1 < range.r2 && !rows[range.r1].Visible)
					range.r1++;
				while (range.r1 < range.r2 && !rows[range.r2].Visible)
					range.r2--;
				while (range.c1 < range.c2 && !cols[range.c1].Visible)
					range.c1++;
				while (range.c1 < range.c2 && !cols[range.c2].Visible)
					range.c2--;
			}
			return range;
		}

		internal void SaveState(XmlWriter writer)
		{
			ScrollManagerRef.f(writer);
		}
		#endregion

		#region ** Paint[single cell]

		internal Brush BackgroundBrush
		{
			get
			{
				return dataBinder.xf.ael.d();
			}
			// Only a fully opaque SolidBrush is kept; any other brush, or any alpha below 255, is
			// stored as null.
			set
			{
				SolidBrush solidBrush = value as SolidBrush;
				if (solidBrush == null || solidBrush.Color.A != 255)
				{
					value = null;
				}
				dataBinder.xf.ael.c(value);
			}
		}

		/// <summary>
		/// Runs only when bn_ is set and the column carries flag b. The band uses the column's
		/// clipped extent at TopRow and spans height pixels from the client top.
		/// </summary>
		private void PaintHighlightBand(PaintEventArgs pe, int colIndex, int height, DrawColorMode draw = DrawColorMode.Color)
		{
			if (!dataBinder.bn_ || (Cols[colIndex].act & RowStateFlags.b) == 0)
				return;

			Rectangle rc = GetCellRectDisplay(TopRow, colIndex, true, true);
			rc.Y = ClientRectangle.Top;
			rc.Height = height;

			// Painting is skipped when the band lies off-screen, has no width, or falls outside
			// the clip region. The fill is LightGray at alpha 120, converted to grayscale in
			// Grayscale mode.
			if (rc.X < ClientRectangle.Right && rc.Width > 0 && pe.Graphics.IsVisible(rc))
			{
				Color clr = Color.FromArgb(120, Color.LightGray);
				if (draw == DrawColorMode.Grayscale)
					clr = CellPainter.ToGrayscaleColor(clr);

				using (Brush focusBrush = new SolidBrush(clr))
					pe.Graphics.FillRectangle(focusBrush, rc);
			}
		}
		#endregion
	}
}
