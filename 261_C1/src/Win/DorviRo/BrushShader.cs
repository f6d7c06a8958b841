/*
 * Adjusts the brightness of a GDI+ brush by a factor while keeping the brush's starting colors.
 * The constructor copies the colors of a SolidBrush or LinearGradientBrush. ScaleBrush always
 * scales from that copy, so repeated calls do not compound, and ApplyColors puts the copy back.
 * Solid and gradient brushes are changed in place and the same object is returned. A HatchBrush is
 * never changed; each call builds a new brush instead.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRo
{
	internal class BrushShader
	{
		// Fields...
		private Brush brush;
		/// <summary>
		/// Filled only for SolidBrush (one entry) and LinearGradientBrush (its two linear colors);
		/// for other brush types it stays null.
		/// </summary>
		private Color[] originalColors;
		/// <summary>
		/// Only affects HatchBrush: true scales both hatch colors, false gives a plain solid brush
		/// in the scaled background color.
		/// </summary>
		private bool useForeground = true;

		// Methods...
		private Color ScaleColor(Color color, float factor)
		{
			// Alpha is kept and each channel is clamped, so R=200 with factor 1.5 gives 300, which
			// becomes 255.
			return Color.FromArgb(color.A, Clamp((int)((float)color.R * factor), 0, 0xFF), Clamp((int)((float)color.G * factor), 0, 0xFF), Clamp((int)((float)color.B * factor), 0, 0xFF));
		}

		private int Clamp(int value, int min, int max)
		{
			if (value < min)
			{
				return min;
			}
			if (value > max)
			{
				return max;
			}
			return value;
		}

		public Brush Brush
		{
			get
			{
				return brush;
			}
		}

		public bool UseForeground
		{
			get
			{
				return useForeground;
			}
			set
			{
				useForeground = value;
			}
		}

		public BrushShader(Brush brush)
		{
			this.brush = brush;
			if (this.brush is SolidBrush)
			{
				SolidBrush sb = (SolidBrush)brush;
				originalColors = new Color[]{sb.Color};
			}
			else if (this.brush is LinearGradientBrush)
			{
				LinearGradientBrush lgb = (LinearGradientBrush)this.brush;
				// Cloned so that later in-place edits to the brush cannot change the saved colors.
				originalColors = (Color[])lgb.LinearColors.Clone();
			}
		}

		public void ApplyColors()
		{
			if (brush is SolidBrush)
			{
				((SolidBrush)brush).Color = originalColors[0];
			}
			else if (brush is LinearGradientBrush)
			{
				((LinearGradientBrush)brush).LinearColors = originalColors;
			}
		}

		/// <summary>
		/// Brush types other than hatch, solid or linear gradient are returned unchanged.
		/// </summary>
		public Brush ScaleBrush(float factor)
		{
			if (brush is HatchBrush)
			{
				HatchBrush hb = (HatchBrush)brush;
				if (useForeground)
				{
					return new HatchBrush(hb.HatchStyle, ScaleColor(hb.ForegroundColor, factor), ScaleColor(hb.BackgroundColor, factor));
				}
				return new SolidBrush(ScaleColor(hb.BackgroundColor, factor));
			}
			if (brush is SolidBrush)
			{
				((SolidBrush)brush).Color = ScaleColor(originalColors[0], factor);
			}
			else if (brush is LinearGradientBrush)
			{
				LinearGradientBrush lgb = (LinearGradientBrush)brush;
				Color[] colors = lgb.LinearColors;
				for (int i = 0; i < colors.Length; ++i)
				{
					// Reads from originalColors rather than the current colors, so scaling by 0.5
					// twice still gives half brightness, not a quarter.
					colors[i] = ScaleColor(originalColors[i], factor);
				}
				lgb.LinearColors = colors;
			}
			return brush;
		}
	}
}
