using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;

using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Styles;

#region ** private Drag::Drop

namespace C1.Win.BrateTra
{
	internal class DropModeHandler
	{
		// ** fields
		BrateTraBase  _g;
		DropModeEnum    _drop;
		long            _time;
		int             _step;
		System.Drawing.Point    _scrollDelta;

		// scrolling speed
		long            _scrollDelay = 500;     // initial delay
		long            _scrollInterval = 50;   // steady delay
		long            _scrollElapsed = 500;   // delay to check

		// ** ctor
        internal DropModeHandler(BrateTraBase g)
		{
			// save owner grid
            _g = g;

			// initialize variables
            _drop = DropModeEnum.None;
			// The scroll steps are set when each scroll sequence starts, from the current default
			// row and column sizes.
			_scrollDelta = new System.Drawing.Point(0, 0);
		}

		// ** properties
		public DropModeEnum DropMode
		{
			get { return _drop; }
			set
			{
				_drop = value;
				// AllowDrop follows the mode so the control receives drag events only when
				// dropping is enabled.
				_g.AllowDrop = (_drop != DropModeEnum.None);
			}
		}

  		// ** implementation		
		// DragEnter: check whether this grid can accept this drop
		public void HandleDragEnter(DragEventArgs e)
		{
			// not here
			if (_drop != DropModeEnum.Automatic)
				return;

			// normally not allowed
			e.Effect = DragDropEffects.None;
 
			// should have data
			string data = GetData(e.Data);
			if (!string.IsNullOrEmpty(data))
				e.Effect = GetDropEffect(e);
		}
		// DragOver: provide visual feedback, auto-scroll
        public void HandleDragOver(DragEventArgs e)
        {
			// not here
			if (_drop != DropModeEnum.Automatic)
				return;

			// normally not allowed
			if (e.Effect != DragDropEffects.None)
				e.Effect = GetDropEffect(e);
 
			// and scroll if necessary
			if (e.Effect != DragDropEffects.None)
				Scroll(e);
        }
		// DragDrop: move data into selection area
        public void HandleDragDrop(DragEventArgs e)
        {
			// not here
			if (_drop != DropModeEnum.Automatic)
				return;

			// not allowed?
			if (e.AllowedEffect == DragDropEffects.None)
				return;

			// get cell where data will be dropped
			HitTestInfo ht = _g.HitTest();
			CellRange rg = _g.GetCellRange(ht.Row, ht.Column);

			// no dropping on fixed cells
			if (rg.r1 < _g.Rows.Fixed || rg.c1 < _g.Cols.Fixed)
				return;

			// extend the range to the end of the grid
			rg.r2 = _g.Rows.Count - 1;
			rg.c2 = _g.Cols.Count - 1;

			// in ListBox selection mode all pasting is by row
			if (Object.Equals(e.Data.GetData(DragModeHandler.SourceFormat), _g.Core))
			{
				SelectionModeEnum selMode = _g.SelectionMode;
				if (selMode == SelectionModeEnum.ListBox)
				{
					rg.c1 = _g.Cols.Fixed;
				}
			}

			// get formatted data into a string array (using '\t' and '\n')
			string data = GetData(e.Data);
			if (string.IsNullOrEmpty(data))
				return;
			
			// expand ending range to fit
			System.Drawing.Size siz = _g.Core.PasteText(_g, rg, data, true, false);
			rg.c2 = rg.c1 + siz.Width - 1;
			rg.r2 = rg.r1 + siz.Height - 1;

			// select the pasted range
			_g.Select(rg, false);
			// Tells the source grid the drop landed here; failures are ignored because the data
			// object may not accept extra formats.
			try { e.Data.SetData(DragModeHandler.DestFormat, _g.Core); } 
			catch {}
		}

        // ** implementation
		// scroll when dragging over the edge of the grid
		private void Scroll(DragEventArgs e)
		{
			// not near an edge: stop scrolling
			Keys key = ScrollKey(e);
			if (key == Keys.None)
			{
				// Leaving the edge zone clears Scroll and resets the timer, so re-entering waits
				// the full initial delay again.
				e.Effect &= ~DragDropEffects.Scroll;
				_time = 0;
				return;
			}
			e.Effect |= DragDropEffects.Scroll;

			// see if it's time to scroll
			DateTime now = DateTime.Now;
			long nowms = now.Ticks / TimeSpan.TicksPerMillisecond;
			// _time of zero means no scroll sequence is running; the first call only arms the
			// timer with the 500 ms delay.
			if (_time == 0)
			{
				// first time, no scroll
				_step = 0;
				_scrollDelta.X = _g.Cols.DefaultSize / 3;   // 1/3 col steps
				_scrollDelta.Y = _g.Rows.DefaultSize / 2;   // 1/2 row step

				// save time, wait for long delay
				_time = nowms;
				_scrollElapsed = _scrollDelay;
				return;
			}

			// subsequent queries
			if (nowms - _time < _scrollElapsed)
				return;

			// it is scrolling time
			_time = nowms;
			// After the first scroll, steps come every 50 ms.
			_scrollElapsed = _scrollInterval; // scroll rapidly

			// see if we should speed up (vertically)
			if (++_step % 20 == 0 && _scrollDelta.Y < 10 * _g.Rows.DefaultSize)
				_scrollDelta.Y += _g.Rows.DefaultSize / 2;

			// show something
			System.Drawing.Point pt = _g.ScrollPosition;
			// ScrollPosition is negative as content moves, so scrolling toward the left or top
			// edge increases it and toward the right or bottom decreases it.
			switch (key)
			{
				case Keys.Left:
					pt.X += _scrollDelta.X;
					break;
				case Keys.Right:
					pt.X -= _scrollDelta.X;
					break;
				case Keys.Up:
					pt.Y += _scrollDelta.Y;
					break;
				case Keys.Down:
					pt.Y -= _scrollDelta.Y;
					break;
			}
			_g.ScrollPosition = pt;
		}
		// ScrollKey: check whether we should scroll while dragging
		private Keys ScrollKey(DragEventArgs e)
		{
   			// add some padding so we scroll before we get to the edge of the grid
			int PAD = 10;

			// get grid scroll rectangle
			Rectangle sr = _g.ScrollableRectangle;
			sr.Inflate(1, 1); // scrollable rectangle has a bug!

			// get mouse client coordinates
			System.Drawing.Point pt = new System.Drawing.Point(e.X, e.Y);
			pt = _g.PointToClient(pt);

			// check whether we are dragging the cursor near the edges and scroll if so...
			if (sr.Contains(pt))
			{
				// Edges are tested left, right, top, bottom, so in a corner horizontal scrolling
				// wins.
				if (pt.X <= sr.Left + PAD) return Keys.Left;
				if (pt.X >= sr.Right - PAD) return Keys.Right;
				if (pt.Y <= sr.Top + PAD) return Keys.Up;
				if (pt.Y >= sr.Bottom - PAD) return Keys.Down;
			}

			// just in case
			return Keys.None;
		}
		// GetDropEffect: determine where to get data from (copy a-la Windows Explorer)
		private DragDropEffects GetDropEffect(DragEventArgs e)
		{
			// Bit 8 of KeyState is the Ctrl key; Ctrl forces a copy like Windows Explorer.
			bool copy = (e.KeyState & 8) != 0;	// CTRL IS PRESSED
			DragDropEffects efx = copy
				? DragDropEffects.Copy
				: DragDropEffects.Move;

			// downgrade if necessary
			if (efx == DragDropEffects.Move && (efx & e.AllowedEffect) == 0)
				efx = DragDropEffects.Copy;

			// FileDrop is copy, always
			if (efx == DragDropEffects.Move && e.Data.GetDataPresent("FileDrop"))
				efx = DragDropEffects.Copy;

			// done
			return efx;
		}
		// get text from drop data (file names separated by \r\n or clip text)
		private string GetData(System.Windows.Forms.IDataObject dataObject)
		{
			// stringized data
			if (dataObject.GetDataPresent(DataFormats.Text))
			{
				return (string)dataObject.GetData(DataFormats.Text);
			}

			// file drag-drop
			if (dataObject.GetDataPresent(DataFormats.FileDrop))
			{
				string[] fileNames = (string[])dataObject.GetData(DataFormats.FileDrop);
				string text = string.Empty;
				// File names are joined with line breaks so each lands in its own row when pasted.
				for (int iFile = 0; iFile < fileNames.Length; iFile++)
				{
					if (iFile > 0)
					{
						text += "\r\n"; // separate names with line breaks
					}
					text += fileNames[iFile];
				}
				return text;
			}

			// can't handle this
			return null;
		}
	}
    internal class DragModeHandler
	{
		internal const int SelectionMargin = 3;	// candidate for dragging
		internal const string SourceFormat = "c1fg_src";
		internal const string DestFormat = "c1fg_dst";

		// ** fields
		BrateTraBase       _g;
		DragModeEnum	     _drag;

		// ** ctor
        internal DragModeHandler(BrateTraBase g)
		{
			_g = g;
			_drag = DragModeEnum.Manual;
		}

		// ** object model
		public DragModeEnum DragMode
		{
			get { return _drag; }
			set { _drag = value; }
		}

		// ** implementation
		// candidate for dragging?
		public bool CanStartDrag(MouseEventArgs e)
		{
			// manual dragging?
			if (_drag == DragModeEnum.Manual)
				return false;

			// click in the grid?
			if (!_g.Focused)
				return false;

			// get hit-test information
			System.Drawing.Point pt = _g.GetCellAt(e.X, e.Y, true);
			if (pt.Y < _g.Rows.Fixed || pt.X < _g.Cols.Fixed)
				return false;

			// yes, mouse down on a cell, ready to drag?
			System.Drawing.Rectangle rc = new System.Drawing.Rectangle(-100, -100, -100, -100);
			if (_g.SelectionMode == SelectionModeEnum.ListBox)
			{
				if (_g.Rows[pt.Y].Selected)
				{
					rc = _g.GetCellRect(pt.Y, pt.X, false);
				}

			}
			else
			{
				CellRange sel = _g.Selection;
				System.Drawing.Rectangle tl = _g.GetCellRect(sel.r1, sel.c1, false);
				System.Drawing.Rectangle br = _g.GetCellRect(sel.r2, sel.c2, false);
				rc = System.Drawing.Rectangle.Union(tl, br); // selection rectangle
			}

			// cursor must be within the selection
			if (!rc.Contains(e.X, e.Y))
				return false;

			// and near its border
			rc.Inflate(-SelectionMargin, -SelectionMargin);
			if (rc.Contains(e.X, e.Y))
				return false;

			// ok! is in selection, is large enough, etc.
			return true;
		}
		// start dragging data
		public void StartDrag(MouseEventArgs e)
		{
			// validate drag mode
			DragDropEffects efx = DragDropEffects.None;
			switch (_drag)
			{
				case DragModeEnum.Manual:
					return;
				case DragModeEnum.Automatic:
					efx = DragDropEffects.Copy | DragDropEffects.Move;
					break;
				case DragModeEnum.AutomaticCopy:
					efx = DragDropEffects.Copy;
					break;
				case DragModeEnum.AutomaticMove:
					efx = DragDropEffects.Move;
					break;
			}

			// create data object
			CellRange   sel = _g.Selection;
			string      data = (_g.SelectionMode == SelectionModeEnum.ListBox)
                ? _g.Core.GetClipboardText(ClipboardCopyModeEnum.DataOnly, true)
                : _g.Core.GetRangeClipboardText(sel, ClipboardCopyModeEnum.DataOnly, true);
			System.Windows.Forms.IDataObject dataObject = new DataObject(data);

			// can we handle this?
			_g.RaiseStartDrag(dataObject, ref efx);
			if (efx == DragDropEffects.None)
				return;

			// OK, ready to start drag-drop operation
			dataObject.SetData(SourceFormat, _g.Core);

			// execute drag/drop
			DragDropEffects ok = _g.DoDragDrop(dataObject, efx);

			// if move, remove source after operation; otherwise we're done
			if ((ok & DragDropEffects.Move) != 0)
			{
				// get destination range
				CellRange rgDst = _g.GetCellRange(-1, -1);

				// was destination the same as this grid?
				// (this leaves out the other grids in the app, but allows for some speedups)
				object dstId = dataObject.GetData(DestFormat);
				// For a drop within this grid, only the source cells outside the new selection are
				// cleared, so the moved data isn't erased.
				if (Object.Equals(dstId, _g.Core))
				{
					rgDst = _g.Selection;
				}

				// destination overwrites source
				sel.ClearExcept(rgDst);
			}
		}
	}	

	// ** event argument classes
	public class BeforeMouseDownEventArgs : EventArgs
	{
		// ** fields
		public readonly MouseButtons    Button;             // pressed button
		public readonly int             Clicks;             // number of clicks
		public readonly int             X;                  // mouse X
		public readonly int             Y;                  // mouse Y
		public readonly int             Delta;              // mouse wheel delta
		public bool                     Cancel;             // cancel action

		// ** ctors
		public BeforeMouseDownEventArgs(MouseEventArgs e)
		{
			this.Button      = e.Button;
			this.Clicks      = e.Clicks;
			this.X           = e.X;
			this.Y           = e.Y;
			this.Delta       = e.Delta;
			this.Cancel      = false;
		}
		public BeforeMouseDownEventArgs(BrateTraBase view, MouseButtons buttons, int clicks)
		{
			this.Button     = buttons;
			this.Clicks     = clicks;
			System.Drawing.Point pt = view.PointToClient(Control.MousePosition);
			this.X          = pt.X;
			this.Y          = pt.Y;
			this.Delta      = 0;
			this.Cancel     = false;
		}
	}
	public  class DragRowColEventArgs : EventArgs
	{
		// ** fields
		public readonly int                 Row;                // row index
		public readonly int                 Col;                // cel index
		public int                          Position;           // new position (row or col)
		public bool                         Cancel;             // cancel action

		// ** ctors
		public DragRowColEventArgs(int row, int col, int position)
		{
			this.Row        = row;
			this.Col        = col;
			this.Position   = position;
			this.Cancel     = false;
		}
	}
	public class SortColEventArgs : EventArgs
	{
		// ** fields
		public readonly int                 Col;                // column being sorted
		public SortFlags                    Order;              // sort order
		public bool                         Cancel;             // cancel sort
		public bool                         Handled;			// no need to run default code

		// ** ctors
		public SortColEventArgs(int col, SortFlags order)
		{
			this.Col        = col;
			this.Order      = order;
			this.Cancel     = false;
			this.Handled	= false;
		}
	}
	public  class RowColEventArgs : EventArgs
	{
		// ** fields
		public readonly int                 Row;                // row index
		public readonly int                 Col;                // cel index
		public bool                         Cancel;             // cancel action

		// ** ctors
		public RowColEventArgs(int row, int col)
		{
			this.Row        = row;
			this.Col        = col;
			this.Cancel     = false;
		}
	}
	public  class RangeEventArgs : EventArgs
	{
		// ** fields
		public readonly CellRange   OldRange;                   // old range
		public readonly CellRange   NewRange;                   // new range
		public bool                 Cancel;                     // cancel action

		// ** ctors
		public RangeEventArgs(CellRange rgOld, CellRange rgNew)
		{
			this.OldRange   = rgOld;
			this.NewRange   = rgNew;
			this.Cancel     = false;
		}
	}
	public  class ToolTipEventArgs : RowColEventArgs
	{
		// ** fields
		public string               ToolTipText;

		// ** ctors
		public ToolTipEventArgs(int row, int col, string toolTipText)
			: base(row, col)
		{
			this.ToolTipText = toolTipText;
		}
	}
	public class KeyEditEventArgs : EventArgs
	{
		// ** fields
		public readonly int             Row;                // current row
		public readonly int             Col;                // current column
		public readonly int             KeyValue;           // key value
		public readonly Keys            KeyCode;            // key code
		public readonly Keys            KeyData;            // Key data
		public readonly Keys            Modifiers;          // modifier keys (Shift/Control/Alt)
		public readonly bool            Alt;                // 'alt' is pressed
		public readonly bool            Control;            // 'Ctrl' is pressed
		public readonly bool            Shift;              // 'Shift' is pressed
		public bool                     Handled;            // event was handled

		// ** ctors
		public KeyEditEventArgs(int row, int col, KeyEventArgs e)
		{
			this.Row = row;
			this.Col = col;
			this.Alt = e.Alt;
			this.Shift = e.Shift;
			this.Control = e.Control;
			this.KeyCode = e.KeyCode;
			this.KeyData = e.KeyData;
			this.KeyValue = e.KeyValue;
			this.Modifiers = e.Modifiers;
			this.Handled = false;
		}
	}
	public class KeyPressEditEventArgs : EventArgs
	{
		// ** fields
		public readonly int             Row;                // current row
		public readonly int             Col;                // current column
		public char                     KeyChar;            // The Char value of the pressed key.	
		public bool                     Handled;            // event was handled

		// ** ctors
		public KeyPressEditEventArgs(int row, int col, char key)
		{
			this.Row = row;
			this.Col = col;
			this.KeyChar = key;
			this.Handled = false;
		}
	}
	public class ValidateEditEventArgs : EventArgs
	{
		// ** fields
		public readonly int                 Row;                // row index
		public readonly int                 Col;                // cel index
		public readonly CheckEnum           Checkbox;           // checkbox state
		public bool                         Cancel;             // cancel action
		public EditorValidationFailedReason FailedReason;       // why a column's validation rule failed

		// ** ctors
		public ValidateEditEventArgs(int row, int col, CheckEnum check)
		{
			this.Row        = row;
			this.Col        = col;
			this.Checkbox   = check;
			this.Cancel     = false;
		}
	}
	public  class GridErrorEventArgs : EventArgs
	{
		// ** fields
		public readonly int             Row;                // row index
		public readonly int             Col;                // cel index
		public readonly Exception       Exception;          // exception that occurred
		public bool                     Handled;            // default handling already done

		// ** ctors
        public GridErrorEventArgs(int row, int col, System.Exception exception, bool handled)
		{
			this.Row = row;
			this.Col = col;
            this.Exception = exception;
			this.Handled = handled;
		}
	}		
	public  class GetErrorInfoEventArgs : EventArgs
	{
		// ** fields
		public readonly int                 Row;                // row index
		public readonly int                 Col;                // cel index
		public string                       ErrorText;          // error to display in cell

		// ** ctors
		public GetErrorInfoEventArgs(int row, int col)
		{
			this.Row = row;
			this.Col = col;
			this.ErrorText = String.Empty;
		}
	}
	public  class OwnerDrawCellEventArgs : EventArgs
	{
		// ** fields
		public readonly Graphics    Graphics;               // graphics
		public readonly int         Row;                    // row index
		public readonly int         Col;                    // cel index
		public readonly Rectangle   Bounds;                 // where to draw
		public readonly bool        Measuring;              // user needs to know how much space is needed
		public bool                 Handled;                // default handling already done

        protected BrateTraBase    _view;                  // associated grid
        internal string             cellText;               // string wrapper
        internal Image              cellImage;              // image wrapper
        internal SellaRex          sellaRex;              // style wrapper
        internal bool               contentModified;        // user changed the content

		// ** ctors
        public OwnerDrawCellEventArgs(BrateTraBase view, Graphics g, int row, int col,
            SellaRex s, Rectangle rc, string text, Image img)
		{
            _view = view;
            sellaRex = s;
            cellText = text;
            cellImage = img;
            contentModified = false;

            this.Graphics = g;
            this.Row = row;
            this.Col = col;
            this.Bounds = rc;
			this.Handled = false;
			// An empty rectangle marks a measuring pass; DrawCell then draws nothing.
			this.Measuring = rc.Equals(Rectangle.Empty);
		}

        // ** properties
        public string Text
        {
            get { return cellText; }
            set
            {
                // Setting Text, Image or Style flags the content as changed so the grid uses the
                // handler's values.
                cellText = value;
                contentModified = true;
            }
        }
        public Image Image
        {
            get { return cellImage; }
            set
            {
                cellImage = value;
                contentModified = true;
            }
        }
        public SellaRex Style
        {
            get { return sellaRex; }
            set
            {
                sellaRex = value;
                contentModified = true;
            }
        }

        // draw with default settings
        public void DrawCell(DrawCellFlags flags)
        {
            if (Measuring || Bounds.Width == 0 || Bounds.Height == 0)
            {
                return;
            }
            _view.DrawCellBase(Graphics, Row, Col, StyleDisplay, Bounds, Text, Image, flags);
            Handled = true;
        }
        public void DrawCell()
        {
            DrawCell(DrawCellFlags.All);
        }

        protected internal C1.Win.BrateTra.Util.Styles.Style StyleDisplay
        {
            get
            {
                // Owner drawing needs a style; a handler that set Style to null gets this
                // exception on drawing.
                if (sellaRex == null)
                {
                    throw new NullReferenceException(RuntimeStrings.Errors.NullStyleInOwnerDraw);
                }

                // style assigned to this cell and its parent
                C1.Win.BrateTra.Util.Styles.Style s = sellaRex.nativeStyle;
                C1.Win.BrateTra.Util.Styles.Style q = s.GetParent();

                // style the grid picks for this cell
                C1.Win.BrateTra.Util.Styles.Style c = _view.ResolveSellaRex(this.Row, this.Col);

                // same style: just keep what we got.
                if (c.Equals(s) || c.Equals(q))
                {
                    return s;
                }

                // otherwise combine a copy with the grid's style, so the handler's style,
                // which other cells may share, keeps its own parent
                return s.DeepCopy().SetParent(c, false);
            }
        }
	}
	public  class UnboundValueEventArgs : EventArgs
	{
		// ** fields
        public readonly int         Row;                    // row index
        public readonly int         Col;                    // cel index
		public object               Value;                  // value to display

		// ** ctors
        public UnboundValueEventArgs(int row, int col, object value)
		{
			this.Row        = row;
			this.Col        = col;
			this.Value      = value;
		}
	}
	public  class SubtotalEventArgs : EventArgs
	{
		// ** fields
		public readonly AggregateEnum       Function;       // function name used in caption
		public readonly int                 Level;          // subtotal level 0..
		public readonly int                 GroupFrom;      // first column grouped
		public readonly int                 GroupTo;        // last column grouped
		public readonly int                 TotalOn;        // column used for caption
		public string                       Caption;        // caption to display
		public readonly int                 NewRowIndex;    // index of subtotal row
		public readonly bool                IsNewRow;       // true if still a new row
		public readonly int                 Top;            // first row in group
		public readonly int                 Bottom;         // last row in group
		public object                       AggregateValue; // value to display
		public SellaRex                    Style;          // Subtotal style
		public bool                         Cancel;         // cancel subtotal

		// ** ctors
        public SubtotalEventArgs(AggregateEnum function, int level, int groupFrom, int groupTo,
            int totalOn, string caption, int newRowIndex, bool isNewRow,
            int top, int bottom, object aggregateValue, SellaRex style)
		{
			this.Function = function;
			this.Level = level;
			this.GroupFrom = groupFrom;
			this.GroupTo = groupTo;
			this.TotalOn = totalOn;
			this.Caption = caption;
			this.NewRowIndex = newRowIndex;
			this.IsNewRow = isNewRow;
			this.Top = top;
			this.Bottom = bottom;
			this.AggregateValue = aggregateValue;
			this.Style = style;
		}
	}
	public  class GetLocalizedStringEventArgs : EventArgs
	{
		// ** fields
		public string Value;
		public readonly string ComponentName;
		public readonly Control Parent;
		public readonly Component Component;

		// ** ctors
		public GetLocalizedStringEventArgs(string value, string componentName, Control parent, Component component)
		{
			this.Value = value;
			this.ComponentName = componentName;
			this.Parent = parent;
			this.Component = component;
		}
    }
}
#endregion

#region ** internal ColFilter: FilterEditor, GlyphEditor, Filter persistence

namespace C1.Win.BrateTra
{
	internal class FilterManager
	{
		internal BrateTraBase grid;
		private bool _filtering;
		private bool _filterEditor;
		internal FilterManager(BrateTraBase g)
		{
			grid = g;
		}
		internal bool FiltersActive
		{
			get { return _filtering; }
			set
			{
				// Filters are reapplied only on an actual change, avoiding redundant refiltering.
				if (value != _filtering)
				{
					_filtering = value;
					grid.ApplyFilters();
				}
			}
		}

		internal bool FilterEditorEnabled
		{
			get { return _filterEditor; }
			set
			{
				if (value != _filterEditor)
				{
					_filterEditor = value;
					grid.ApplyFilters();
				}
			}
		}

		internal GlyphEnum GetGlyph(int row, int col)
		{
			IC1ColumnFilter filter = GetColumnFilter(col);
			if (filter != null)
			{
				if (filter.IsActive)
				{
					return GlyphEnum.FilteredColumn;
				}
				CellRange rgMerged = (grid as BrateTra).GetMergedRange(row, col);
                System.Drawing.Point ptHot = grid.HotTrack;
                // The editor glyph shows only when the hot-tracked cell and the cell at the first
                // visible row fall in this merged range.
                if (rgMerged.Contains(ptHot.Y, grid.HotTrack.X) && rgMerged.Contains(grid.Rows.FirstVisibleIndex(), col))
				{
					return GlyphEnum.FilterEditor;
				}
			}
			return GlyphEnum.Ascending;
		}

		internal IC1ColumnFilter GetColumnFilter(int col)
		{
			// While filtering is off every column reports no filter, which also hides the editor
			// and filter glyphs.
			if (_filtering)
			{
				if (col >= grid.Cols.Fixed && col < grid.Cols.Count)
				{
					return grid.Cols[col].Filter;
				}
			}
			return null;
		}

		internal void ShowFilterEditor(HitTestInfo ht)
		{
			IC1ColumnFilter filter = GetColumnFilter(ht.Column);
			if (filter != null)
			{
				Rectangle screenRect = grid.GetCellRectDisplay(ht.Row, ht.Column);
				screenRect = grid.RectangleToScreen(screenRect);
				FilterEditorForm feForm = new FilterEditorForm();
				feForm.Show(grid, ht.Column, screenRect, filter);
			}
		}

		internal static Type GetColumnType(Column col)
		{
			Type t = col.DataType;
			System.Collections.IDictionary dm = col.DataMap;
			if (dm != null)
			{
				// A data map's value type overrides the column's DataType; only the first value is
				// sampled, and an empty map keeps DataType.
				foreach (object v in dm.Values)
				{
					t = v.GetType();
					break;
				}
			}
			return t;
		}

		#region ** Filter persistence
		internal string SaveFilters()
		{
			StringBuilder sb = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = Encoding.UTF8;
			// Entitized newlines keep line breaks inside attribute values intact when read back.
			settings.NewLineHandling = NewLineHandling.Entitize;
			settings.OmitXmlDeclaration = true;
			using (XmlWriter writer = XmlWriter.Create(sb, settings))
			{
				writer.WriteStartElement("ColumnFilters");
				foreach (Column col in grid.Cols)
				{
					// A column holding a bare ConditionFilter or ValueFilter is wrapped in a
					// ColumnFilter so all kinds are written in one format.
					ColumnFilter cf = col.ActiveFilter as ColumnFilter;
					if (cf == null)
					{
						ConditionFilter condl = col.ActiveFilter as ConditionFilter;
						if (condl != null)
						{
							cf = new ColumnFilter();
							cf.ConditionFilter = condl;
						}
						ValueFilter valf = col.ActiveFilter as ValueFilter;
						if (valf != null)
						{
							cf = new ColumnFilter();
							cf.ValueFilter = valf;
						}
					}
					// A filter of the program's own (IC1ColumnFilter2, e.g. on BaseFilter) writes its own definition
					// on an element named for its type, as the newer version's filter manager does.
					IC1ColumnFilter2 custom = col.ActiveFilter as IC1ColumnFilter2;
					if (cf == null && custom != null)
					{
						Type type = custom.GetType();
						writer.WriteStartElement(type.Name);
						writer.WriteAttributeString("TypeNamespace", type.Namespace);
						writer.WriteAttributeString("ColumnIndex", (col.Index - grid.Cols.Fixed).ToString());
						if (!string.IsNullOrEmpty(col.Name))
						{
							writer.WriteAttributeString("ColumnName", col.Name);
						}
						custom.WriteXmlDefinition(writer);
						writer.WriteEndElement();
					}
					if (cf != null)
					{
						writer.WriteStartElement("ColumnFilter");
						// Index is stored relative to Cols.Fixed so it stays valid if the number
						// of fixed columns changes; fixed columns get negative indices.
						int index = col.Index - grid.Cols.Fixed;
						writer.WriteAttributeString("ColumnIndex", index.ToString());
						if (!string.IsNullOrEmpty(col.Name))
						{
							writer.WriteAttributeString("ColumnName", col.Name);
						}
						if (col.AllowFiltering != AllowFiltering.Default)
						{
							writer.WriteAttributeString("AllowFiltering", col.AllowFiltering.ToString());
						}
						ConditionFilter condf = cf.ConditionFilter;
						// Only active parts are written; a column whose parts are all inactive
						// still gets an empty ColumnFilter element.
						if (condf != null && condf.IsActive)
						{
							writer.WriteStartElement("ConditionFilter");
							writer.WriteAttributeString("AndConditions", condf.AndConditions.ToString());
							WriteCondition(writer, condf.Condition1);
							WriteCondition(writer, condf.Condition2);
							writer.WriteEndElement();
						}
						ValueFilter valf = cf.ValueFilter;
						if (valf != null && valf.IsActive)
						{
							writer.WriteStartElement("ValueFilter");
							writer.WriteStartElement("ShowValues");
							foreach (object val in valf.ShowValues)
							{
								writer.WriteStartElement("Value");
								writer.WriteAttributeString("Value", ToInvariantString(val));
								if (val == null)
								{
									writer.WriteAttributeString("IsNull", "true");
								}
								else if (val == DBNull.Value)
								{
									writer.WriteAttributeString("IsDBNull", "true");
								}
								writer.WriteEndElement();
							}
							writer.WriteEndElement();
							writer.WriteEndElement();
						}
						writer.WriteEndElement();
					}
				}
				writer.WriteEndElement();
			}
			return sb.ToString();
		}

		private static void WriteCondition(XmlWriter writer, Condition condition)
		{
			// Inactive conditions are omitted, so the reader may see zero, one or two Condition
			// elements.
			if (condition.IsActive)
			{
				writer.WriteStartElement("Condition");
				writer.WriteAttributeString("Operator", condition.Operator.ToString());
				writer.WriteAttributeString("Parameter", ToInvariantString(condition.Parameter));
				writer.WriteEndElement();
			}
		}

		private static string ToInvariantString(object value)
		{
            if (value == null)
            {
                // Null is written as an empty string; readers tell it apart by the IsNull
                // attribute.
                return string.Empty;
            }
            else if (value is IFormattable)
			{
				// Invariant formatting keeps saved XML independent of the current culture, e.g.
				// 1.5 is never written as "1,5".
				return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
			}
            return value.ToString();
		}

        internal void LoadFilters(string xml)
		{
			// Every column filter is cleared first, so columns absent from the XML end up
			// unfiltered and an empty or null string simply removes all filters.
			foreach (Column col in grid.Cols)
			{
				col.Filter = null;
			}
			if (string.IsNullOrEmpty(xml))
			{
				return;
			}
			using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
			{
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element && reader.GetAttribute("TypeNamespace") != null)
					{
						// a filter of the program's own: made from its type and read from its own definition
						Column col = GetColumnFromAttribute(reader);
						reader.MoveToElement();
						string typeName = reader.GetAttribute("TypeNamespace") + Type.Delimiter + reader.Name;
						Type type = Type.GetType(typeName);
						// then by name in the loaded assemblies (a nested class has its namespace and name there too)
						string ns = reader.GetAttribute("TypeNamespace"), name = reader.Name;
						foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
						{
							if (type != null) break;
							type = asm.GetType(typeName);
							if (type == null && !asm.IsDynamic)
							{
								Type[] types;
								try { types = asm.GetTypes(); }
								catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
								type = Array.Find(types, t => t != null && t.Name == name && t.Namespace == ns);
							}
						}
						IC1ColumnFilter2 filter = type == null ? null : Activator.CreateInstance(type) as IC1ColumnFilter2;
						using (XmlReader definition = reader.ReadSubtree())
						{
							if (col != null && filter != null)
							{
								definition.MoveToContent();
								filter.ReadXmlDefinition(definition);
								col.Filter = filter;
							}
						}
						continue;
					}
					if (reader.NodeType == XmlNodeType.Element && reader.Name == "ColumnFilter")
					{
						// The subtree reader is taken while the outer reader is still on the
						// ColumnFilter element, so attributes can be read from both before the
						// subtree is consumed; the outer loop then continues after this element.
						XmlReader cfReader = reader.ReadSubtree();
						Column col = GetColumnFromAttribute(reader);
						if (col != null)
						{
							// Reset before parsing so a missing or unparsable AllowFiltering
							// attribute leaves the default rather than the column's previous
							// setting.
							col.AllowFiltering = AllowFiltering.Default;
							string filtering = cfReader.GetAttribute("AllowFiltering");
							if (filtering != null)
							{
								try
								{
									col.AllowFiltering = (AllowFiltering)Enum.Parse(typeof(AllowFiltering), filtering, true);
								}
								catch {}
							}
							ColumnFilter cf = ReadColumnFilter(cfReader, col.DataType);
							// Inactive definitions are dropped, leaving the column with the null
							// filter assigned above.
							if (cf.IsActive)
							{
								// Only the part the column permits is attached; with ByValue any
								// saved condition part is discarded.
								switch (col.AllowFiltering)
								{
									case AllowFiltering.ByValue:
										col.Filter = cf.ValueFilter;
										break;
									case AllowFiltering.ByCondition:
										col.Filter = cf.ConditionFilter;
										break;
									default:
										col.Filter = cf;
										break;
								}
							}
						}
					}
				}
			}
		}

        private Column GetColumnFromAttribute(XmlReader reader)
		{
			// A non-empty name wins over the index, so filters follow a named column even if
			// columns were reordered.
			if (reader.MoveToAttribute("ColumnName") && reader.ReadAttributeValue())
			{
				string name = reader.Value;
				if (!string.IsNullOrEmpty(name))
				{
					return grid.Cols[name];
				}
			}
			if (reader.MoveToAttribute("ColumnIndex") && reader.ReadAttributeValue())
			{
				int index = -1;
				if (int.TryParse(reader.Value, out index))
				{
					// Saved indices are relative to the first scrollable column, so adding
					// Cols.Fixed maps them back; with 1 fixed column, saved 0 becomes grid column
					// 1. Out-of-range results give null and the element is skipped.
					index += grid.Cols.Fixed;
					if (index <= -1 || index >= grid.Cols.Count)
					{
						return null;
					}
					return grid.Cols[index];
				}
			}
			// Reached only when the element has neither a non-empty ColumnName nor a parsable
			// ColumnIndex; the exception escapes LoadFilters, and columns cleared before it stay
			// without filters.
			throw new Exception("missing column id in filter definition");
		}

		private static ColumnFilter ReadColumnFilter(XmlReader reader, Type colType)
		{
			ColumnFilter cf = new ColumnFilter();
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element && reader.Name == "ConditionFilter")
				{
					XmlReader condReader = reader.ReadSubtree();
					condReader.Read();
					ReadConditionFilter(condReader, cf.ConditionFilter, colType);
				}
				if (reader.NodeType == XmlNodeType.Element && reader.Name == "ValueFilter")
				{
					XmlReader subReader = reader.ReadSubtree();
					ReadValueFilter(subReader, cf.ValueFilter, colType);
				}
			}
			return cf;
		}

		private static void ReadConditionFilter(XmlReader reader, ConditionFilter condf, Type colType)
		{
			if (reader.MoveToAttribute("AndConditions") && reader.ReadAttributeValue())
			{
				bool and = true;
				if (bool.TryParse(reader.Value, out and))
				{
					condf.AndConditions = and;
				}
			}
			// The first Condition element fills Condition1, the second fills Condition2 and stops
			// the loop; further Condition elements are ignored. Only active conditions are saved,
			// so a single saved condition always lands in Condition1.
			Condition condition = condf.Condition1;
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element && reader.Name == "Condition")
				{
					if (reader.MoveToAttribute("Operator") && reader.ReadAttributeValue())
					{
						ConditionOperator op = ConditionOperator.None;
						try
						{
							op = (ConditionOperator)Enum.Parse(typeof(ConditionOperator), reader.Value, true);
						}
						catch {}
						// An unknown operator name becomes ConditionOperator.None instead of
						// failing the load.
						condition.Operator = op;
					}
					if (reader.MoveToAttribute("Parameter") && reader.ReadAttributeValue())
					{
						condition.Parameter = ConvertValue(reader.Value, colType);
					}
					if (condition != condf.Condition1)
					{
						break;
					}
					condition = condf.Condition2;
				}
			}
		}

		private static void ReadValueFilter(XmlReader reader, ValueFilter valf, Type colType)
		{
			System.Collections.Generic.List<object> values = new System.Collections.Generic.List<object>();
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element && reader.Name == "Value")
				{
					// The null markers are checked before Value because null and DBNull were both
					// written with an empty Value string and would otherwise come back as strings.
					if (reader.MoveToAttribute("IsNull") && reader.ReadAttributeValue() && string.Equals(reader.Value, "true", StringComparison.OrdinalIgnoreCase))
					{
						values.Add(null);
					}
					else if (reader.MoveToAttribute("IsDBNull") && reader.ReadAttributeValue() && string.Equals(reader.Value, "true", StringComparison.OrdinalIgnoreCase))
					{
						values.Add(DBNull.Value);
					}
					else if (reader.MoveToAttribute("Value") && reader.ReadAttributeValue())
					{
						values.Add(ConvertValue(reader.Value, colType));
					}
				}
			}
			// ShowValues is replaced even when no Value elements were found, giving an empty
			// array.
			valf.ShowValues = values.ToArray();
		}

		private static object ConvertValue(string value, Type type)
		{
			// Untyped and string columns keep the raw text; a null type also returns here, so the
			// later type checks never see null.
			if (type == null || type == typeof(object) || type == typeof(string))
			{
				return value;
			}
			if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
			{
				// For nullable columns an empty string means no value; others are converted as the
				// underlying type.
				if (string.IsNullOrEmpty(value))
				{
					return null;
				}
				type = Nullable.GetUnderlyingType(type);
			}
			if (type.IsEnum)
			{
				// Enum parsing is outside the try block, so an unknown enum name throws and aborts
				// the whole load.
				return Enum.Parse(type, value, true);
			}
			try
			{
				// Invariant culture matches ToInvariantString on save, so numbers and dates
				// round-trip regardless of the user's locale; text that won't convert is kept as a
				// string.
				return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}
			catch
			{
				return value;
			}
		}
		#endregion
	}
}
#endregion
