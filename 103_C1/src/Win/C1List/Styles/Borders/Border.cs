/*
 * Draws a rectangular frame as solid brush strips whose thickness per side is kept as Margins
 * insets, and subclasses override Render, GetInsets, SetInsets and IsOpaque to change that. Insets
 * are cloned on the way in and out, so callers may edit the returned Margins without touching the
 * border. Render clips each inset to the rectangle's size, then fills the left, top, right and
 * bottom strips in that order with the one brush, so the corners are painted twice.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;


namespace C1.Win.C1List.Styles.Borders
{
	/// <summary>
	/// Summary description for Border.
	/// </summary>
	[CLSCompliant(false)] 
	internal class Border
	{
		protected Brush m_Brush;
		protected BorderTypeEnum m_borderType;

		/// <summary>
		/// Left, right, top and bottom thickness in pixels; all zero by default, so a border from
		/// the empty constructor takes no space, and with a null brush Render draws nothing.
		/// </summary>
		protected Margins m_Insets = new Margins(0,0,0,0);

		public Border()
		{
		}
			
	//
	// public constructors
	//
		public Border(Brush brush, int thickness)
		{
			m_Brush = brush;
			m_Insets = new Margins(thickness, thickness, thickness, thickness);
		}

		public Border(Brush brush, int left, int right, int top, int bottom)
		{
			m_Brush = brush;
			m_Insets = new Margins(left, right, top, bottom);
		}
	
		public Border(Color color, int thickness)
		{
			m_Brush = new SolidBrush(color);
			m_Insets = new Margins(thickness, thickness, thickness, thickness);
		}

		public Border(Color color, int left, int right, int top, int bottom)
		{
			m_Brush = new SolidBrush(color);
			m_Insets = new Margins(left, right, top, bottom);
		}


		public Rectangle InnerRect(Rectangle r)
		{
			Margins m = GetInsets();

			
			return (StyleContext.InnerRect(r, m));		// gets the inner rectangle after insetting the border	
		}

		public virtual bool IsOpaque()
		{
			return (m_Brush != null);
		}

		public virtual Margins GetInsets()
		{
			return (Margins) m_Insets.Clone();
		}

		internal virtual void SetInsets(Margins m)
		{
			m_Insets = (Margins) m.Clone();
		}


		public BorderTypeEnum BorderType
		{
			get
			{
				return m_borderType;
			}
		}

		internal Color GetColor()
		{
			if(m_Brush == null)
				return Color.Empty;
			// The brush must be a SolidBrush here, as the Color constructors and SetColor make it.
			return ((SolidBrush)m_Brush).Color;
		}

		internal virtual void SetColor(Color color)
		{
			m_Brush = new SolidBrush(color);
		}

		public virtual void Render(Graphics g, Rectangle r)
		{

			int w = r.Width;
			int h = r.Height;
			if(m_Brush == null || w <= 0 || h <= 0)
				return;
	
			Margins m = GetInsets();

			// Clip each side to the rectangle; for example, a 5-pixel left inset on a 3-pixel-wide
			// r becomes 3, so the strip stays inside r.
			if(m.Left > w)
				m.Left = w;
			if(m.Right > w)
				m.Right = w;
			if(m.Top > h)
				m.Top = h;
			if(m.Bottom > h)
				m.Bottom = h;

			if(m.Left > 0)
			{
				g.FillRectangle(m_Brush, r.X, r.Y, m.Left, r.Height);
			}

			if(m.Top > 0)
			{
				g.FillRectangle(m_Brush, r.X, r.Y, r.Width, m.Top);
			}

			if(m.Right > 0)
			{
				g.FillRectangle(m_Brush, r.X + r.Width - m.Right, r.Y, m.Right, r.Height);
			}
			
			if(m.Bottom > 0)
			{
				g.FillRectangle(m_Brush, r.X, r.Y + r.Height - m.Bottom, r.Width, m.Bottom);
			}
		}
	}
}
