/*
 * Paints docking tabs with one slanted side that ends in a Bezier curve and a rounded opposite
 * outer corner. DrawTab and PaintTabPageAt pass the tab's thickness across the strip to
 * GetTabGraphicsPath as the slant length, then fill the returned path and stroke it with DarkPen.
 * Every painting method calls UpdateBrushes before it uses inherited brushes, pens or DarkColor.
 * PaintTabArea frames the control for FixedSingle and Fixed3D, and PaintTabBorders adds a single
 * edge line only when the style is None.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.CalviNix.Docking.Drawing
{
	internal class CurvedTabPainter : TabPainter
	{
#region IC1ThemePainter
		public override LookAndFeelEnum TabPainter2
		{
			get { return LookAndFeelEnum.OfficeXP; }
		}

		/// <summary>
		/// Negative and capped: a 13px font gives -6, and any font of 30px or more gives -15.
		/// </summary>
		public override int GetIndentFor( int fontHeight )
		{
			return -System.Math.Min( 15, fontHeight / 2 );
		}

		public override Point GetTabLocation( int fontHeight )
		{
			return new Point( fontHeight / 2, 0 );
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
			// Top and Left extend the rectangle's bottom or right edge by 2px; Bottom and Right
			// extend its top or left edge by 1px by moving the origin back.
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

			// The slant length is the tab's thickness across the strip, e.g. 22 for a 20px-high
			// top tab after the growth above.
			int edgeLength = tabControl.Alignment == TabAlignment.Top || tabControl.Alignment == TabAlignment.Bottom ?
				tabRect.Height : tabRect.Width;
			GraphicsPath path = GetTabGraphicsPath( tabControl, tabRect, edgeLength );

			// A page's own selected color takes precedence; otherwise BackBrush fills only when no
			// background image is set. The outline is drawn either way.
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

		/// <summary>
		/// Keeps TabRect unchanged and always fills with the page's TabBackColor before outlining
		/// with DarkPen.
		/// </summary>
		protected override void PaintTabPageAt( C1DockingTab tabControl, Graphics graphics, C1DockingTabPage page, int index, int selectedIndex )
		{
			BrushFactory obj = GetDefaultAppearanceMissionControl( tabControl );
			UpdateBrushes( tabControl );

			Rectangle tabRect = page.TabRect;
			int edgeLength = tabControl.Alignment == TabAlignment.Top || tabControl.Alignment == TabAlignment.Bottom ?
				tabRect.Height : tabRect.Width;

			// Adds 2 so the slant matches the one DrawTab gets from its grown rectangle for Top
			// and Left.
			edgeLength += 2;
			GraphicsPath path = GetTabGraphicsPath( tabControl, tabRect, edgeLength );

			Brush brush = obj.GetSolidBrush( page.TabBackColor );
			graphics.FillPath( brush, path );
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
			// lie one pixel outside it.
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
		/// The figure starts and ends on the side facing the pages and is left open, so DrawPath
		/// strokes only the outer sides while FillPath closes it.
		/// </summary>
		private GraphicsPath GetTabGraphicsPath( C1DockingTab tabControl, Rectangle rect, int edgeLength )
		{
			// Create the points
			Point p1 = new Point( rect.Left, rect.Top );
			Point p2 = new Point( rect.Left, rect.Bottom );
			Point p3 = new Point( rect.Right, rect.Top );
			Point p4 = new Point( rect.Right, rect.Bottom );

			// Create the arc size
			int edgeSize = tabControl.Alignment == TabAlignment.Top || tabControl.Alignment == TabAlignment.Bottom ?
				rect.Width : rect.Height;
			// Clamps the slant to a third of the tab's length and to half its thickness. An 80x22
			// top tab with edgeLength 22 keeps 22 against 80/3 = 26, then drops to 22/2 = 11.
			if ( edgeLength > edgeSize / 3 ) edgeLength = edgeSize / 3;
			int maxWidth = ( tabControl.Alignment == TabAlignment.Top || tabControl.Alignment == TabAlignment.Bottom ?
				rect.Height : rect.Width ) / 2;
			if ( edgeLength > maxWidth ) edgeLength = maxWidth;

			// In that example 11/6 rounds to 2 and is raised to 4, and 11/3 rounds to 4 and is
			// raised to the 6px arc minimum.
			int curveSize = (int) Math.Round( (double) edgeLength / 6 );
			if ( curveSize < 4 ) curveSize = 4;

			// Create a 6px arc at least
			int arcSize = (int) Math.Round( (double) edgeLength / 3 );
			if ( arcSize < 6 ) arcSize = 6;

			// Create the path
			GraphicsPath path = new GraphicsPath();

			// Create the tab path
			switch ( tabControl.Alignment )
			{
				// Top: from the bottom-left up a diagonal to (left+7, top+4) in the example,
				// curving onto the top edge at left+15, then along the top and round the top-right
				// corner down to the bottom-right.
				case TabAlignment.Top:
					path.AddLine( p2.X, p2.Y, p1.X + edgeLength - curveSize, p1.Y + curveSize );
					path.AddBezier( p1.X + edgeLength - curveSize, p1.Y + curveSize, p1.X + edgeLength - curveSize / 2,
						p1.Y + curveSize / 2, p1.X + edgeLength, p1.Y + curveSize / 4, p1.X + edgeLength + curveSize, p1.Y );
					path.AddLine( p1.X + edgeLength + curveSize, p1.Y, p3.X - arcSize, p3.Y );
					path.AddArc( new Rectangle( p3.X - arcSize, p3.Y, arcSize, arcSize ), 270, 90 );
					path.AddLine( p3.X, p3.Y + arcSize / 2, p4.X, p4.Y );
					break;
				// Left: slant on the bottom edge, rounded top-left corner, open right side.
				case TabAlignment.Left:
					path.AddLine( p4.X, p4.Y, p2.X + curveSize, p2.Y - edgeLength + curveSize );
					path.AddBezier( p2.X + curveSize, p2.Y - edgeLength + curveSize, p2.X + curveSize / 2,
						p2.Y - edgeLength + curveSize / 2, p2.X + curveSize / 4, p2.Y - edgeLength, p2.X,
						p2.Y - edgeLength - curveSize );
					path.AddLine( p2.X, p2.Y - edgeLength - curveSize, p1.X, p1.Y + arcSize / 2 );
					path.AddArc( new Rectangle( p1.X, p1.Y, arcSize, arcSize ), 180, 90 );
					path.AddLine( p1.X + arcSize / 2, p1.Y, p3.X, p3.Y );
					break;
				// Bottom: rounded bottom-right corner, then a slant curving up from the bottom
				// edge; the top is open.
				case TabAlignment.Bottom:
					path.AddLine( p3.X, p3.Y, p4.X, p4.Y - arcSize / 2 );
					path.AddArc( new Rectangle( p4.X - arcSize, p4.Y - arcSize, arcSize, arcSize ), 0, 90 );
					path.AddLine( p4.X - arcSize / 2, p4.Y, p2.X + edgeLength + curveSize, p2.Y );
					path.AddBezier( p2.X + edgeLength + curveSize, p2.Y, p2.X + edgeLength, p2.Y - curveSize / 4,
						p2.X + edgeLength - curveSize / 2, p2.Y - curveSize / 2, p2.X + edgeLength - curveSize,
						p2.Y - curveSize );
					path.AddLine( p2.X + edgeLength - curveSize, p2.Y - curveSize, p1.X, p1.Y );
					break;
				// Right: slant on the top edge, rounded bottom-right corner, open left side.
				case TabAlignment.Right:
					path.AddLine( p1.X, p1.Y, p3.X - curveSize, p3.Y + edgeLength - curveSize );
					path.AddBezier( p3.X - curveSize, p3.Y + edgeLength - curveSize, p3.X - curveSize / 2,
						p3.Y + edgeLength - curveSize / 2, p3.X - curveSize / 4, p3.Y + edgeLength, p3.X,
						p3.Y + edgeLength + curveSize );
					path.AddLine( p3.X, p3.Y + edgeLength + curveSize, p4.X, p4.Y - arcSize / 2 );
					path.AddArc( new Rectangle( p4.X - arcSize, p4.Y - arcSize, arcSize, arcSize ), 0, 90 );
					path.AddLine( p4.X - arcSize / 2, p4.Y, p2.X, p2.Y );
					break;
			}
			return path;
		}
#endregion
	}
}
