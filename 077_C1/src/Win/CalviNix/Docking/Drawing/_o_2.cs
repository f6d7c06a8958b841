/*
 * Paints tabs in the OfficeXP look. DrawTab fills a tab with the page's selected back color if one
 * is set, or with BackBrush when the owner has no background image, and outlines three of its
 * sides. PaintTabPageAt fills a tab header with the page's back color if set and draws a dark
 * separator line, except before the selected tab on the same row. Both methods call
 * UpdateBrushes(owner) before using BackBrush, LightPen or DarkPen.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.CalviNix.Docking.Style;

namespace C1.Win.CalviNix.Docking.Drawing
{
	internal class OfficeXPTabRenderer : TabPainter
	{
		public OfficeXPTabRenderer()
			: base()
		{
		}

		/// <summary>
		/// Identifies this renderer as the OfficeXP look.
		/// </summary>
		public override LookAndFeelEnum TabPainter2
		{
			get { return LookAndFeelEnum.OfficeXP; }
		}

		/// <summary>
		/// Returns ControlPaint.Light of the owner's back color.
		/// </summary>
		protected override Color GetTabCount(C1DockingTab owner)
		{
			return ControlPaint.Light(owner.BackColor);
		}

		protected override void DrawTab(C1DockingTab owner, Graphics graphics,
			C1DockingTabPage page, bool shouldFlipBitmap)
		{
			UpdateBrushes(owner);
			BrushFactory inf = GetBitmapInfo(owner);

			// Draw Tab Rectangle
			Rectangle tabRect = page.TabRect;
			// The rectangle grows by one pixel: Top grows down, Left grows right, Bottom grows up
			// and Right grows left. For example, with Bottom alignment a TabRect of (0,100,60,20)
			// becomes (0,99,60,21).
			switch (owner.Alignment)
			{
				case TabAlignment.Top:
					tabRect.Height ++;
					break;
				case TabAlignment.Left:
					tabRect.Width ++;
					break;
				case TabAlignment.Bottom:
					tabRect.Height ++;
					tabRect.Y --;
					break;
				case TabAlignment.Right:
					tabRect.Width ++;
					tabRect.X --;
					break;
			}

			// A page-specific selected back color takes priority; otherwise BackBrush fills the
			// tab only when the owner has no background image, so an image shows through.
			if (page.ShouldSerializeTabBackColorSelected())
			{
				graphics.FillRectangle(inf.GetBrush(page.TabBackColorSelected), tabRect);
			}
			else if (owner.BackgroundImage == null)
				graphics.FillRectangle(BackBrush, tabRect);
			
			// Corners use Right - 1 and Bottom - 1 because Right and Bottom lie one past the last
			// pixel.
			Point topLeft = new Point(tabRect.Left, tabRect.Top);
			Point bottomLeft = new Point(tabRect.Left, tabRect.Bottom - 1);
			Point topRight = new Point(tabRect.Right -1, tabRect.Top);
			Point bottomRight = new Point(tabRect.Right -1, tabRect.Bottom -1);
			Pen leftLinePen = LightPen;
			// With FixedSingle borders the left and top edges are drawn in black as well.
			if (owner.BorderStyle == BorderStyle.FixedSingle)
				leftLinePen = Pens.Black;

			// One edge is left undrawn: Top skips the bottom edge, Left the right edge, Bottom the
			// top edge and Right the left edge. Left and top edges use leftLinePen; right and
			// bottom edges are drawn in black.
			switch (owner.Alignment)
			{
				case TabAlignment.Top:
					graphics.DrawLine(leftLinePen, bottomLeft, topLeft);
					graphics.DrawLine(leftLinePen, topLeft, topRight);
					graphics.DrawLine(Pens.Black, topRight, bottomRight);
					break;
				case TabAlignment.Left:
					graphics.DrawLine(leftLinePen, bottomLeft, topLeft);
					graphics.DrawLine(leftLinePen, topLeft, topRight);
					graphics.DrawLine(Pens.Black, bottomLeft, bottomRight);
					break;
				case TabAlignment.Bottom:
					graphics.DrawLine(leftLinePen, topLeft, bottomLeft);
					graphics.DrawLine(Pens.Black, bottomLeft, bottomRight);
					graphics.DrawLine(Pens.Black, topRight, bottomRight);
					break;
				case TabAlignment.Right:
					graphics.DrawLine(leftLinePen, topLeft, topRight);
					graphics.DrawLine(Pens.Black, bottomLeft, bottomRight);
					graphics.DrawLine(Pens.Black, topRight, bottomRight);
					break;
			}
		}

		protected override void PaintTabPageAt(C1DockingTab owner, Graphics graphics, C1DockingTabPage page,
			int index, int selIndex)
		{
			UpdateBrushes(owner);
			BrushFactory inf = GetBitmapInfo(owner);

			Rectangle tabRect = page.TabRect;
			// Only a page with its own TabBackColor is filled here.
			if (page.ShouldSerializeTabBackColor())
			{
				Brush backBrush = inf.GetBrush(page.TabBackColor);
				graphics.FillRectangle(backBrush, tabRect);
			}
			// The separator is skipped for the tab just before the selected one, unless the two
			// are on different rows; for example, SelectedIndex 3 skips index 2 on the same row.
			// Top and Bottom strips draw a vertical line at the right edge, inset 2 px at both
			// ends; Left and Right strips draw a horizontal line along the bottom.
			if (index != owner.SelectedIndex - 1 ||
				(owner.SelectedTab != null && (page.Row != owner.SelectedTab.Row)))
			{
				switch (owner.Alignment)
				{
					case TabAlignment.Top:
					case TabAlignment.Bottom:
						graphics.DrawLine(DarkPen,
							tabRect.Right - 1, tabRect.Top + 2,
							tabRect.Right - 1, tabRect.Bottom - 2);
						break;
					case TabAlignment.Left:
					case TabAlignment.Right:
						graphics.DrawLine(DarkPen,
							tabRect.Left + 2, tabRect.Bottom - 1,
							tabRect.Right - 2, tabRect.Bottom - 1);
						break;
				}
			}
		}


	}
}
