/*
 * Shows a color cell as a small swatch followed by text. The constructor inserts a 22-pixel column
 * with padding at position 0 and places a ColorPickerIcon at the start of the first row, so the
 * swatch sits before the combo-box text. SetValue turns the incoming value into a Color, hands it
 * to the icon and passes formatted text to the base presenter. The icon then paints the swatch
 * when it renders.
 */
using C1.Framework;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.TreeView
{
	internal class ColorPickerPresenterElement : ComboBoxPresenterElement, ICellContentPresenter, IToolTipElement
	{
		private ColorPickerIcon _colorPickerIcon;
		public ColorPickerPresenterElement()
		{
			GridColumn gb = new GridColumn();
			gb.Width = 22;
			gb.Style = new Style();
			gb.Style.Padding = new Thickness(10);
			Columns.Insert(0, gb);
			_colorPickerIcon = new ColorPickerIcon();		
			Rows[0].Children.Insert(0, _colorPickerIcon);
		}

		public override void SetValue(object value)
		{
			Color colorColorPicker = Color.Empty;
			// A Color is used directly. A string is resolved by name. Any other value, including
			// null, leaves Color.Empty.
			if (value is Color)
			{
				colorColorPicker = (Color)value;
			}
			else if (value != null && value is string)
			{
				colorColorPicker = Color.FromName(value.ToString());
				// An unrecognized name comes back with every component zero, and it is turned into
				// Color.Empty so it shows the hatched swatch and empty text.
				if (colorColorPicker.A == 0 && colorColorPicker.B == 0 && colorColorPicker.G == 0 && colorColorPicker.R == 0)
				{
					colorColorPicker = Color.Empty;
				}
			}
			_colorPickerIcon.Color = colorColorPicker;
			base.SetValue(GetColorDisplayText(colorColorPicker, ""));
		}

		private static string GetColorDisplayText(Color c, string emptyColorCaption)
		{
			if (string.IsNullOrEmpty(emptyColorCaption))
			{
				emptyColorCaption = string.Empty;
			}
			if (c.IsEmpty)
			{
				return emptyColorCaption;
			}
			if (c.IsNamedColor)
			{
				return c.Name;
			}
			// Opaque colors show as "R; G; B", so FromArgb(255, 10, 20, 30) gives "10; 20; 30".
			// Other alpha values add alpha first, so FromArgb(128, 10, 20, 30) gives "128; 10; 20;
			// 30". Named colors already returned their name above.
			if (c.A == 255)
			{
				return string.Format("{0}; {1}; {2}", c.R, c.G, c.B);
			}
			return string.Format("{0}; {1}; {2}; {3}", c.A, c.R, c.G, c.B);
		}
	}
	internal class ColorPickerIcon : Element
	{
		public Color Color { get; set; }
		#region Methods (3) 

		public override void Render(Graphics g, Rectangle r)
		{
			base.Render(g, r);

			r.Inflate(-1, -1);

			// draw border
			g.DrawRectangle(Pens.DarkGray,
				r.X,
				r.Y,
				r.Width - 1,
				r.Height - 1);
			// draw inner border
			g.DrawRectangle(Pens.White,
				r.X + 1,
				r.Y + 1,
				r.Width - 3,
				r.Height - 3);

			// draw inner fill - avoid painting over borders
			Rectangle fillRect = Rectangle.Inflate(r, -2, -2);

			if (Color.IsEmpty)
			{
				using (HatchBrush hatch = new HatchBrush(
						HatchStyle.WideDownwardDiagonal,
						Color.Gray,
						Color.White))
				{
					// Anchors the hatch pattern to the swatch corner, so the stripes sit the same
					// way wherever the cell is drawn.
					g.RenderingOrigin = new Point(r.X, r.Y);
					g.FillRectangle(hatch, fillRect);
				}
			}
			else if (Color == Color.Transparent)
			{
				// draw empty picture
				using (Pen pen = new Pen(Color.Red, 3))
				{
					g.FillRectangle(Brushes.White, fillRect);
					// The clip is saved and then restored, so the red diagonal stays inside the
					// fill area and later drawing is not clipped.
					Region oldClip = g.Clip;
					g.IntersectClip(fillRect);
					g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
					g.Clip = oldClip;
					oldClip.Dispose();
				}
			}
			else
			{
				// draw via paint because scaling with DrawImage is horrible
				if (Color.A < 255)
				{
					// A partly transparent color is painted over white first, so the swatch looks
					// the same on any background.
					g.FillRectangle(Brushes.White, fillRect);
				}
				using (SolidBrush br = new SolidBrush(Color))
				{
					g.FillRectangle(br, fillRect);
				}
			}
		}
		#endregion Methods 
	}
}
