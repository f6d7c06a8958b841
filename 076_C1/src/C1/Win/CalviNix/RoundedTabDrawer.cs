/*
 * Draws tabs whose leading edge is a slanted line ending in a Bezier curve and whose trailing
 * outer corner is a quarter-circle arc. Each tab is filled and stroked with BorderPen. GetPath
 * limits the slant by the tab's length and thickness, and GetTabSpacing and GetTabOrigin return
 * negative spacing and a half-width origin derived from the width argument. Border and tab-area
 * painting use a single dark frame and one edge line.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace C1.Win.CalviNix
{
	internal class RoundedTabDrawer : DockingTabRendererBase
	{
		public RoundedTabDrawer(C1DockingTab owner):base(owner)
		{
		}

		/// <summary>
		/// Returns the negative of half the width, capped at 15. Width 20 gives -10; width 40 or
		/// more gives -15.
		/// </summary>
		public override int GetTabSpacing(int width)
		{
			return - Math.Min( 15, width / 2 );
		}

		/// <summary>
		/// The origin is shifted by half the width along x; width 30 gives (15, 0).
		/// </summary>
		public override Point GetTabOrigin(int width)
		{
			return new Point(width / 2, 0);
		}

		protected override System.Drawing.Color DefaultTabAreaBackColor
		{
			get
			{
				return ControlPaint.Light(DockingTab.BackColor);
			}
		}

		/// <summary>
		/// Stretching and filling follow the same rules as the flat style: Top and Right grow by 2,
		/// Bottom and Left grow by 1 and start one pixel earlier. offset is the resulting
		/// thickness.
		/// </summary>
		protected override void DrawSelectedTab(System.Drawing.Graphics g, C1DockingTabPage tabPage)
		{
			Rectangle r = tabPage.TabRectangle;
			switch(DockingTab.Alignment)
			{
				case TabAlignment.Top:
					r.Height += 2;
					break;
				case TabAlignment.Right:
					r.Width += 2;
					break;
				case TabAlignment.Bottom:
					r.Height ++;
					r.Y --;
					break;
				case TabAlignment.Left:
					r.Width ++;
					r.X --;
					break;
			}
			int offset = DockingTab.Alignment == TabAlignment.Top || DockingTab.Alignment == TabAlignment.Bottom ? r.Height : r.Width;
			GraphicsPath path = GetPath(r,offset);
			if ( !tabPage.TabBackColorSelected.Equals( DockingTab.BackColor) )
			{
				using(Brush br = new SolidBrush(tabPage.TabBackColorSelected))
					g.FillPath(br, path);
			}
			else if ( DockingTab.BackgroundImage == null )
				g.FillPath(BackgroundBrush2, path );
			g.DrawPath(BorderPen, path);
		}

		/// <summary>
		/// Fills with TabBackColor whatever its value, with no comparison against BackColor. The
		/// offset adds 2 to the thickness, the same as the flat style.
		/// </summary>
		protected override void DrawUnselectedTab(System.Drawing.Graphics g, C1DockingTabPage tabPage, int nEndCur, int iEndMax)
		{
			Rectangle r = tabPage.TabRectangle;
			int offset = DockingTab.Alignment == TabAlignment.Top || DockingTab.Alignment == TabAlignment.Bottom ? r.Height : r.Width;
			offset += 2;
			GraphicsPath path = GetPath(r,offset);
			using(Brush br = new SolidBrush(tabPage.TabBackColor))
				g.FillPath(br, path);
			g.DrawPath(BorderPen,path);
		}


		public override void DrawBorder(System.Drawing.Graphics g, Rectangle rcAfterAdjust)
		{
			switch(DockingTab.BorderStyle)
			{
				case BorderStyle.FixedSingle:
				case BorderStyle.Fixed3D:
					ControlPaint.DrawBorder(g, rcAfterAdjust, DarkBackColor ,1, ButtonBorderStyle.Solid,DarkBackColor ,1, 
						ButtonBorderStyle.Solid,DarkBackColor ,1, ButtonBorderStyle.Solid,DarkBackColor ,1,ButtonBorderStyle.Solid);
					break;
				case BorderStyle.None:
					break;
			}
		}

		/// <summary>
		/// Fills the strip unless a BackgroundImage is set, adds the optional tab-area border, and
		/// with BorderStyle None draws one edge line on the unadjusted rectangle.
		/// </summary>
		public override void DrawTabArea(System.Drawing.Graphics g, Rectangle rcBeforeAdjust, Rectangle rcAfterAdjust)
		{
			if ( DockingTab.BackgroundImage == null )
				g.FillRectangle(TabAreaBrush2, rcAfterAdjust);
			if ( DockingTab.TabAreaBorder )
				DrawTabAreaBorder(g, rcAfterAdjust);
			if ( DockingTab.BorderStyle != BorderStyle.None )
				return;
			switch(DockingTab.Alignment)
			{
				case TabAlignment.Right:
					g.DrawLine(BorderPen, rcBeforeAdjust.Left,rcBeforeAdjust.Top, rcBeforeAdjust.Left, rcBeforeAdjust.Bottom);
					break;
				case TabAlignment.Left:
					g.DrawLine(BorderPen, rcBeforeAdjust.Right - 1,rcBeforeAdjust.Top, rcBeforeAdjust.Right - 1, rcBeforeAdjust.Bottom);
					break;
				case TabAlignment.Top:
					g.DrawLine(BorderPen, rcBeforeAdjust.Left,rcBeforeAdjust.Top, rcBeforeAdjust.Right, rcBeforeAdjust.Top);
					break;
				case TabAlignment.Bottom:
					g.DrawLine(BorderPen, rcBeforeAdjust.Left,rcBeforeAdjust.Bottom - 1, rcBeforeAdjust.Right, rcBeforeAdjust.Bottom - 1);
					break;
			}
		}

		/// <summary>
		/// offset is capped at a third of the tab's length and at half its thickness. smallOffset
		/// is a sixth of offset (at least 4), and diameter is a third (at least 6). Example: a Top
		/// tab 90x22 passed offset 24 is capped to 11, giving smallOffset 4 and diameter 6.
		/// </summary>
		private GraphicsPath GetPath(Rectangle r, int offset)
		{
			System.Drawing.Point ptOrigin = new System.Drawing.Point(r.Left, r.Top);
			// Unlike the flat style, these corners use Right and Bottom directly, without
			// subtracting 1.
			System.Drawing.Point ptStart = new System.Drawing.Point(r.Left, r.Bottom);
			System.Drawing.Point ptMiddle = new System.Drawing.Point(r.Right , r.Top);
			System.Drawing.Point ptEnd = new System.Drawing.Point(r.Right, r.Bottom);

			int iLength = DockingTab.Alignment == TabAlignment.Top || DockingTab.Alignment == TabAlignment.Bottom ? r.Width : r.Height;
			if ( offset > iLength / 3 )
				offset = iLength / 3;
			int iWidth = DockingTab.Alignment == TabAlignment.Top || DockingTab.Alignment == TabAlignment.Bottom ? r.Height : r.Width;
			iWidth = iWidth / 2;
			if ( offset > iWidth )
				offset = iWidth;
			int smallOffset = (int)Math.Round(offset / 6.0d);
			if ( smallOffset < 4 )
				smallOffset = 4;
			int diameter = (int)Math.Round((double)(offset - 0) / 3);
			if ( diameter < 6 )
				diameter = 6;
			GraphicsPath graphicsPath = new GraphicsPath();
			// The outline stays open on one side: the bottom for Top, the right for Right, the top
			// for Bottom and the left for Left. DrawPath leaves that side unstroked, while
			// FillPath closes it for filling.
			switch(DockingTab.Alignment)
			{
				case TabAlignment.Top:
					// Top: the edge runs from the bottom-left up to (X+offset-smallOffset,
					// Y+smallOffset), then curves to (X+offset+smallOffset, Y). With the 90x22
					// example it reaches (X+7, Y+4), curves to (X+15, Y), runs along the top and
					// arcs down the right side.
					graphicsPath.AddLine(ptStart.X, ptStart.Y, ptOrigin.X + offset - smallOffset, ptOrigin.Y + smallOffset);
					graphicsPath.AddBezier(ptOrigin.X + offset - smallOffset, ptOrigin.Y + smallOffset, ptOrigin.X + offset - smallOffset / 2, ptOrigin.Y + smallOffset / 2,
						ptOrigin.X + offset, ptOrigin.Y + smallOffset / 4, ptOrigin.X + offset + smallOffset, ptOrigin.Y);
					graphicsPath.AddLine(ptOrigin.X + offset + smallOffset, ptOrigin.Y, ptMiddle.X - diameter, ptMiddle.Y);
					graphicsPath.AddArc(new System.Drawing.Rectangle(ptMiddle.X - diameter, ptMiddle.Y, diameter, diameter), 270f, 90f);
					graphicsPath.AddLine(ptMiddle.X, ptMiddle.Y + diameter / 2, ptEnd.X, ptEnd.Y);
					break;
				case TabAlignment.Right:
					// Right: the slant climbs the left side instead. It starts at the
					// bottom-right, runs to smallOffset in from the left edge, curves onto that
					// edge at offset + smallOffset above the bottom, then goes up to a top-left
					// arc.
					graphicsPath.AddLine(ptEnd.X, ptEnd.Y, ptStart.X + smallOffset, ptStart.Y - offset + smallOffset);
					graphicsPath.AddBezier(ptStart.X + smallOffset, ptStart.Y - offset + smallOffset, ptStart.X + smallOffset / 2, ptStart.Y - offset + smallOffset / 2,
						ptStart.X + smallOffset / 4, ptStart.Y - offset, ptStart.X, ptStart.Y - offset - smallOffset);
					graphicsPath.AddLine(ptStart.X, ptStart.Y - offset  - smallOffset, ptOrigin.X, ptOrigin.Y + diameter / 2);
					graphicsPath.AddArc(new System.Drawing.Rectangle(ptOrigin.X, ptOrigin.Y, diameter, diameter), 180f, 90f);
					graphicsPath.AddLine(ptOrigin.X + diameter / 2, ptOrigin.Y, ptMiddle.X, ptMiddle.Y);
					break;
				case TabAlignment.Bottom:
					// Bottom mirrors Top vertically: the arc is at the bottom-right, and the
					// curved slant at the bottom-left leads up to the top-left corner.
					graphicsPath.AddLine(ptMiddle.X, ptMiddle.Y, ptEnd.X, ptEnd.Y - diameter / 2);
					graphicsPath.AddArc(new System.Drawing.Rectangle(
						ptEnd.X - diameter, ptEnd.Y - diameter, diameter, diameter), 0f, 90f);
					graphicsPath.AddLine(ptEnd.X - diameter / 2, ptEnd.Y, ptStart.X + offset + smallOffset, ptStart.Y);
					graphicsPath.AddBezier(ptStart.X + offset + smallOffset, ptStart.Y, ptStart.X + offset, ptStart.Y - smallOffset / 4,
						ptStart.X + offset - smallOffset / 2, ptStart.Y - smallOffset / 2, ptStart.X + offset - smallOffset, ptStart.Y - smallOffset);
					graphicsPath.AddLine(ptStart.X + offset - smallOffset, ptStart.Y - smallOffset, ptOrigin.X, ptOrigin.Y);
					break;
				case TabAlignment.Left:
					// Left mirrors Right: the slant runs down the right side from the top-left,
					// and an arc turns the bottom-right corner.
					graphicsPath.AddLine(ptOrigin.X, ptOrigin.Y, ptMiddle.X - smallOffset, ptMiddle.Y + offset - smallOffset);
					graphicsPath.AddBezier(ptMiddle.X - smallOffset, ptMiddle.Y + offset - smallOffset, ptMiddle.X - smallOffset / 2, ptMiddle.Y + offset - smallOffset / 2,
						ptMiddle.X - smallOffset / 4, ptMiddle.Y + offset, ptMiddle.X, ptMiddle.Y + offset + smallOffset);
					graphicsPath.AddLine(ptMiddle.X, ptMiddle.Y  + offset  + smallOffset, ptEnd.X, ptEnd.Y - diameter / 2);
					graphicsPath.AddArc(new System.Drawing.Rectangle(
						ptEnd.X - diameter, ptEnd.Y - diameter, diameter, diameter), 0f, 90f);
					graphicsPath.AddLine(ptEnd.X - diameter / 2, ptEnd.Y, ptStart.X, ptStart.Y);
					break;
			}
			return graphicsPath;
		}
	}
}
