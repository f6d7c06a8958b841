/*
 * Paints topic bar items in a flat style using GDI+ brushes and pens built from the colors each
 * call receives, and disposes them before returning. ClassicRenderer2 does all the painting: text,
 * label, fills, a one-pixel border and the expand glyph, which it draws from a static glyph set
 * shared by every instance. OfficeXpRenderer inherits all of that painting unchanged and only
 * reports a different look-and-feel value.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	#region class ClassicRenderer2
	/// <summary>
	/// Defines a look and feel of the topic bar.
	/// </summary>
	internal class ClassicRenderer2: TopicBarRendererBase
	{
		#region members

		#endregion
        
		#region constructor/destructor
		public ClassicRenderer2()
		{
		}

		#endregion

		#region painting
		public override LookAndFeelEnum GetLookAndFeel
		{
			get
			{
				return LookAndFeelEnum.Classic;
			}
		}

		public override void DrawItemText(C1TopicBar tb, Graphics g, Rectangle rect, string text, Font font, Color color, StringFormat sf, bool mouseOver, bool mouseDown)
		{
			using(Brush br = new SolidBrush(color))
			{
				g.DrawString(text, font, br, rect, sf);
			}
		}

		/// <summary>
		/// Labels are drawn exactly like item text, as a solid-color string in rect using the
		/// caller's StringFormat.
		/// </summary>
		public override void DrawItemLabel(C1TopicBar tb, Graphics g, Rectangle rect, string text, Font font, Color color, StringFormat sf, bool mouseOver, bool mouseDown)
		{
			using(Brush br = new SolidBrush(color))
			{
				g.DrawString(text, font, br, rect, sf);
			}
		}

		public override void FillItemBackground(C1TopicBar tb, Graphics g, Rectangle rect, bool resizable, bool hot, bool down, bool active, Color sysColor)
		{
			using(Brush br = new SolidBrush(sysColor))
			{
				g.FillRectangle(br, rect);
			}
		}

		public override void FillItemSurface(C1TopicBar tb, Graphics g, Rectangle rect, Rectangle divRect, bool resizable, bool active, Color sysColor)
		{
			using(Brush br = new SolidBrush(sysColor))
			{
				g.FillRectangle(br, rect);
			}
		}

		public override void DrawItemBorder(C1TopicBar tb, Graphics g, Rectangle rect, bool resizable, bool active, Color sysColorButtonShadow)
		{
			// Shrinking by one pixel keeps the outline inside rect, because DrawRectangle with a
			// one-pixel pen covers Width+1 by Height+1 pixels. For example, a 100x20 item gets an
			// outline running from its left edge to left+99.
			rect.Width--;
			rect.Height--;
			using(Pen p = new Pen(sysColorButtonShadow))
			{
				g.DrawRectangle(p, rect);
			}
		}

		public override void DrawItemGlyph(C1TopicBar tb, Graphics g, Rectangle rect, bool resizable, bool expanded, bool hot, bool active, Color sysColorControl)
		{
			// Centers a 16x16 glyph square vertically and insets it from the left by the same
			// margin. For rect (0,0,200,24) the margin is (24-16)/2 = 4, so ir = (4,4,16,16); a
			// rect shorter than 16 gives a negative margin.
			Rectangle ir = new Rectangle(rect.Left + (rect.Height - 16) / 2,
				rect.Top + (rect.Height - 16) / 2, 16, 16);
			if(expanded)
				Pb.DrawDown(g, sysColorControl, ir);
			else
				Pb.DrawUp(g, sysColorControl, ir);

			// The raised border is drawn after the glyph, so it sits on top of the glyph image.
			if(hot)
				ControlPaint.DrawBorder3D(g, ir, Border3DStyle.RaisedInner);
		}

		/// <summary>
		/// Static, so one glyph set serves every ClassicRenderer2 and OfficeXpRenderer instance.
		/// </summary>
		private static GlyphImageSet Pb = new GlyphImageSet();
		#endregion
	}
	#endregion ClassicRenderer2

	#region class OfficeXpRenderer

	/// <summary>
	/// Defines a look and feel of the topic bar.
	/// </summary>
	internal class OfficeXpRenderer: ClassicRenderer2
	{
		#region members

		#endregion
        
		#region constructor/destructor
		public OfficeXpRenderer()
		{
		}

		#endregion

		#region painting
		/// <summary>
		/// Only the reported look changes here; every paint method comes from ClassicRenderer2.
		/// </summary>
		public override LookAndFeelEnum GetLookAndFeel
		{
			get
			{
				return LookAndFeelEnum.OfficeXP;
			}
		}

		#endregion
	}
	#endregion OfficeXpRenderer
}
