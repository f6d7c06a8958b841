/*
 * Draws flat tabs as open outlines with two rounded corners, filled with a solid colour and
 * stroked with BorderPen. Both tab-drawing methods build the outline with GetPath from the tab
 * rectangle and an offset equal to the tab's thickness across the strip, which sets the corner
 * size. The selected tab is first stretched by one or two pixels. DrawTabArea fills the strip and,
 * when the control has no border, draws one line along an edge of the unadjusted rectangle.
 * DrawBorder draws the same dark 1-pixel frame for FixedSingle and Fixed3D.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	internal class FlatTabDrawer : DockingTabRendererBase
	{
		public FlatTabDrawer( C1DockingTab owner ) : base(owner)
		{
		}

		/// <summary>
		/// Returns -1 whatever the argument, so every tab gets the same spacing.
		/// </summary>
		public override int GetTabSpacing(int index)
		{
			return -1;
		}

		/// <summary>
		/// A lighter shade of the control BackColor; DrawUnselectedTab fills with it when a tab's
		/// own colour equals BackColor.
		/// </summary>
		protected override System.Drawing.Color DefaultTabAreaBackColor
		{
			get
			{
				return ControlPaint.Light(DockingTab.BackColor);
			}
		}

		/// <summary>
		/// Top and Right grow by 2 in height or width and keep their start; Bottom and Left grow by
		/// 1 and start one pixel earlier. offset is the resulting thickness: height for Top and
		/// Bottom, width for Left and Right.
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
			// A custom selected colour always fills the path. When that colour equals BackColor,
			// BackgroundBrush2 fills it only if there is no BackgroundImage, so the image shows
			// through. The outline is drawn in every case.
			if ( !tabPage.TabBackColorSelected.Equals( DockingTab.BackColor) )
			{
				using(Brush br = new SolidBrush(tabPage.TabBackColorSelected))
					g.FillPath(br, path);
			}
			else if ( DockingTab.BackgroundImage == null )
				g.FillPath(BackgroundBrush2, path );
			g.DrawPath(BorderPen, path);
		}

		protected override void DrawUnselectedTab(System.Drawing.Graphics g, C1DockingTabPage tabPage, int nEndCur, int iEndMax)
		{
			Rectangle r = tabPage.TabRectangle;
			int offset = DockingTab.Alignment == TabAlignment.Top || DockingTab.Alignment == TabAlignment.Bottom ? r.Height : r.Width;
			// The added 2 makes the offset equal to the selected tab's offset for Top and Right,
			// so the corners match; for example, height 20 gives 22 in both.
			offset += 2;
			GraphicsPath path = GetPath(r,offset);
			if ( !tabPage.TabBackColor.Equals( DockingTab.BackColor) )
			{
				using(Brush br = new SolidBrush(tabPage.TabBackColor))
					g.FillPath(br, path);
			}
			else 
			{
				using(Brush br = new SolidBrush(DefaultTabAreaBackColor))
					g.FillPath(br, path);
			}
			g.DrawPath(BorderPen,path);
		}

		public override void DrawBorder(Graphics g, Rectangle rcAfterAdjust)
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
		/// With BorderStyle None, one line is drawn on the unadjusted rectangle: the left edge for
		/// Right, the top edge for Top, and Right - 1 or Bottom - 1 for Left and Bottom. The minus
		/// 1 keeps the line on the last pixel inside the rectangle.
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
		/// Builds an outline of lines and two arcs that is left open on one side: the bottom for
		/// Top, the right for Right, the top for Bottom and the left for Left. FillPath closes the
		/// figure for filling, while DrawPath leaves that side unstroked.
		/// </summary>
		private GraphicsPath GetPath(Rectangle r, int offset)
		{
			System.Drawing.Point ptOrigin = new System.Drawing.Point(r.Left, r.Top);
			// Right and Bottom lie one past the last pixel, so subtracting 1 keeps the outline
			// inside r.
			System.Drawing.Point ptStart = new System.Drawing.Point(r.Left, r.Bottom - 1);
			System.Drawing.Point ptMiddle = new System.Drawing.Point(r.Right - 1 , r.Top);
			System.Drawing.Point ptEnd = new System.Drawing.Point(r.Right - 1, r.Bottom - 1);

			// The arc diameter is a third of the offset, rounded, with a minimum of 6. For
			// example, offset 22 gives 7, and offset 12 gives 4, which is raised to 6.
			int diameter = (int)Math.Round((double)(offset - 0) / 3);
			if ( diameter < 6 )
				diameter = 6;
			GraphicsPath graphicsPath = new GraphicsPath();
			switch(DockingTab.Alignment)
			{
				case TabAlignment.Top:
					graphicsPath.AddLine(ptStart.X, ptStart.Y, ptOrigin.X, ptOrigin.Y + diameter / 2);
					graphicsPath.AddArc(new System.Drawing.Rectangle(ptOrigin.X, ptOrigin.Y, diameter, diameter), 180f, 90f);
					graphicsPath.AddLine(ptOrigin.X + diameter / 2, ptOrigin.Y, ptMiddle.X - diameter / 2, ptMiddle.Y);
					graphicsPath.AddArc(new System.Drawing.Rectangle(ptMiddle.X - diameter , ptMiddle.Y, diameter, diameter), 270f, 90f);
					graphicsPath.AddLine(ptMiddle.X , ptMiddle.Y + diameter / 2, ptEnd.X, ptEnd.Y);
					break;
				case TabAlignment.Right:
					graphicsPath.AddLine(ptEnd.X, ptEnd.Y, ptStart.X + diameter / 2, ptStart.Y);
					graphicsPath.AddArc(new System.Drawing.Rectangle(
						ptStart.X, ptStart.Y - diameter, diameter, diameter), 90f, 90f);
					graphicsPath.AddLine(ptStart.X, ptStart.Y - diameter / 2, ptOrigin.X, ptOrigin.Y + diameter / 2);
					graphicsPath.AddArc(new System.Drawing.Rectangle(ptOrigin.X, ptOrigin.Y, diameter, diameter), 180f, 90f);
					graphicsPath.AddLine(ptOrigin.X + diameter / 2, ptOrigin.Y, ptMiddle.X, ptMiddle.Y);
					break;
				case TabAlignment.Bottom:
					graphicsPath.AddLine(ptMiddle.X, ptMiddle.Y, ptEnd.X, ptEnd.Y - diameter / 2);
					graphicsPath.AddArc(new System.Drawing.Rectangle(
						ptEnd.X - diameter , ptEnd.Y - diameter, diameter, diameter), 0f, 90f);
					graphicsPath.AddLine(ptEnd.X - diameter / 2, ptEnd.Y, ptStart.X + diameter/2, ptStart.Y);
					graphicsPath.AddArc(new System.Drawing.Rectangle(
						ptStart.X, ptStart.Y - diameter, diameter, diameter), 90f, 90f);
					graphicsPath.AddLine(ptStart.X, ptStart.Y - diameter / 2, ptOrigin.X, ptOrigin.Y);
					break;
				case TabAlignment.Left:
					graphicsPath.AddLine(ptOrigin.X, ptOrigin.Y, ptMiddle.X - diameter / 2, ptMiddle.Y);
					graphicsPath.AddArc(new System.Drawing.Rectangle(
						ptMiddle.X - diameter , ptMiddle.Y, diameter, diameter), 270f, 90f);
					graphicsPath.AddLine(ptMiddle.X , ptMiddle.Y + diameter / 2, ptEnd.X, ptEnd.Y - diameter / 2);
					graphicsPath.AddArc(new System.Drawing.Rectangle(
						ptEnd.X - diameter , ptEnd.Y - diameter, diameter, diameter), 0f, 90f);
					graphicsPath.AddLine(ptEnd.X - diameter / 2 , ptEnd.Y, ptStart.X, ptStart.Y);
					break;
			}
			return graphicsPath;
		}
		
	}
}
