namespace C1.Win.BrateTra
{
	using System;
	using System.Drawing;
	using System.Data;
	using System.Windows.Forms;

	/// <summary>
	/// Handles drag mode when implemented in the grid.
	/// </summary>
	internal class DragSourceHandler
	{
		/// <summary>
		/// Width in pixels of the border band around the drag area that starts a drag.
		/// </summary>
		internal const int DragTolerance = 3;
		internal const string SourceFormatName = "c1fg_src";
		internal const string DestinationFormatName = "c1fg_dst";

		private BrateTraBase _g;
		private DragModeEnum _dragMode;

		internal DragSourceHandler(BrateTraBase g)
		{
			_g = g;
			_dragMode = DragModeEnum.Manual;
		}

		#region ** object model

		/// <summary>
		/// Gets a value indicating how the grid starts drag-and-drop operations.
		/// </summary>
		public DragModeEnum GetDragMode()
		{
			return _dragMode;
		}

		/// <summary>
		/// Sets a value indicating how the grid starts drag-and-drop operations.
		/// </summary>
		public void SetDragMode(DragModeEnum value)
		{
			_dragMode = value;
		}
		#endregion

		#region ** events

		public bool CanStartDrag(MouseEventArgs e)
		{
			// check if we support dragging
			if (_dragMode == DragModeEnum.Manual)
				return false;

			// check if the grid has focus
			if (!_g.Focused)
				return false;

			// be sure we're over a selected cell and that the cell is not a fixed cell
			Point cellPt = _g._HitTestCell(e.X, e.Y);
			if (cellPt.Y < _g.Rows.Fixed || cellPt.X < _g.Cols.Fixed)
				return false;

			// check if we're over a real drag area
			Rectangle r = new Rectangle(-100, -100, -100, -100); // default is to prevent drag
			if (_g.SelectionMode == SelectionModeEnum.ListBox)
			{
				if (_g.Rows[cellPt.Y].Selected)
				{
					r = _g.GetCellRect(cellPt.Y, cellPt.X, false);
				}
			}
			else
			{
				// handle Cells and Row SelectionMode
				CellRange sr = _g.Selection;
				Rectangle r1 = _g.GetCellRect(sr.StartRow, sr.StartCol, false);
				Rectangle r2 = _g.GetCellRect(sr.EndRow, sr.EndCol, false);
				r = Rectangle.Union(r1, r2);
			}

			if (!r.Contains(e.X, e.Y))
				return false;

			// only the border of the drag area starts a drag
			r.Inflate(-DragTolerance, -DragTolerance);
			if (r.Contains(e.X, e.Y))
				return false;
			return true;
		}

		public void StartDrag(MouseEventArgs e)
		{
			// to enable dragging
			DragDropEffects okEffects = DragDropEffects.None;
			switch (_dragMode)
			{
				case DragModeEnum.Manual:
					return;

				case DragModeEnum.Automatic:
					okEffects = DragDropEffects.Copy | DragDropEffects.Move; // allow copy and move
					break;

				case DragModeEnum.AutomaticCopy:
					okEffects = DragDropEffects.Copy; // allow copy
					break;

				case DragModeEnum.AutomaticMove:
					okEffects = DragDropEffects.Move; // allow move
					break;
			}

			CellRange sel = _g.Selection;

			// data format is the text of the current selection
			string data = null;
			if (_g.SelectionMode == SelectionModeEnum.ListBox)
			{
				data = _g._Impl.ClipGetRows(ClipboardCopyModeEnum.DataOnly, true);
			}
			else
			{
				data = _g._Impl.ClipGetText(sel, ClipboardCopyModeEnum.DataOnly, true);
			}

			IDataObject ddd = new DataObject(data);

			// let user override the okEffects
			_g.OnCustomDragDropSupport(ddd, ref okEffects);
			// A handler can set okEffects to None to cancel the drag.
			if (okEffects != DragDropEffects.None)
			{
				ddd.SetData("c1fg_src", _g._Impl);
				// request a drag operation
				DragDropEffects retEffect =	_g.DoDragDrop(ddd, okEffects);

				// if we're moving, remove current data
				if ((retEffect & DragDropEffects.Move) != 0)
				{
					// assume the drop went elsewhere
					CellRange dst = _g.GetCellRange(-1, -1);
					// if the drop went to this grid, keep the dropped cells
					if (Equals(ddd.GetData(DestinationFormatName), (object)_g._Impl))
					{
						// A drop into this grid selects the pasted block, so ClearExcept leaves
						// those cells alone where they overlap the source.
						dst = _g.Selection;
					}
					// clear the source
					sel.ClearExcept(dst);
				}
			}
		}
		#endregion
	}
}
