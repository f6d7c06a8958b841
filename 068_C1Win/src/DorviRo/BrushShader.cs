/*
 * Shades a brush by scaling the red, green and blue channels of its colors by a factor, keeping
 * alpha. The constructor snapshots the original colors: one color for a SolidBrush, or a clone of
 * LinearColors for a LinearGradientBrush. Each shading starts from that snapshot, so repeated
 * calls do not compound, and ApplyColors writes the snapshot back. Solid and gradient brushes are
 * changed in place and returned. Hatch brushes instead yield a new brush.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRo
{
	internal class BrushShader
	{
		/// <summary>
		/// The brush passed to the constructor. It is shared with the caller, so shading changes
		/// the caller's object too.
		/// </summary>
		private Brush m_brush = null;
		private Color[] m_colors = null;
		private bool m_bUseOpacity = true;
        
		//------ private methods -----------------------------------
		private Color Opacity(Color color, float opacity)
		{
			// Each channel becomes (int)(channel * opacity), clamped to 0..255. For example, R=200
			// gives 100 at 0.5 and 300, clamped to 255, at 1.5.
			return Color.FromArgb(color.A, this.Minmax((int)(color.R * opacity), 0, 0xff), this.Minmax((int)(color.G * opacity), 0, 0xff), this.Minmax((int)(color.B * opacity), 0, 0xff));
		}
		private int Minmax(int pTest, int pMin, int pMax)
		{
			if (pTest < pMin)
			{
				return pMin;
			}
			if (pTest > pMax)
			{
				return pMax;
			}
			return pTest;
		}
		//------ public methods ------------------------------------

		public Brush Brush
		{
			get
			{
				return m_brush;
			}
		}

		public bool ShadingEnabled
		{
			get
			{
				return m_bUseOpacity;
			}
			set
			{
				m_bUseOpacity = value;
			}
		}

		public BrushShader(Brush b)
		{
			m_brush = b;
			if (m_brush is SolidBrush)
			{
				SolidBrush th = (SolidBrush)b;
				m_colors = new Color[] { th.Color };
			}
			else if (m_brush is LinearGradientBrush)
			{
				LinearGradientBrush lb = m_brush as LinearGradientBrush;
				// The colors are cloned so later writes to LinearColors do not change the
				// snapshot.
				m_colors = (Color[])lb.LinearColors.Clone();
			}
		}

		public void ApplyColors()
		{
			if (m_brush is SolidBrush)
			{
				SolidBrush sb = (SolidBrush)m_brush;
				sb.Color = m_colors[0];
			}
			if (m_brush is LinearGradientBrush)
			{
				LinearGradientBrush lb = (LinearGradientBrush)m_brush;
				lb.LinearColors = m_colors;
			}
		}

		public Brush GetShadedBrush(float opacity)
		{
			if (m_brush is HatchBrush)
			{
				HatchBrush hb = (HatchBrush)m_brush;
				// With ShadingEnabled off, a hatch brush is replaced by a plain SolidBrush of its
				// shaded background color.
				if (m_bUseOpacity)
					return new HatchBrush(hb.HatchStyle, Opacity(hb.ForegroundColor, opacity), Opacity(hb.BackgroundColor, opacity));
				else
					return new SolidBrush(Opacity(hb.BackgroundColor, opacity));
			}
			if (m_brush is SolidBrush)
			{
				SolidBrush sb = (SolidBrush)m_brush;
				sb.Color = Opacity(m_colors[0], opacity);
			}
			else if (m_brush is LinearGradientBrush)
			{
				LinearGradientBrush lb = (LinearGradientBrush)m_brush;
				Color[] colors = lb.LinearColors;
				// Each entry is taken from the snapshot rather than from the current colors, so
				// earlier shading is not scaled again.
				for (int index = 0; index < colors.Length; index++)
				{
					colors[index] = Opacity(m_colors[index], opacity);
				}
				lb.LinearColors = colors;
			}
			
			return m_brush;
		}
	}
}
