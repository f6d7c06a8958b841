/*
 * Builds nested borders as an outer/inner pair, where each added inner part wraps the existing
 * inner part into a new BorderMulti, so repeated adds form a chain. Render draws the outer part,
 * shrinks the rectangle by it, then draws the inner part in what remains.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Util.Styles.Borders
{
	public class BorderMulti : BorderCompound
	{
		protected BorderMulti()
		{
		}
		public BorderMulti(Color color, int levels, int thickness)
		{
			BuildMultiBorder(color, levels, thickness, thickness);
		}
		public BorderMulti(Color color, int levels, int thickness, int spacing)
		{
			BuildMultiBorder(color, levels, thickness, spacing);
		}
		public BorderMulti(Color color, int[] thickness)
		{
			// thickness alternates between border and empty space
			if (thickness.Length < 3)
				throw new ArgumentException(LocalizationManager.GetString("BorderMulti needs an array with at least three values."));
			m_Outer = new Border(color, thickness[0]);
			for (int i = 1; i < thickness.Length-1; i += 2)
			{
				AddInner(new BorderEmpty(thickness[i]));
				AddInner(new Border(color, thickness[i+1]));
			}
		}
		protected void BuildMultiBorder(Color color, int levels, int thickness, int spacing)
		{
			if (levels < 2)
				throw new ArgumentException(LocalizationManager.GetString("BorderMulti needs at least two levels"));
			m_Outer = new Border(color, thickness);
			// Adds levels-1 gap-and-line pairs after the outer line, so levels 3 gives line, gap,
			// line, gap, line.
			while (levels > 1)
			{
				AddInner(new BorderEmpty(spacing));
				AddInner(new Border(color, thickness));
				levels--;
			}
		}

		public BorderMulti(Border outer, Border inner)
		{
			m_Outer = outer;
			m_Inner = inner;
		}

		public override void AddOuter(Border b)
		{
			if (m_Outer == null)
			{
				m_Outer = b;
				return;
			}
			m_Outer = new BorderMulti(b, m_Outer);
		}
		public override void AddInner(Border b)
		{
			if (m_Inner == null)
			{
				m_Inner = b;
				return;
			}
			// The old inner part becomes the outer half of a new pair, so b ends up innermost.
			m_Inner = new BorderMulti(m_Inner, b);
		}

		public override Color Color
		{
			get { return m_Outer.Color; }
			set
			{
				base.m_Color = value;
				m_Outer.Color = value;
				m_Inner.Color = value;
			}
		}

		public override void Render(Graphics g, Rectangle r)
		{
			SyncSubBorders();

			m_Outer.isInverted = true;
			m_Outer.Render(g, r);
			r = m_Outer.InnerRectInternal(r);
			m_Inner.Render(g, r);
		}
	}
}
