/*
 * Nests two borders: the outer is drawn on the full rectangle and the inner on what is left inside
 * the outer's insets, and their insets add up side by side. AddOuter and AddInner grow the chain
 * by wrapping the existing part together with the new one in a further compound.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Win.C1List.Styles.Borders
{
	[CLSCompliant(false)] 
	internal class BorderCompound : Border
	{
		//
		//  private members
		//
		protected Border m_Outer;
		protected Border m_Inner;


		protected BorderCompound()
		{
		}

		public BorderCompound(Border outer, Border inner) 
		{
			m_Outer = outer;
			m_Inner = inner;
		}

		public void AddOuter(Border b)
		{
			m_Outer = (m_Outer == null) ? b : new BorderCompound(b, m_Outer);
		}

		public void AddInner(Border b)
		{
			m_Inner = (m_Inner == null) ? b : new BorderCompound(m_Inner, b);
		}

		public override bool IsOpaque()
		{
			return (m_Outer.IsOpaque() && m_Inner.IsOpaque());
		}

		public override Margins GetInsets()
		{
			Margins o = m_Outer.GetInsets();
			Margins i = m_Inner.GetInsets();
			return new Margins(	o.Left + i.Left,
				o.Right + i.Right, 
				o.Top + i.Top, 
				o.Bottom + i.Bottom);
		}

		internal override void SetInsets(Margins m)
		{
			// Splits the sides: right and bottom go to the outer border and left and top to the
			// inner, and each part keeps its other sides.
			Margins m1 = m_Outer.GetInsets();
			Margins m2 = m_Inner.GetInsets();

			m1.Right = m.Right;
			m1.Bottom = m.Bottom;

			m2.Left = m.Left;
			m2.Top = m.Top;

			m_Outer.SetInsets(m1);
			m_Inner.SetInsets(m2);
		}

		public override void Render(Graphics g, Rectangle r)
		{
			m_Outer.Render(g, r);
			r = m_Outer.InnerRect(r);

			m_Inner.Render(g, r);
		}
	}
}
