/*
 * Shows a grid of color cells built from a fixed 5-by-9 table plus blended in-between shades, and
 * lets the user select one by hovering or clicking. Reset must run once the control has its size,
 * because CreateRainbow places cells from ClientSize and fills _items, the color-keyed map that
 * SelectedColor, HitTest and OnPaint all read. Resting the pointer on a cell for the timer's 400
 * ms selects it through ChangeSelectedItem, which repaints the old and new cells and raises
 * CurrentColorChanged2. A click sets the selection and raises ColorPicked2.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

// internal class for showing colors in the color picker...
internal class ColorPalette2 : Control
{

	// internal class for each color box...
	private class ColorCell
	{
		private Color _color;
		private Rectangle _rectangle;

		public Color FillColor
		{
			get { return _color; }
			set { _color = value; }
		}
		public Rectangle Bounds
		{
			get { return _rectangle; }
			set { _rectangle = value; }
		}

		public void Draw(Graphics g)
		{
			using (SolidBrush backBrush = new SolidBrush(FillColor))
			{
				g.FillRectangle(backBrush, Bounds);
			}
		}
	}

	private const int ColumnCount = 9;
	private const int RowCount = 5;

	/// <summary>
	/// Rows go from darker to lighter shades and the last column holds grays; CreateRainbow indexes
	/// it as [row, column].
	/// </summary>
	private static Color[,] _colors = new Color[,]
	{
		{ Color.FromArgb(102, 0, 0), Color.FromArgb(102, 51, 0), Color.FromArgb(102, 102, 0), Color.FromArgb(0, 102, 0), Color.FromArgb(0, 102, 102), Color.FromArgb(0, 0, 102), Color.FromArgb(51, 0, 102), Color.FromArgb(102, 0, 51), Color.FromArgb(0, 0, 0) },
		{ Color.FromArgb(204, 0, 0), Color.FromArgb(204, 102, 0), Color.FromArgb(204, 204, 0), Color.FromArgb(0, 204, 0), Color.FromArgb(0, 204, 204), Color.FromArgb(0, 0, 204), Color.FromArgb(102, 0, 204), Color.FromArgb(204, 0, 102), Color.FromArgb(64, 64, 64) },
		{ Color.FromArgb(255, 0, 0), Color.FromArgb(255, 128, 0), Color.FromArgb(255, 255, 0), Color.FromArgb(0, 255, 0), Color.FromArgb(0, 255, 255), Color.FromArgb(0, 0, 255), Color.FromArgb(127, 0, 255), Color.FromArgb(255, 0, 127), Color.FromArgb(128, 128, 128) },
		{ Color.FromArgb(255, 102, 102), Color.FromArgb(255, 178, 102), Color.FromArgb(255, 255, 102), Color.FromArgb(102, 255, 102), Color.FromArgb(102, 255, 255), Color.FromArgb(102, 102, 255), Color.FromArgb(178, 102, 255), Color.FromArgb(255, 102, 178), Color.FromArgb(192, 192, 192) },
		{ Color.FromArgb(255, 204, 204), Color.FromArgb(255, 229, 204), Color.FromArgb(255, 255, 204), Color.FromArgb(204, 255, 204), Color.FromArgb(204, 255, 255), Color.FromArgb(204, 204, 255), Color.FromArgb(229, 204, 255), Color.FromArgb(255, 204, 229), Color.FromArgb(224, 224, 224) }
	};

	/// <summary>
	/// Keyed by color so SelectedColor can find a cell by value; Add throws on a repeated color, so
	/// every generated shade must be distinct.
	/// </summary>
	private Dictionary<Color, ColorCell> _items = new Dictionary<Color, ColorCell>();

	private ColorCell selectedItem;
	/// <summary>
	/// Backing delegates for the public ColorPicked2 and CurrentColorChanged2 events.
	/// </summary>
	private System.EventHandler ColorPicked;
	private System.EventHandler CurrentColorChanged;

	/// <summary>
	/// Cell under the pointer that is waiting for the timer; null when none is pending.
	/// </summary>
	private ColorCell timerItem;
	private Timer _timer;

	private System.ComponentModel.IContainer components;

	#region ** Event declarations

	/// <summary>
	/// Occurs when a color is picked from the control.
	/// </summary>
	public event EventHandler ColorPicked2
	{
		add { ColorPicked += value; }
		remove { ColorPicked -= value; }
	}
	/// <summary>
	/// Occurs when property <see cref="SelectedColor"/> has changed.
	/// </summary>
	public event EventHandler CurrentColorChanged2
	{
		add { CurrentColorChanged += value; }
		remove { CurrentColorChanged -= value; }
	}
	#endregion

	public ColorPalette2()
	{
		// to get test for gray background...>
		SetStyle(ControlStyles.SupportsTransparentBackColor, true);

		InitializeComponent();

		// The timer starts disabled and only OnMouseMove starts it; 400 ms is the hover delay
		// before a cell gets selected.
		_timer = new Timer();
		_timer.Interval = 400;
		_timer.Enabled = false;
		_timer.Tick += new EventHandler(timer_Tick);
	}

	public void Reset()
	{
		// Cells are laid out from ClientSize at the time of this call, so the layout reflects the
		// size the control has now.
		_items.Clear();
		CreateRainbow(this);

		// Clears the selection; if a cell was selected, this repaints its area and raises
		// CurrentColorChanged2.
		ChangeSelectedItem(null);
	}

	/// <summary>
	/// Gets or sets the currently selected color.
	/// </summary>
	public Color SelectedColor
	{
		get
		{
			if (selectedItem == null)
			{
				return Color.Empty;
			}

			return selectedItem.FillColor;
		}
		set
		{
			ColorCell item;
			// Lookup uses Color equality, so a color that CreateRainbow did not produce, such as
			// Color.Empty, clears the selection instead.
			if (_items.TryGetValue(value, out item))
			{
				ChangeSelectedItem(item);
			}
			else
			{
				ChangeSelectedItem(null);
			}
		}
	}

	private void OnCurrentColorChanged()
	{
		if (CurrentColorChanged != null)
		{
			CurrentColorChanged(this, EventArgs.Empty);
		}
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);

		foreach (ColorCell item in _items.Values)
		{
			item.Draw(e.Graphics);
            if (item == this.selectedItem)
            {
                using (Pen p = new Pen(Color.Black))
                {
                    p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    Rectangle rect = item.Bounds;
                    // Moved up and left by 1 and widened by 1 so the dotted outline sits just
                    // outside the cell; ChangeSelectedItem inflates by 2 to repaint it.
                    rect.Offset(-1, -1);
                    rect.Width += 1;
                    rect.Height += 1;
                    e.Graphics.DrawRectangle(p, rect);
                }
            }
		}
	}

	#region ** Implementation of the mouse functionality

	private void timer_Tick(object sender, EventArgs e)
	{
		_timer.Stop();

		// check if the timer item is still timerItem...
		if (this.timerItem != null && !object.ReferenceEquals(this.timerItem, selectedItem))
		{
			if (object.ReferenceEquals(HitTest(PointToClient(Cursor.Position)), this.timerItem))
			{
				ChangeSelectedItem(this.timerItem);
			}
		}

		this.timerItem = null;
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);

		ColorCell item = HitTest(e.Location);
		// Each move onto a different cell, or into a gap (null), restarts the 400 ms delay; moves
		// within the pending or selected cell leave the timer running.
		if (!object.ReferenceEquals(item, selectedItem) && !object.ReferenceEquals(item, timerItem))
		{
			_timer.Stop();
			this.timerItem = item;
			this._timer.Start();
		}
	}

	protected override void OnMouseClick(MouseEventArgs e)
	{
		base.OnMouseClick(e);

		// Assigns the field directly, so unlike ChangeSelectedItem there is no repaint and no
		// CurrentColorChanged2; a click outside every cell clears the selection without raising
		// ColorPicked2.
		selectedItem = HitTest(e.Location);
		if (selectedItem != null && ColorPicked != null)
		{
			ColorPicked(this, EventArgs.Empty);
		}
	}

	private void ChangeSelectedItem(ColorCell newItem)
	{
		if (!ReferenceEquals(newItem, selectedItem))
		{
			// invalidate the item that is effected...
			if (selectedItem != null)
			{
				Rectangle inflated = selectedItem.Bounds;
				// Inflated by 2 so the invalidated area covers the dotted outline drawn one pixel
				// outside the cell.
				inflated.Inflate(2, 2);
				this.Invalidate(inflated);
			}

			// set the new selected item...
			selectedItem = newItem;

			// invalidate the newly selected item...
			if (selectedItem != null)
			{
				Rectangle inflated = selectedItem.Bounds;
				inflated.Inflate(2, 2);
				this.Invalidate(inflated);
			}

			// notify that the current color has changed...
			OnCurrentColorChanged();
		}
	}

	private ColorCell HitTest(Point point)
	{
		// Returns the first containing cell in enumeration order; cells only overlap when the gaps
		// in CreateRainbow are negative.
		foreach (ColorCell item in _items.Values)
		{
			if (item.Bounds.Contains(point))
			{
				return item;
			}
		}

		return null;
	}

	#endregion

	// Creates a new color item and adds it to the collection.
	private void CreateItem(int x, int y, int width, int height, Color color)
	{
		ColorCell item = new ColorCell();
		item.Bounds = new Rectangle(x, y, width, height);
		item.FillColor = color;
		_items.Add(color, item);
	}

	private Color Transparent(Color foreground, Color background)
	{
		// Each channel is the root mean square of the two inputs, with integer division before
		// Sqrt: R 102 and 204 give (10404 + 41616) / 2 = 26010, sqrt 161.27, rounded to 161.
		// Results stay within 0-255 and are opaque.
		double r = Math.Round(Math.Sqrt((foreground.R * foreground.R + background.R * background.R) / 2));
		double g = Math.Round(Math.Sqrt((foreground.G * foreground.G + background.G * background.G) / 2));
		double b = Math.Round(Math.Sqrt((foreground.B * foreground.B + background.B * background.B) / 2));
		return Color.FromArgb((int)r, (int)g, (int)b);
	}

	private void CreateRainbow(Control owner)
	{
		const int BH = 17;			// Block Height

		// VG spreads the width left after 17 columns of 16 px over the 16 gaps between them, and
		// HG the height left after 10 rows of 17 px over 9 gaps; a 320 x 200 client gives VG (320
		// - 272) / 16 = 3 and HG (200 - 170) / 9 = 3. A smaller client makes them negative and
		// cells overlap.
		int VG = (owner.ClientSize.Width - (16 * 16 + 16)) / 16;		// Vertical Gap
		int HG = (owner.ClientSize.Height - (17 * 9 + 17)) / 9;		// Horizontal Gap

		int x = 1;
		// Each table entry yields up to four cells in a 2x2 block: itself, a blend with the row
		// below, a blend with the next column, and a blend built from those; the last column has
		// no right-hand cells, giving 170 cells.
		for (int i = 0; i < 9; i++)
		{
			int y = 1;
			for (int j = 0; j < 5; j++)
			{
				Color color = _colors[j, i];
				CreateItem(x, y, 16, BH, color);

				// Past the last row the blend partner is Color.FromArgb(-1), with every channel
				// 255; the bottom cell of the last column uses that color directly.
				Color darker = (j + 1 < 5) ? _colors[j + 1, i] : Color.FromArgb(-1);
				Color secondBar = ((j + 1 == 5) && (i + 1 == 9)) ? Color.FromArgb(-1) : Transparent(color, darker);
				CreateItem(x, y + BH + HG, 16, BH, secondBar);

				if (i + 1 < 9)
				{
					Color lighter = _colors[j, i + 1];
					Color third = Transparent(color, lighter);
					CreateItem(x + 16 + VG, y, 16, BH, third);

					// white and black here are intermediate blends: the right-hand shade mixed
					// toward the blend of the two table colors in the row below.
					Color white = Transparent(third, (j + 1 < 5) ? Transparent(_colors[j + 1, i], _colors[j + 1, i + 1]) : Color.FromArgb(-1));
					Color black = Transparent(third, white);
					CreateItem(x + 16 + VG, y + BH + HG, 16, BH, black);
				}

				y += (BH + HG) * 2;
			}

			x += (16 + VG) * 2;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Component Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
	}
	#endregion
}
