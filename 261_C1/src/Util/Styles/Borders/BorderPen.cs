/*
 * Border drawn with a single owned Pen whose width also sets equal insets on all four sides.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

namespace C1.Util.Styles.Borders {
	internal class BorderPen : Border {
		protected internal Pen m_Pen = null;

		protected BorderPen() {
		}
		public BorderPen(Pen p) {
			SetPen(p);
		}
		public void ReleasePen() {
			base.Dispose();
			if (m_Pen!=null) {
				m_Pen.Dispose();
				m_Pen=null;
			}
		}
		/// <summary>
		/// Any previous pen is disposed first, and the width is truncated for the insets, so a
		/// width of 2.5 gives insets of 2.
		/// </summary>
		protected void SetPen(Pen p) {
			if (m_Pen!=null) {
				m_Pen.Dispose();
			}
			
			m_Pen=p;
			int v = (int)m_Pen.Width;
			m_Insets=new System.Drawing.Printing.Margins(v,v,v,v);
		}
		public override bool HasInterior() {
			return false;
		}

		public override int Thickness {
			set {
				// A zero or negative thickness is clamped to 1.
				if (value<=0) value=1;
				int v = value;
				m_Pen.Width=v;
				m_Insets   = new System.Drawing.Printing.Margins(v,v,v,v);
			}
			get { return (int)m_Pen.Width; }
		}
		public override Color Color {
			set {
				m_Pen.Color=value;
			}
			get { return m_Pen.Color; }
		}
	
		public override void Draw(Graphics g,Rectangle r) {
			if (IsRounded) {
				GraphicsPath gp = GraphicsPathToborder(r);
				gp.CloseFigure();
				// Inset alignment keeps the stroke inside the path; the pen is set back to Center
				// afterwards.
				m_Pen.Alignment=PenAlignment.Inset;
				using(new Border.Smoother(g)) {
					g.DrawPath(m_Pen,gp);
				}
				m_Pen.Alignment=PenAlignment.Center;
				
				gp.Dispose();
			} else {
				// The rectangle is pulled in by the half-thickness from GetThickDiv, and odd
				// widths also lose one pixel of width and height; a rectangle with nothing left is
				// not drawn.
				bool odd = (m_Insets.Left%2)!=0;
				int h = GetThickDiv(m_Insets.Left,2);
				r.Inflate(-h,-h);
				if (odd) {
					r.Height-=1;
					r.Width-=1;
				}

				if (r.Width<=0 || r.Height<=0) return;
				g.DrawRectangle(m_Pen,r);
			}
		}

	}
}
