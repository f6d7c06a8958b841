/*
 * Combines an outer and an inner border drawn on the same rectangle, the inner one painted after
 * the outer, with insets, opacity and thickness combined from or forwarded to both. Before each
 * render the compound copies its radii and inversion flag into both halves and gives each half the
 * other's color as its contrast color. BorderSys3D and its raised and inset subclasses fill the
 * halves with fixed system colors.
 */
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Util.Styles.Borders
{
	public class BorderCompound : Border
	{
		protected internal Border m_Outer;
		protected internal Border m_Inner;
		/// <summary>
		/// Base color the light and dark half colors are derived from; it is not itself drawn.
		/// </summary>
		protected internal Color m_Color = SystemColors.Control; // this is like fore color... to build other colors

		protected BorderCompound()
		{
		}

		private int Clamp(int value)
		{
			if (value < 0)
				return 0;
			if (value > 255)
				return 255;
			return value;	
		}

		private Color AdjustBrightness(Color c, int delta)
		{
			Color newc = Color.FromArgb(c.A, Clamp(c.R+delta), Clamp(c.G+delta), Clamp(c.B+delta));
			return newc;
		}

		/// <summary>
		/// An empty color yields system colors; otherwise each channel moves by 96 and is clamped,
		/// so (100,150,200) gives light (196,246,255) and dark (4,54,104).
		/// </summary>
		public void getLightAndDark(Color c, out Color light, out Color dark)
		{
			if (c.IsEmpty)
				light = SystemColors.ControlLightLight;
			else
				light = AdjustBrightness(c, 96);
			
			if (c.IsEmpty)
				dark = SystemColors.ControlDark;
			else
				dark = AdjustBrightness(c, -96);
		}

		public override void Dispose()
		{
			m_Outer.Dispose();
			m_Inner.Dispose();
		}

		public BorderCompound(Border outer, Border inner)
		{
			m_Outer = outer;
			m_Inner = inner;
		}

		/// <summary>
		/// b becomes the outermost border and the previous outer one is nested inside it.
		/// </summary>
		public virtual void AddOuter(Border b)
		{
			if (m_Outer == null)
			{
				m_Outer = b;
			}
			else
			{
				m_Outer = new BorderCompound(b, m_Outer);
			}
		}

		/// <summary>
		/// b becomes the innermost border and the previous inner one is nested outside it.
		/// </summary>
		public virtual void AddInner(Border b)
		{
			if (m_Inner == null)
			{
				m_Inner = b;
			}
			else
			{
				m_Inner = new BorderCompound(m_Inner, b);
			}
		}

		public override bool IsOpaque()
		{
			return m_Outer.IsOpaque() && m_Inner.IsOpaque();
		}

		public override Margins GetInsets()
		{
			Margins m = m_Outer.GetInsets();
			Margins m2 = m_Inner.GetInsets();
			// Insets add side by side; halves (0,2,0,2) and (2,0,2,0) give (2,2,2,2).
			return new Margins(m.Left + m2.Left, m.Right + m2.Right, m.Top + m2.Top, m.Bottom + m2.Bottom);
		}

		public override Color Color
		{
			get
			{
				return m_Color;
			}
			set
			{
				m_Color = value;
			}
		}

		public override int Thickness
		{
			get
			{
				// Reports the outer half's thickness.
				return m_Outer.Thickness;
			}
			set
			{
				m_Outer.Thickness = value;
				m_Inner.Thickness = value;
			}
		}

		public override void Render(Graphics g, Rectangle r)
		{
			// Synchronizing must come first so the halves draw with the current radii and contrast
			// colors.
			SyncSubBorders();
			m_Outer.Render(g, r);
			m_Inner.Render(g, r);
		}

		internal void SyncSubBorders()
		{
			// pass radii and colors to the sub-borders
			m_Outer.isInverted = isInverted;
			m_Inner.isInverted = isInverted;
			
			m_Outer.radiusBottomLeft = radiusBottomLeft;
			m_Inner.radiusBottomLeft = radiusBottomLeft;
			m_Outer.radiusTopLeft = radiusTopLeft;
			m_Inner.radiusTopLeft = radiusTopLeft;

			m_Outer.radiusTopRight = radiusTopRight;
			m_Inner.radiusTopRight = radiusTopRight;
			m_Outer.radiusBottomRight = radiusBottomRight;
			m_Inner.radiusBottomRight = radiusBottomRight;

			// Each half's gradient corners blend from the other half's color into its own.
			m_Outer.contrastColor = m_Inner.Color;
			m_Inner.contrastColor = m_Outer.Color;		
		}
	}

	public class BorderSys3D : BorderCompound
	{
		internal void Configure(System.Drawing.Color color, int thickness, bool raised)
		{
			// Drawing colors are fixed system colors; the color argument is only stored in
			// m_Color.
			Color light = SystemColors.ControlLightLight;
			Color dark = SystemColors.ControlDarkDark;
			m_Color = color;
			isBevel = false;			
			// from sys3d
			if (raised)
			{
				m_Outer = new Border(dark, 0, 1, 0, 1);
				m_Inner = new Border(light, 1, 0, 1, 0);
				m_BorderStyle = BorderStyleEnum.Raised;
			}
			else
			{
				// inset
				m_Inner = new Border(dark, 1, 0, 1, 0);
				m_Outer = new Border(light, 0, 1, 0, 1);
				m_BorderStyle = BorderStyleEnum.Inset;
			}
			// Forwards the thickness to both halves before thick records it.
			base.Thickness = thickness;
			thick = thickness;
		}

		public override Color Color
		{
			get
			{
				return m_Color;
			}
			set
			{
				m_Color = value;
			}
		}

		/// <summary>
		/// Own copy of the thickness, reported by the getter instead of the outer half's value.
		/// </summary>
		int thick = 1;
		public override int Thickness
		{
			get
			{
				return thick;
			}
			set
			{
				if (value <= 0)
				{
					value = 1;
				}
				thick = value;
				base.Thickness = value;
			}
		}	
	}

	public class BorderRaised : BorderSys3D
	{
		public BorderRaised()	{	Configure(Color.Empty, 1, true); }
	
		public BorderRaised(Color color, int thickness)
		{
			Configure(color, thickness, true);
		}
	}

	public class BorderInset : BorderSys3D
	{
		public BorderInset() { Configure(Color.Empty, 1, false); }
		public BorderInset(Color color, int thickness)
		{
			Configure(color, thickness, false);
		}
	}
}
