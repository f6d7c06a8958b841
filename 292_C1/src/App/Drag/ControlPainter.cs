/*
 * Paints combo buttons, push buttons, grid header cells and text box borders, using the Windows
 * theme when the application renders with visual styles and drawing classic shapes otherwise. Each
 * public method checks IsVisualStyleEnabled first and takes one of two separate paths. The classic
 * header path falls back to DrawBorder3D, which builds every 3D style from two helpers: one draws
 * the top and left edges, the other draws the bottom and right edges.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace App.Drag
{
	/// <summary>
	/// Encapsulates helpers for themed styles.
	/// </summary>
	internal static class ControlPainter
	{
		/// <summary>
		/// Reads the application-wide setting each time it is called, so a theme change takes
		/// effect on the next paint.
		/// </summary>
		public static bool IsVisualStyleEnabled()
		{
			return System.Windows.Forms.Application.RenderWithVisualStyles;
		}

		// Methods
		public static void DrawComboBoxButton(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Windows.Forms.ButtonState state)
		{
			// The themed path needs the application setting and renderer support together, and it
			// always draws the Normal state; the state argument is used only by the classic
			// fallback.
			if (ControlPainter.IsVisualStyleEnabled() && ComboBoxRenderer.IsSupported)
			{
				ComboBoxRenderer.DrawDropDownButton(graphics, bounds, ComboBoxState.Normal);
			}
			else
			{
				System.Windows.Forms.ControlPaint.DrawComboButton(graphics, bounds, state);
			}
		}

		/// <summary>
		/// As with the combo button, the themed path always draws PushButtonState.Default and
		/// passes state only to the classic painter.
		/// </summary>
		public static void DrawPushButton(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Windows.Forms.ButtonState state)
		{
			if (ControlPainter.IsVisualStyleEnabled())
			{
				ButtonRenderer.DrawButton(graphics, bounds, PushButtonState.Default);
			}
			else
			{
				System.Windows.Forms.ControlPaint.DrawButton(graphics, bounds, state);
			}
		}

		// Paints a visual style grid header. Uses classic paint pattern for unsupported visual styles.
		// Requires System.Windows.Forms.VisualStyles.VisualStyleRenderer
		public static void DrawHeaderBorder(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Drawing.Brush background, System.Windows.Forms.Border3DStyle borderStyle, int headerState, bool flip)
		{
			bool rotated = false;
			// A negative headerState asks for the header to be drawn rotated, and its absolute
			// value picks the state, so -3 means a rotated pressed header.
			if (headerState < 0)
			{
				rotated = true;
				headerState = -headerState;
			}
			if (ControlPainter.IsVisualStyleEnabled())
			{
				System.Windows.Forms.VisualStyles.VisualStyleElement visualStyleElement;
				// State 3 maps to Pressed and 2 to Hot; every other value, including 0 and 1, maps
				// to Normal.
				switch (headerState)
				{
					case 3:
						visualStyleElement = VisualStyleElement.Header.Item.Pressed;
						break;

					case 2:
						visualStyleElement = VisualStyleElement.Header.Item.Hot;
						break;

					default:
						visualStyleElement = VisualStyleElement.Header.Item.Normal;
						break;
				}
				VisualStyleElement element = visualStyleElement;
				// If the current theme does not define the element, nothing is drawn, and the
				// method still returns without using the classic painting below.
				if (VisualStyleRenderer.IsElementDefined(element))
				{
					VisualStyleRenderer renderer = new VisualStyleRenderer(element);
					if (rotated)
					{
						// The bitmap swaps width and height, so a 20×100 header is first rendered
						// as a normal 100×20 header and then turned upright to fill the 20×100
						// bounds.
						using (Bitmap bitmap = new Bitmap(bounds.Height, bounds.Width))
						{
							using (System.Drawing.Graphics bitmapGraphics = Graphics.FromImage(bitmap))
							{
								renderer.DrawBackground(bitmapGraphics, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
							}
							// flip chooses between a 270 and a 90 degree rotation, both mirrored
							// on X, which decides which side of the vertical header the theme's
							// bottom edge ends up on.
							bitmap.RotateFlip(flip ? RotateFlipType.Rotate270FlipX : RotateFlipType.Rotate90FlipX);
							graphics.DrawImage(bitmap, bounds.Location);
						}
					}
					else
					{
						// Passing the current clip bounds limits theme drawing to the area being
						// repainted.
						renderer.DrawBackground(graphics, bounds, Rectangle.Truncate(graphics.ClipBounds));
					}
				}
				return;
			}
			// The classic path fills the background only when a brush is given.
			if (background != null)
			{
				graphics.FillRectangle(background, bounds);
			}
			// Border3DStyle.Adjust and the zero value both mean no border is drawn.
			if ((borderStyle != Border3DStyle.Adjust) && (borderStyle != 0))
			{
				ControlPainter.DrawBorder3D(graphics, bounds, borderStyle);
			}
		}

		public static void DrawTextBoxBorder(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool enabled)
		{
			if (ControlPainter.IsVisualStyleEnabled())
			{
				// A disabled box takes its border colour from the theme's disabled text-edit
				// element.
				VisualStyleElement element = enabled ? VisualStyleElement.TextBox.TextEdit.Normal : VisualStyleElement.TextBox.TextEdit.Disabled;
				if (VisualStyleRenderer.IsElementDefined(element))
				{
					VisualStyleRenderer renderer = new VisualStyleRenderer(element);
					Color borderColor = renderer.GetColor(ColorProperty.BorderColor);
					// Only the theme's border colour is used; the border itself is a solid line
					// drawn by ControlPaint.
					System.Windows.Forms.ControlPaint.DrawBorder(graphics, bounds, borderColor, ButtonBorderStyle.Solid);
				}
			}
			else
			{
				// Without visual styles the border uses the system window-frame colour.
				System.Windows.Forms.ControlPaint.DrawBorder(graphics, bounds, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
			}
		}

		internal static void DrawBorder3D(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Windows.Forms.Border3DStyle style)
		{
			Pen controlPen = SystemPens.Control;
			Pen lightPen = SystemPens.ControlLightLight;
			Pen darkPen = SystemPens.ControlDark;
			Pen darkDarkPen = SystemPens.ControlDarkDark;
			// DrawLine and DrawRectangle include their end pixel, so shrinking by one keeps Right
			// and Bottom inside the original area: bounds 0,0,10,10 puts the lines at x and y
			// values from 0 to 9.
			bounds.Width = (bounds.Width - 1);
			bounds.Height = (bounds.Height - 1);
			switch (style)
			{
				case Border3DStyle.Bump:
					ControlPainter.DrawTopLeft(graphics, bounds, controlPen);
					ControlPainter.DrawBottomRight(graphics, bounds, darkDarkPen);
					// Two-ring styles paint the outer ring first, then move in one pixel on every
					// side to paint the inner ring.
					bounds.Inflate(-1, -1);
					ControlPainter.DrawTopLeft(graphics, bounds, darkDarkPen);
					ControlPainter.DrawBottomRight(graphics, bounds, controlPen);
					return;

				case Border3DStyle.Etched:
					ControlPainter.DrawTopLeft(graphics, bounds, darkPen);
					ControlPainter.DrawBottomRight(graphics, bounds, lightPen);
					bounds.Inflate(-1, -1);
					ControlPainter.DrawTopLeft(graphics, bounds, lightPen);
					ControlPainter.DrawBottomRight(graphics, bounds, darkPen);
					return;

				case Border3DStyle.Raised:
					ControlPainter.DrawTopLeft(graphics, bounds, controlPen);
					ControlPainter.DrawBottomRight(graphics, bounds, darkDarkPen);
					bounds.Inflate(-1, -1);
					ControlPainter.DrawTopLeft(graphics, bounds, lightPen);
					ControlPainter.DrawBottomRight(graphics, bounds, darkPen);
					return;

				case Border3DStyle.RaisedInner:
					ControlPainter.DrawTopLeft(graphics, bounds, lightPen);
					ControlPainter.DrawBottomRight(graphics, bounds, darkPen);
					return;

				case Border3DStyle.RaisedOuter:
					ControlPainter.DrawTopLeft(graphics, bounds, controlPen);
					ControlPainter.DrawBottomRight(graphics, bounds, darkDarkPen);
					return;

				case Border3DStyle.Sunken:
					ControlPainter.DrawTopLeft(graphics, bounds, darkPen);
					ControlPainter.DrawBottomRight(graphics, bounds, lightPen);
					bounds.Inflate(-1, -1);
					ControlPainter.DrawTopLeft(graphics, bounds, darkDarkPen);
					ControlPainter.DrawBottomRight(graphics, bounds, controlPen);
					return;

				case Border3DStyle.SunkenInner:
					ControlPainter.DrawTopLeft(graphics, bounds, darkDarkPen);
					ControlPainter.DrawBottomRight(graphics, bounds, controlPen);
					return;

				case Border3DStyle.SunkenOuter:
					ControlPainter.DrawTopLeft(graphics, bounds, darkPen);
					ControlPainter.DrawBottomRight(graphics, bounds, lightPen);
					return;

				case Border3DStyle.Flat:
					graphics.DrawRectangle(darkPen, bounds);
					bounds.Inflate(-1, -1);
					graphics.DrawRectangle(controlPen, bounds);
					return;
			}
			// Any style not listed, such as Adjust, gets the same two rectangles as Flat.
			graphics.DrawRectangle(darkPen, bounds);
			bounds.Inflate(-1, -1);
			graphics.DrawRectangle(controlPen, bounds);
		}

		private static void DrawTopLeft(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Drawing.Pen pen)
		{
			// Draws the left edge from bottom to top, then the top edge from left to right.
			graphics.DrawLine(pen, bounds.Left, bounds.Bottom, bounds.Left, bounds.Top);
			graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right, bounds.Top);
		}

		private static void DrawBottomRight(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Drawing.Pen pen)
		{
			// Draws the bottom edge, then the right edge from bottom to top, meeting DrawTopLeft
			// at the bottom-left and top-right corners.
			graphics.DrawLine(pen, bounds.Left, bounds.Bottom, bounds.Right, bounds.Bottom);
			graphics.DrawLine(pen, bounds.Right, bounds.Bottom, bounds.Right, bounds.Top);
		}
	}
}
