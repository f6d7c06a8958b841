/*
 * Maps a grid-style input panel onto a single GridPanel child and lays it out. UpdateElements
 * clears the grid and rebuilds its columns, rows and cells from the column definitions, row
 * definitions and items of the wrapped InputGridPanel. Layout runs while the element is dirty: it
 * measures the grid, then sizes columns and rows by type. Absolute tracks get zoomed fixed sizes,
 * AutoSize tracks keep their measured sizes, and Percent tracks share what is left. GetLocation
 * turns a panel point into column and row indices using the laid-out track positions. In design
 * mode, Render draws dashed dividers between tracks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
	internal class XInputGridPanel : XInputLayoutPanelBase
	{
		/// <summary>
		/// _inputGridPanel supplies the definitions, items, Width, Height and owning input panel,
		/// while _gridPanel is the one child whose columns, rows and cells hold the laid-out
		/// elements.
		/// </summary>
		private readonly InputGridPanel _inputGridPanel;
		private readonly GridPanel _gridPanel;

		internal XInputGridPanel(InputGridPanel inputGridPanel) : base(inputGridPanel)
		{
			_inputGridPanel = inputGridPanel;

			_gridPanel = new GridPanel();
			this.Children.Add(_gridPanel);
		}

		internal ElementList GetElements()
		{
			return null;
		}

		/// <summary>
		/// Clearing must come first, because FillChildren only adds columns and rows, so refilling
		/// without it would append a second set of tracks.
		/// </summary>
		internal void UpdateElements()
		{
			ClearChildren();
			FillChildren();
		}

		/// <summary>
		/// Returns (column index, row index) rather than pixels; the grid is laid out first if
		/// dirty, so the track positions read below are current, and a point outside every track
		/// yields 0 on that axis.
		/// </summary>
		internal Point GetLocation(Point location)
		{
			if (IsDirty)
			{
				using (var g = InputComponent.InputPanel.CreateGraphics())
				{
					this.Layout(g);
				}
			}

			var r = InputComponent.InputPanel.GetBounds(this);

			var columns = _gridPanel.Columns;
			int left = 0;
			// Both ends of the test are inclusive, so a point on a shared edge matches the earlier
			// track: with columns at Left 0 and 50, each Width 50, and a panel X of 10, X = 60
			// satisfies 10 <= 60 <= 60 and gives column 0.
			for (int i = 0; i < columns.Count; i++)
			{
				var start = columns[i].Left + r.X;
				if (start <= location.X && location.X <= columns[i].Width + start)
				{
					left = i;
					break;
				}
			}

			var rows = _gridPanel.Rows;
			int top = 0;
			for (int i = 0; i < rows.Count; i++)
			{
				var start = rows[i].Top + r.Y;
				if (start <= location.Y && location.Y <= rows[i].Height + start)
				{
					top = i;
					break;
				}
			}

			return new Point(left, top);
		}

		public override void Render(Graphics g, Rectangle r)
		{
			base.Render(g, r);
			// Dividers are drawn only in the designer; the bounds are inflated by one zoomed pixel
			// on each side, so the lines run slightly past the grid.
			if (InDesignMode)
			{
				var r1 = InputComponent.InputPanel.GetBounds(this);
				int inflate = InputComponent.InputPanel.Zoom(1);
				r1.Inflate(inflate, inflate);

				// draw divider
				using (Pen pen = new Pen(SystemColors.ControlDark, 1f))
				{
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

					var columns = _gridPanel.Columns;
					// Stopping at Count - 1 draws a line after each column except the last, so n
					// columns give n - 1 dividers; rows use the same rule.
					for (int i = 0; i < columns.Count - 1; i++)
					{
						int x = columns[i].Left + columns[i].Width + r1.X;
						g.DrawLine(pen, new Point(x, r1.Top), new Point(x, r1.Bottom));
					}

					var rows = _gridPanel.Rows;
					for (int i = 0; i < rows.Count - 1; i++)
					{
						int y = rows[i].Top + rows[i].Height + r1.Y;
						g.DrawLine(pen, new Point(r1.Left, y), new Point(r1.Right, y));
					}
				}
			}
		}

		public override void Layout(Graphics g)
		{
			// The first grid layout gives AutoSize tracks fresh sizes for LayoutColumns and
			// LayoutRows to read, and a Width or Height of -1 leaves that dimension to the
			// measured grid instead of the zoomed setting.
			if (IsDirty)
			{
				var xss = _inputGridPanel.InputPanel.XStyleSet;
				_gridPanel.Layout(g);
				LayoutColumns();
				LayoutRows();
				if (_inputGridPanel.Height != -1)
				{
					_gridPanel.Height = xss.Zoom(_inputGridPanel.Height);
				}
				if (_inputGridPanel.Width != -1)
				{
					_gridPanel.Width = xss.Zoom(_inputGridPanel.Width);
				}
				_gridPanel.Layout(g);
				// The element takes the grid's resulting size, and the grid is laid out once more
				// after SetSize before the dirty flag is cleared.
				SetSize(_gridPanel.Size);
				_gridPanel.Layout(g);
				SetDirty(false);
			}
		}

		private void LayoutColumns()
		{
			var inputPanel = _inputGridPanel.InputPanel;
			var xInputPanel = inputPanel.XInputPanel;
			var xss = inputPanel.XStyleSet;

			// Without a set Width, the available width is the panel's client area inside its
			// render style, minus this element's X offset and any visible vertical scroll bar.
			int width = xInputPanel.RenderStyle.Deflate(inputPanel.ClientRectangle).Width - Location.X;

			if (xInputPanel.ScrollBarVertical.Visible)
			{
				width -= xInputPanel.ScrollBarVertical.Width + 2; // Add 2 pixels for border
			}

			if (_inputGridPanel.Width != -1)
			{
				width = xss.Zoom(_inputGridPanel.Width);
			}

			//////////////////////////////////////////////////////////////////////
			// (1) Subtract Width of Columns with SizeType.Absolute from Control Width
			int totalAbsolute = 0;
			for (int i = 0; i < _inputGridPanel.ColumnDefinitions.Count; i++)
			{
				var columnDefinition = _inputGridPanel.ColumnDefinitions[i];
				if (columnDefinition.SizeType == SizeType.Absolute)
				{
					var zoomedWidth = xss.Zoom(columnDefinition.Width);
					totalAbsolute += zoomedWidth;
					_gridPanel.Columns[i].Width = zoomedWidth;
				}

				// AutoSize columns are not resized here; their widths from the preceding grid
				// layout are only subtracted from the space left for Percent columns.
				if (columnDefinition.SizeType == SizeType.AutoSize)
				{
					totalAbsolute += _gridPanel.Columns[i].Width;
				}
			}

			width -= totalAbsolute;

			//////////////////////////////////////////////////////////////////////
			// (2) Distribute rest width by ColumnDefinitions of GridPanel
			double eachWidth = width / 100.0;
			var okColumns = new Dictionary<int, int>();
			for (int i = 0; i < _inputGridPanel.ColumnDefinitions.Count; i++)
			{
				var columnDefinition = _inputGridPanel.ColumnDefinitions[i];
				if (columnDefinition.SizeType == SizeType.Percent)
				{
					okColumns.Add(i, (int)Math.Floor(columnDefinition.Width * eachWidth));
				}
			}

			// (3) If there is remaining space, Add it to last column
			int rest = width - okColumns.Values.Sum();
			// With no Percent columns, the remainder is not assigned to any column.
			if (okColumns.Count > 0)
			{
				int last = okColumns.Keys.Last();
				okColumns[last] += rest;
			}

			foreach(var column in okColumns.Keys)
			{
				_gridPanel.Columns[column].Width = okColumns[column];
			}
		}

		private void LayoutRows()
		{
			var xss = _inputGridPanel.InputPanel.XStyleSet;
			// Unlike columns, the height always comes from the Height setting; with a Height of -1
			// there is no space to share out, so percent rows keep their measured heights.
			int height = xss.Zoom(_inputGridPanel.Height);

			//////////////////////////////////////////////////////////////////////
			// (1) Subtract Height of Rows with SizeType.Absolute from Control Height
			int totalAbsolute = 0;
			for (int i = 0; i < _inputGridPanel.RowDefinitions.Count; i++)
			{
				var rowDefinition = _inputGridPanel.RowDefinitions[i];
				if (rowDefinition.SizeType == SizeType.Absolute)
				{
					var zoomedHeight = xss.Zoom(rowDefinition.Height);
					totalAbsolute += zoomedHeight;
					_gridPanel.Rows[i].Height = zoomedHeight;
				}
				if (rowDefinition.SizeType == SizeType.AutoSize)
				{
					totalAbsolute += _gridPanel.Rows[i].Height;
				}
			}

			// Absolute rows have already received their zoomed heights before this early return.
			if (_inputGridPanel.Height == -1)
			{
				return;
			}

			height -= totalAbsolute;

			//////////////////////////////////////////////////////////////////////
			// (2) Distribute rest height by RowDefinitions of GridPanel
			double eachWidth = height / 100.0;
			var okRows = new Dictionary<int, int>();
			for (int i = 0; i < _inputGridPanel.RowDefinitions.Count; i++)
			{
				var rowDefinition = _inputGridPanel.RowDefinitions[i];
				if (rowDefinition.SizeType == SizeType.Percent)
				{
					okRows.Add(i, (int)Math.Floor(rowDefinition.Height * eachWidth));
				}
			}

			// (3) If there is remaining space, Add it to last row
			int rest = height - okRows.Values.Sum();
			if (okRows.Count > 0)
			{
				int last = okRows.Keys.Last();
				okRows[last] += rest;
			}

			foreach (var row in okRows.Keys)
			{
				_gridPanel.Rows[row].Height = okRows[row];
			}
		}

		private void FillChildren()
		{
			for(int i = 0; i < _inputGridPanel.ColumnDefinitions.Count; i++)
			{
				_gridPanel.Columns.Add(new GridColumn());
			}

			for (int i = 0; i < _inputGridPanel.RowDefinitions.Count; i++)
			{
				_gridPanel.Rows.Add(new GridRow());
			}

			// An item is placed only if its row and column lie inside the grid and the cell is
			// still empty, so among items aimed at the same cell only the first is kept.
			foreach (InputComponent item in _inputGridPanel.Items)
			{
				int top = item.RowIndex;
				int left = item.ColumnIndex;
				if (_gridPanel.Columns.Count > left && _gridPanel.Rows.Count > top
					&&  _gridPanel[top, left].Element == null)
				{
					_gridPanel[top, left].Element = item.XInputElement;

					int rowSpan = item.RowSpan;
					// Spans are clamped at the grid edge: with 3 rows, an item at row 2 with
					// RowSpan 3 gets RowSpan 1.
					if (top + rowSpan > _gridPanel.Rows.Count)
					{
						rowSpan = _gridPanel.Rows.Count - top;
					}
					_gridPanel[top, left].RowSpan = rowSpan;

					int colSpan = item.ColumnSpan;
					if (left + colSpan > _gridPanel.Columns.Count)
					{
						colSpan = _gridPanel.Columns.Count - left;
					}
					_gridPanel[top, left].ColSpan = colSpan;
				}				
			}
		}

		private void ClearChildren()
		{
			// Row children are cleared before the rows themselves, and the grid's own children are
			// cleared last.
			_gridPanel.Columns.Clear();

			for (int i = 0; i < _gridPanel.Rows.Count; i++)
			{
				_gridPanel.Rows[i].Children?.Clear();
			}
			_gridPanel.Rows.Clear();

			this._gridPanel.Children.Clear();
		}
	}
}
