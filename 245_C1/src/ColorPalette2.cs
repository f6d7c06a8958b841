/*
 * Draws a grid of clickable color swatches, built from a five-by-nine table of base colors plus
 * blended in-between colors, and tracks one selected swatch. The grid stays empty until Rebuild
 * lays out the swatches for the current client size. A click selects a swatch at once and raises
 * ColorPicked2, while resting the pointer on a swatch selects it after a timer delay. Every
 * selection change goes through SetCurrent, which repaints the old and new frames and raises
 * CurrentColorChanged2.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

// A simple color grid control
internal class ColorPalette2 : Control
{
	// a class describing an element of the color grid
	private class ColorSwatch
	{
		private Color color;
		private Rectangle bounds;
		public Color Color
		{
			get
			{
				return this.color;
			}
			set
			{
				this.color = value;
			}
		}
		public Rectangle Bounds
		{
			get
			{
				return this.bounds;
			}
			set
			{
				this.bounds = value;
			}
		}
		public void Paint(Graphics graphics)
		{
			using (SolidBrush solidBrush = new SolidBrush(this.Color))
			{
				graphics.FillRectangle(solidBrush, this.Bounds);
			}
		}
	}
	/// <summary>
	/// Indexed [row, column], five rows by nine columns; BuildSwatches turns each entry into up to
	/// four swatches.
	/// </summary>
	private static Color[,] BaseColors = new Color[,]
	{
		{
			Color.FromArgb(-10092544),
			Color.FromArgb(-10079488),
			Color.FromArgb(-10066432),
			Color.FromArgb(-16751104),
			Color.FromArgb(-16751002),
			Color.FromArgb(-16777114),
			Color.FromArgb(-13434778),
			Color.FromArgb(-10092493),
			Color.FromArgb(-16777216)
		},
		{
			Color.FromArgb(-3407872),
			Color.FromArgb(-3381760),
			Color.FromArgb(-3355648),
			Color.FromArgb(-16724992),
			Color.FromArgb(-16724788),
			Color.FromArgb(-16777012),
			Color.FromArgb(-10092340),
			Color.FromArgb(-3407770),
			Color.FromArgb(-12566464)
		},
		{
			Color.FromArgb(-65536),
			Color.FromArgb(-32768),
			Color.FromArgb(-256),
			Color.FromArgb(-16711936),
			Color.FromArgb(-16711681),
			Color.FromArgb(-16776961),
			Color.FromArgb(-8453889),
			Color.FromArgb(-65409),
			Color.FromArgb(-8355712)
		},
		{
			Color.FromArgb(-39322),
			Color.FromArgb(-19866),
			Color.FromArgb(-154),
			Color.FromArgb(-10027162),
			Color.FromArgb(-10027009),
			Color.FromArgb(-10066177),
			Color.FromArgb(-5085441),
			Color.FromArgb(-39246),
			Color.FromArgb(-4144960)
		},
		{
			Color.FromArgb(-13108),
			Color.FromArgb(-6708),
			Color.FromArgb(-52),
			Color.FromArgb(-3342388),
			Color.FromArgb(-3342337),
			Color.FromArgb(-3355393),
			Color.FromArgb(-1716993),
			Color.FromArgb(-13083),
			Color.FromArgb(-2039584)
		}
	};
	private ColorSwatch current;
	/// <summary>
	/// The swatch under the pointer that is waiting for the hover timer; each tick clears it.
	/// </summary>
	private ColorSwatch hovered;
	private Timer hoverTimer;
	/// <summary>
	/// Keyed by color, so each color in the grid must be distinct, since Dictionary.Add throws on a
	/// repeated key; SelectedColor also looks swatches up here.
	/// </summary>
	private Dictionary<Color, ColorSwatch> swatches = new Dictionary<Color, ColorSwatch>();
	private const int ColumnCount = 9;
	private const int RowCount = 5;
	private IContainer components;

	public event EventHandler ColorPicked2;
	public event EventHandler CurrentColorChanged2;

	public ColorPalette2()
	{
		base.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		this.InitializeComponent();
		this.hoverTimer = new Timer();
		// The pointer must rest 400 ms on a swatch before the tick selects it.
		this.hoverTimer.Interval = 400;
		this.hoverTimer.Enabled = false;
		this.hoverTimer.Tick += this.OnHoverTimerTick;
	}
	public void Rebuild()
	{
		// Swatch positions come from the ClientSize at this moment, so call again after resizing.
		// Clearing current afterwards invalidates the old frame and raises CurrentColorChanged2 if
		// a swatch was selected.
		this.swatches.Clear();
		this.BuildSwatches(this);
		this.SetCurrent(null);
	}
	public Color SelectedColor
	{
		get
		{
			if (this.current == null)
			{
				return Color.Empty;
			}
			return this.current.Color;
		}
		set
		{
			ColorSwatch swatch;
			// A color not present in the grid clears the selection rather than keeping the old
			// one.
			if (this.swatches.TryGetValue(value, out swatch))
			{
				this.SetCurrent(swatch);
				return;
			}
			this.SetCurrent(null);
		}
	}
	private void OnCurrentColorChanged()
	{
		if (this.CurrentColorChanged2 != null)
		{
			this.CurrentColorChanged2(this, EventArgs.Empty);
		}
	}
	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);
		foreach (ColorSwatch swatch in this.swatches.Values)
		{
			swatch.Paint(e.Graphics);
			if (swatch == this.current)
			{
				using (Pen pen = new Pen(Color.Black))
				{
					pen.DashStyle = DashStyle.Dot;
					// Moves the frame one pixel up and left and widens it by one, so the outline,
					// which DrawRectangle makes width plus one pixels wide, sits just outside the
					// fill.
					Rectangle frame = swatch.Bounds;
					frame.Offset(-1, -1);
					frame.Width++;
					frame.Height++;
					e.Graphics.DrawRectangle(pen, frame);
				}
			}
		}
	}
	private void OnHoverTimerTick(object sender, EventArgs e)
	{
		this.hoverTimer.Stop();
		// Selects only if the pointer is still over the same swatch when the timer fires, so
		// sweeping across swatches does not change the selection.
		if (this.hovered != null && this.hovered != this.current && this.HitTest(base.PointToClient(Cursor.Position)) == this.hovered)
		{
			this.SetCurrent(this.hovered);
		}
		this.hovered = null;
	}
	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);
		ColorSwatch swatch = this.HitTest(e.Location);
		// Only a new target restarts the timer. Moving within the same swatch leaves it running,
		// and moving onto empty space sets hovered to null, so the tick does nothing.
		if (swatch != this.current && swatch != this.hovered)
		{
			this.hoverTimer.Stop();
			this.hovered = swatch;
			this.hoverTimer.Start();
		}
	}
	protected override void OnMouseClick(MouseEventArgs e)
	{
		base.OnMouseClick(e);
		// A click outside every swatch clears the selection and raises no ColorPicked2.
		this.SetCurrent(this.HitTest(e.Location));
		if (this.current != null && this.ColorPicked2 != null)
		{
			this.ColorPicked2(this, EventArgs.Empty);
		}
	}
	private void SetCurrent(ColorSwatch swatch)
	{
		if (swatch != this.current)
		{
			if (this.current != null)
			{
				Rectangle oldBounds = this.current.Bounds;
				// Inflating by 2 covers the dotted frame that OnPaint draws one pixel outside the
				// bounds.
				oldBounds.Inflate(2, 2);
				base.Invalidate(oldBounds);
			}
			this.current = swatch;
			if (this.current != null)
			{
				Rectangle newBounds = this.current.Bounds;
				newBounds.Inflate(2, 2);
				base.Invalidate(newBounds);
			}
			this.OnCurrentColorChanged();
		}
	}
	private ColorSwatch HitTest(Point point)
	{
		foreach (ColorSwatch swatch in this.swatches.Values)
		{
			if (swatch.Bounds.Contains(point))
			{
				return swatch;
			}
		}
		return null;
	}
	private void AddSwatch(int x, int y, int width, int height, Color color)
	{
		ColorSwatch value = new ColorSwatch
		{
			Bounds = new Rectangle(x, y, width, height),
			Color = color
		};
		this.swatches.Add(color, value);
	}
	private Color BlendColors(Color first, Color second)
	{
		// Each channel is the root mean square of the two inputs. For R values 255 and 0, (65025 +
		// 0) / 2 gives 32512 by integer division, and its square root rounds to 180. The
		// three-argument FromArgb makes the result opaque.
		return Color.FromArgb((int)Math.Round(Math.Sqrt((double)((int)((long)first.R * (long)first.R + (long)second.R * (long)second.R) / 2))), (int)Math.Round(Math.Sqrt((double)((int)((long)first.G * (long)first.G + (long)second.G * (long)second.G) / 2))), (int)Math.Round(Math.Sqrt((double)((int)((long)first.B * (long)first.B + (long)second.B * (long)second.B) / 2))));
	}
	private void BuildSwatches(Control control)
	{
		// The grid has 17 swatch columns 16 px wide and 10 rows 17 px high, so 272 and 170 are the
		// swatch totals. The leftover space is split over 16 and 9 gaps; a 304 px width gives gapX
		// 2 and a 36 px stride per base column.
		int gapX = (control.ClientSize.Width - 272) / 16;
		int gapY = (control.ClientSize.Height - 170) / 9;
		int x = 1;
		for (int column = 0; column < 9; column++)
		{
			int y = 1;
			for (int row = 0; row < 5; row++)
			{
				Color baseColor = ColorPalette2.BaseColors[row, column];
				this.AddSwatch(x, y, 16, 17, baseColor);
				// The bottom row blends with Color.FromArgb(-1) because there is no row below it.
				Color below = (row + 1 < 5) ? ColorPalette2.BaseColors[row + 1, column] : Color.FromArgb(-1);
				// The bottom-right swatch takes that fixed value directly rather than a blend.
				Color color = (row + 1 == 5 && column + 1 == 9) ? Color.FromArgb(-1) : this.BlendColors(baseColor, below);
				this.AddSwatch(x, y + 17 + gapY, 16, 17, color);
				// The last base column gets no right-hand column, which leaves 17 swatch columns
				// rather than 18.
				if (column + 1 < 9)
				{
					Color right = ColorPalette2.BaseColors[row, column + 1];
					Color color2 = this.BlendColors(baseColor, right);
					this.AddSwatch(x + 16 + gapX, y, 16, 17, color2);
					Color diagonal = (row + 1 < 5) ? this.BlendColors(ColorPalette2.BaseColors[row + 1, column], ColorPalette2.BaseColors[row + 1, column + 1]) : Color.FromArgb(-1);
					// The lower-right cell blends the right-hand blend with the blend of the two
					// colors below, then blends that result again with the right-hand blend,
					// weighting it more.
					Color mixed = this.BlendColors(color2, diagonal);
					Color color3 = this.BlendColors(color2, mixed);
					this.AddSwatch(x + 16 + gapX, y + 17 + gapY, 16, 17, color3);
				}
				y += (17 + gapY) * 2;
			}
			x += (16 + gapX) * 2;
		}
	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}
	private void InitializeComponent()
	{
		this.components = new Container();
	}
}
