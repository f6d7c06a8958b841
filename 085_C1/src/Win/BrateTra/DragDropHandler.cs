namespace C1.Win.BrateTra
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Allows automatic drag and drop between cells.
	/// </summary>
	internal class DragDropHandler
	{
		/// <summary>
		/// Created per grid; only DropModeEnum.Automatic makes the drag events below do anything.
		/// </summary>
		private BrateTraBase _g;
		private DropModeEnum _dropMode;
		private long _lastDrag;
		private int _dim;
		private Point _sp;
		/// <summary>
		/// Timings are in milliseconds: the first scroll step waits _initialDelay, later steps wait
		/// _delay; _delta holds whichever applies now.
		/// </summary>
		private long _initialDelay = 500;
		private long _delay = 50;
		private long _delta = 500;

		#region ** ctor

		internal DragDropHandler(BrateTraBase g)
		{
			_g = g;
			_dropMode = DropModeEnum.None;
			_sp = new Point(0, 0);
		}
		#endregion

		#region ** object model

		/// <summary>
		/// Gets a value indicating how the grid accepts drag-and-drop operations.
		/// </summary>
		public DropModeEnum GetDropMode()
		{
			return _dropMode;
		}

		/// <summary>
		/// Sets a value indicating how the grid accepts drag-and-drop operations.
		/// </summary>
		public void SetDropMode(DropModeEnum value)
		{
			_dropMode = value;
			// The grid only receives drag events while AllowDrop is set, so any mode other than
			// None turns it on.
			_g.AllowDrop = _dropMode != DropModeEnum.None;
		}
		#endregion

		#region ** events

		public void DragEnter(DragEventArgs e)
		{
			if (_dropMode != DropModeEnum.Automatic)
				return;

			// set default effect
			e.Effect = DragDropEffects.None;

			// if the data is not text, ignore it
			string text = GetText(e.Data);
			// Non-text data and empty text both leave the effect at None, which also turns off
			// DragOver handling for this drag.
			if (!string.IsNullOrEmpty(text)) e.Effect = GetDragDropEffect(e);
		}

		public void DragOver(DragEventArgs e)
		{
			if (_dropMode != DropModeEnum.Automatic)
				return;

			// update the effect for the current key state
			if (e.Effect != DragDropEffects.None)
			{
				e.Effect = GetDragDropEffect(e);
			}

			// scroll the grid while dragging near its edges
			if (e.Effect != DragDropEffects.None)
			{
				DoAutoScroll(e);
			}
		}

		public void Drop(DragEventArgs e)
		{
			// The drop is ignored unless the mode is Automatic and the source allows some effect.
			if (_dropMode != DropModeEnum.Automatic || e.AllowedEffect == DragDropEffects.None)
				return;

			// find the drop cell
			HitTestInfo ht = _g.HitTest();
			CellRange rg = _g.GetCellRange(ht.Row, ht.Column);
			// Drops onto fixed rows or columns are rejected; the range is then stretched to the
			// grid's far corner so the pasted text can fill it.
			if (rg.StartRow < _g.Rows.Fixed || rg.StartCol < _g.Cols.Fixed) return;
			rg.EndRow = _g.Rows.Count - 1;
			rg.EndCol = _g.Cols.Count - 1;

			// when dragging rows within this grid, start at the first scrollable column
			if (Equals(e.Data.GetData("c1fg_src"), _g._Impl))
			{
				SelectionModeEnum selection = _g.SelectionMode;
				if (selection == SelectionModeEnum.ListBox)
				{
					rg.StartCol = _g.Cols.Fixed;
				}
			}

			// get data and dimensions
			string data = GetText(e.Data);
			if (data.Length == 0)
				return;
			// Returns the size in cells of the pasted block; for example, 2 lines of 3
			// tab-separated values give 3 wide by 2 high.
			System.Drawing.Size ds = _g.StringToRange(rg, data, true, false);

			// create new selection range
			rg.EndCol = rg.StartCol + ds.Width - 1;
			rg.EndRow = rg.StartRow + ds.Height - 1;
			// Selects exactly the pasted block, for example rows 5 to 6 and cols 2 to 4 when the
			// drop cell is (5,2).
			_g.Select(rg, false);
			// Marks the drop target so the source grid can tell whether a move ended in itself;
			// failures from the data object are ignored.
			try  { e.Data.SetData("c1fg_dst", _g._Impl); } catch { }
		}

		#endregion

		#region ** autoscroll

		/// <summary>
		/// Throttled so the grid scrolls at most once per _delta milliseconds while the pointer
		/// rests near an edge.
		/// </summary>
		void DoAutoScroll(DragEventArgs e)
		{
			// get direction
			Keys dir = AutoScrollDir(e);
			if (dir == Keys.None)
			{
				e.Effect &= ~DragDropEffects.Scroll;
				// Resetting _lastDrag makes the next edge visit start again with the initial delay
				// and step sizes.
				_lastDrag = 0;
				return;
			}

			// turn on scrolling
			e.Effect |= DragDropEffects.Scroll;

			// update scrolling parameters
			long now = System.DateTime.Now.Ticks / 10000;
			if (_lastDrag == 0)
			{
				// initialize
				_dim = 0;
				_sp.X = _g.Cols.DefaultSize / 3;
				_sp.Y = _g.Rows.DefaultSize / 2;
				_lastDrag = now;
				_delta = _initialDelay;
				// The first call only arms the timer; nothing scrolls until _initialDelay has
				// passed.
				return;
			}
			if ((now - _lastDrag) < _delta)
				return;
			_lastDrag = now;
			_delta = _delay;

			// speed up vertical scrolling
			_dim++;
			// Every 20 steps the vertical step grows by half a row, up to a cap of about ten rows
			// per step.
			if (_dim % 20 == 0 && _sp.Y < _g.Rows.DefaultSize * 10)
			{
				_sp.Y += _g.Rows.DefaultSize / 2;
			}

			// compute new scroll position
			Point pt = _g.ScrollPosition;
			switch (dir)
			{
				case Keys.Left:
					// ScrollPosition is zero or negative, so adding moves the view toward the
					// start and subtracting moves it toward the end.
					pt.X += _sp.X;
					break;
				case Keys.Right:
					pt.X -= _sp.X;
					break;
				case Keys.Up:
					pt.Y += _sp.Y;
					break;
				case Keys.Down:
					pt.Y -= _sp.Y;
					break;
			}
			_g.ScrollPosition = pt;
		}

		Keys AutoScrollDir(DragEventArgs e)
		{
			// parameters
			int sensitivity = 10; 

			// find scrollable window
			Rectangle rc = _g.ScrollableRectangle;
			// Inflated by 1 so a pointer on the very border still counts as inside.
			rc.Inflate(1, 1);

			// find window-relative mouse point
			Point pt = new Point(e.X, e.Y);
			pt = _g.PointToClient(pt);

			// find scrolling direction
			if (rc.Contains(pt))
			{
				// Tested in this order, so at a corner left or right wins over up or down.
				if (pt.X <= rc.Left + sensitivity)
				{
					return Keys.Left;
				}
				if (pt.X >= rc.Right - sensitivity)
				{
					return Keys.Right;
				}
				if (pt.Y <= rc.Top + sensitivity)
				{
					return Keys.Up;
				}
				if (pt.Y >= rc.Bottom - sensitivity)
				{
					return Keys.Down;
				}
			}
			return Keys.None;
		}
		#endregion

		#region ** utilities

		DragDropEffects GetDragDropEffect(DragEventArgs e)
		{
			// Bit 8 of KeyState is the Ctrl key; Ctrl asks for copy, otherwise move is tried.
			bool control = ((e.KeyState & 8) != 0);
			DragDropEffects effect = control ? DragDropEffects.Copy : DragDropEffects.Move;
			if ( effect == DragDropEffects.Move
				&& (effect & e.AllowedEffect) == 0) effect = DragDropEffects.Copy;
			// Dropped file names are always copied, never moved.
			if ( effect == DragDropEffects.Move
				&& e.Data.GetDataPresent(DataFormats.FileDrop)) effect = DragDropEffects.Copy;
			return effect;
		}
		// Gets the text from an IDataObject.
		string GetText(IDataObject data)
		{
			if (data.GetDataPresent(DataFormats.Text))
			{
				return (string)data.GetData(DataFormats.Text);
			}
			// File names are joined with CRLF, so each one lands in its own row.
			if (data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] strs = (string[])data.GetData(DataFormats.FileDrop);
				string text = string.Empty;
				for (int i = 0; i < strs.Length; i++)
				{
					if (i > 0) text += "\r\n";
					text += strs[i];
				}
				return text;
			}
			// Returns null when neither text nor files are present; callers use IsNullOrEmpty or
			// only run after DragEnter found text.
			return null;
		}
		#endregion
	}
}
