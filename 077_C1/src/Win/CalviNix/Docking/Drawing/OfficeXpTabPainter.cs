/*
 * Paints docking tabs as rectangles with both outer corners rounded and the side facing the pages
 * left open. DrawTab and PaintTabPageAt build the outline with GetTabGraphicsPath, whose corner
 * size scales with the length they pass in, then fill it and stroke it with DarkPen. UpdateBrushes
 * is called at the start of each painting method, before inherited brushes, pens or DarkColor are
 * used. PaintTabArea draws a full frame for FixedSingle and Fixed3D, and PaintTabBorders adds a
 * single aligned-edge line only for None.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.CalviNix.Docking.Drawing
{
	internal class OfficeXpTabPainter : TabPainter
	{
#region IC1ThemePainter
		public override LookAndFeelEnum TabPainter2
		{
			get { return LookAndFeelEnum.OfficeXP; }
		}

		/// <summary>
		/// A fixed -1, independent of the font height.
		/// </summary>
		public override int GetIndentFor( int fontHeight )
		{
			return -1;
		}
#endregion

#region Overrides
		protected override Color GetTabCount( C1DockingTab tabControl )
		{
			return ControlPaint.Light( tabControl.BackColor );
		}

		protected override void DrawTab( C1DockingTab tabControl, Graphics graphics, C1DockingTabPage page, bool drawBorder )
		{
			BrushFactory obj = GetDefaultAppearanceMissionControl( tabControl );
			UpdateBrushes( tabControl );

			Rectangle tabRect = page.TabRect;
			// Top and Left extend the bottom or right edge by 2px; Bottom and Right extend the top
			// or left edge by 1px by moving the origin back.
			switch ( tabControl.Alignment )
			{
				case TabAlignment.Top:
					tabRect.Height += 2;
					break;
				case TabAlignment.Left:
					tabRect.Width += 2;
					break;
				case TabAlignment.Bottom:
					tabRect.Height += 1;
					tabRect.Y -= 1;
					break;
				case TabAlignment.Right:
					tabRect.Width += 1;
					tabRect.X -= 1;
					break;
			}

			// A 20px-high top tab becomes 22 here, so GetTabGraphicsPath uses 22/3 = 7.33, rounded
			// to a 7px arc.
			int edgeLength = tabControl.Alignment == TabAlignment.Top || tabControl.Alignment == TabAlignment.Bottom ?
				tabRect.Height : tabRect.Width;

			GraphicsPath path = GetTabGraphicsPath( tabControl, tabRect, edgeLength );

			// A page's own selected color takes precedence; otherwise BackBrush fills only when no
			// background image is set. The outline is always drawn.
			if ( page.ShouldSerializeTabBackColorSelected() )
			{
				Brush brush = obj.GetSolidBrush( page.TabBackColorSelected );
				graphics.FillPath( brush, path );
			}
			else if ( tabControl.BackgroundImage == null )
			{
				graphics.FillPath( BackBrush, path );
			}
			graphics.DrawPath( DarkPen, path );
		}

		protected override void PaintTabPageAt( C1DockingTab tabControl, Graphics graphics, C1DockingTabPage page, int index, int selectedIndex )
		{
			BrushFactory obj = GetDefaultAppearanceMissionControl( tabControl );
			UpdateBrushes( tabControl );

			Rectangle tabRect = page.TabRect;
			int edgeLength = tabControl.Alignment == TabAlignment.Top || tabControl.Alignment == TabAlignment.Bottom ?
				tabRect.Height : tabRect.Width;

			// Adds 2 so unselected tabs get the same arc as DrawTab's grown rectangle for Top and
			// Left.
			edgeLength += 2;

			GraphicsPath path = GetTabGraphicsPath( tabControl, tabRect, edgeLength );

			// The page's TabBackColor is used only when ShouldSerializeTabBackColor reports it;
			// otherwise the fill is GetTabCount, a lightened control BackColor.
			if ( page.ShouldSerializeTabBackColor() )
			{
				Brush brush = obj.GetSolidBrush( page.TabBackColor );
				graphics.FillPath( brush, path );
			}
			else
			{
				Brush brush = obj.GetSolidBrush( GetTabCount( tabControl ) );
				graphics.FillPath( brush, path );
			}
			graphics.DrawPath( DarkPen, path );
		}

		public override void PaintTabArea( C1DockingTab tabControl, Graphics graphics, Rectangle rect )
		{
			UpdateBrushes( tabControl );

			switch ( tabControl.BorderStyle )
			{
				case BorderStyle.FixedSingle:
				case BorderStyle.Fixed3D:
					ControlPaint.DrawBorder( graphics, rect, DarkColor, 1, ButtonBorderStyle.Solid,
						DarkColor, 1, ButtonBorderStyle.Solid, DarkColor, 1, ButtonBorderStyle.Solid,
						DarkColor, 1, ButtonBorderStyle.Solid );
					break;
			}
		}

		public override void PaintTabBorders( C1DockingTab tabControl, Graphics graphics, Rectangle rect, Rectangle areaRect )
		{
			UpdateBrushes( tabControl );

			// Background
			if ( tabControl.BackgroundImage == null ) graphics.FillRectangle( TabAreaBrush, areaRect );

			if ( tabControl.TabAreaBorder )
			{
				DrawTabAreaBorder( tabControl, graphics, areaRect );
			}

			// Border
			if ( tabControl.BorderStyle != BorderStyle.None ) return;
			// Reached only with BorderStyle None, because PaintTabArea frames the control for the
			// other styles. The Right and Bottom cases subtract 1 because those rectangle edges
			// lie outside it.
			switch ( tabControl.Alignment )
			{
				case TabAlignment.Left:
					graphics.DrawLine( DarkPen, rect.Left, rect.Top, rect.Left, rect.Bottom );
					break;
				case TabAlignment.Right:
					graphics.DrawLine( DarkPen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom );
					break;
				case TabAlignment.Top:
					graphics.DrawLine( DarkPen, rect.Left, rect.Top, rect.Right, rect.Top );
					break;
				case TabAlignment.Bottom:
					graphics.DrawLine( DarkPen, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1 );
					break;
			}
		}
#endregion

#region Helper Methods
		/// <summary>
		/// The right and bottom corner points sit one pixel inside rect, since Rectangle.Right and
		/// Bottom are exclusive, so the outline stays within the tab.
		/// </summary>
		private System.Drawing.Drawing2D.GraphicsPath GetTabGraphicsPath( C1DockingTab tabControl, Rectangle rect, int edgeLength )
		{
			// Create the points
			Point p1 = new Point( rect.Left, rect.Top );
			Point p2 = new Point( rect.Left, rect.Bottom - 1 );
			Point p3 = new Point( rect.Right - 1, rect.Top );
			Point p4 = new Point( rect.Right - 1, rect.Bottom - 1 );

			// Create a 6px arc at least
			int arcSize = (int) Math.Round( (double) edgeLength / 3 );
			// A 12px-high tab passes 14, giving 4.67, which is rounded to 5 and raised to 6.
			if ( arcSize < 6 ) arcSize = 6;

			GraphicsPath path = new GraphicsPath();

			// Create the tab path
			switch ( tabControl.Alignment )
			{
				// Top: up the left side, through the top-left (180°) and top-right (270°) quarter
				// arcs, then down the right side. The bottom is left open, so DrawPath strokes
				// nothing there while FillPath closes it.
				case TabAlignment.Top:
					path.AddLine( p2.X, p2.Y, p1.X, p1.Y + arcSize / 2 );
					path.AddArc( new Rectangle( p1.X, p1.Y, arcSize, arcSize ), 180, 90 );
					path.AddLine( p1.X + arcSize / 2, p1.Y, p3.X - arcSize / 2, p3.Y );
					path.AddArc( new Rectangle( p3.X - arcSize, p3.Y, arcSize, arcSize ), 270, 90 );
					path.AddLine( p3.X, p3.Y + arcSize / 2, p4.X, p4.Y );
					break;
				// Left: rounded bottom-left and top-left corners, open right side.
				case TabAlignment.Left:
					path.AddLine( p4.X, p4.Y, p2.X + arcSize / 2, p2.Y );
					path.AddArc( new Rectangle( p2.X, p2.Y - arcSize, arcSize, arcSize ), 90, 90 );
					path.AddLine( p2.X, p2.Y - arcSize / 2, p1.X, p1.Y + arcSize / 2 );
					path.AddArc( new Rectangle( p1.X, p1.Y, arcSize, arcSize ), 180, 90 );
					path.AddLine( p1.X + arcSize / 2, p1.Y, p3.X, p3.Y );
					break;
				// Bottom: rounded bottom-right and bottom-left corners, open top.
				case TabAlignment.Bottom:
					path.AddLine( p3.X, p3.Y, p4.X, p4.Y - arcSize / 2 );
					path.AddArc( new Rectangle( p4.X - arcSize, p4.Y - arcSize, arcSize, arcSize ), 0, 90 );
					path.AddLine( p4.X - arcSize / 2, p4.Y, p2.X + arcSize / 2, p2.Y );
					path.AddArc( new Rectangle( p2.X, p2.Y - arcSize, arcSize, arcSize ), 90, 90 );
					path.AddLine( p2.X, p2.Y - arcSize / 2, p1.X, p1.Y );
					break;
				// Right: rounded top-right and bottom-right corners, open left side.
				case TabAlignment.Right:
					path.AddLine( p1.X, p1.Y, p3.X - arcSize / 2, p3.Y );
					path.AddArc( new Rectangle( p3.X - arcSize, p3.Y, arcSize, arcSize ), 270, 90 );
					path.AddLine( p3.X, p3.Y + arcSize / 2, p4.X, p4.Y - arcSize / 2 );
					path.AddArc( new Rectangle( p4.X - arcSize, p4.Y - arcSize, arcSize, arcSize ), 0, 90 );
					path.AddLine( p4.X - arcSize / 2, p4.Y, p2.X, p2.Y );
					break;
			}
			return path;
		}
#endregion
	}
}
