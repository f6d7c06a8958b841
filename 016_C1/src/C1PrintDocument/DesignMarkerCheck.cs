namespace C1.C1PrintDocument
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// Specific Implementation of the Checks drawing.
	/// </summary>
	internal class ShadowBorder : BorderPainter
	{
		// dimension of this shape.
		private static Size	sizeShapeBase;
		// placement points of the shape.
		private static Point LeftPoint;
		private static Point MiddlePoint;
		// line dimensions of the shape.
		private static int PlacementDistance;
		private static int LineThickness;

		// Default implementation gets the dimensions.
		protected override Size GetBaseSize()
		{
			return sizeShapeBase;
		}

		// Check Drawing used by the baseclass
		// <exclude/>
		// <devdoc>
		//    <para>Draws a 'Check' with a given size within a given drawing area. The passed
		//       in rectangle works as a viewport and maps the actual view into that area.</para>
		// </devdoc>
		protected override void PaintBorder(Graphics g, Rectangle rc, Color color, float zoom)
		{
			// calculate the placement points
			Point pt1 = PointMath.ZoomPoint(LeftPoint, zoom);
			// The zoomed points are relative to the shape, so they are moved to the rectangle's
			// origin.
			pt1.Offset(rc.X, rc.Y);
			Point pt2 = PointMath.ZoomPoint(MiddlePoint, zoom);
			pt2.Offset(rc.X, rc.Y);

			// zoom the line thickness
			int nLineDim1 = (int)Math.Round(PlacementDistance * zoom);
			int nLineDim2 = (int)Math.Round(LineThickness * zoom);

			// the lines emerge from the left point going up and to the left and
			//  be converted to up and to the right.
			// the height does not change, only its position
			int nHeight = pt2.Y - pt1.Y + 1;
			using( Brush brush = new SolidBrush(color) )
			{
				// draw the center line
				g.FillRectangle(brush, pt1.X, pt1.Y, 1, nHeight);
				// draw the down left line
				for( int i = nLineDim1; i > 0; i-- )
				{
					// Each step i moves the column one pixel left and one pixel up, so the strokes
					// form a 45-degree diagonal.
					g.FillRectangle(brush, pt1.X - i, pt1.Y - i, 1, nHeight);
				}
				// draw the line toward the right
				for( int i = nLineDim2; i > 0; i-- )
				{
					// Each step moves the column one pixel right and one pixel up, which forms the
					// other arm.
					g.FillRectangle(brush, pt1.X + i, pt1.Y - i, 1, nHeight);
				}
			}
		}
	}

	// <summary>
	// Specific Implementation of the CheckX drawing.
	// </summary>
	internal class CrossBorder : BorderPainter
	{
		// dimension of this shape.
		private static Size sizeShapeBase;

		// Default implementation gets the dimensions.
		protected override Size GetBaseSize()
		{
			return sizeShapeBase;
		}

		// CheckX Drawing used by the baseclass
		// <exclude/>
		// <devdoc>
		//    <para>Draws a 'CheckX' with a given size within a given drawing area. The passed
		//       in rectangle works as a viewport and maps the actual view into that area.</para>
		// </devdoc>
		protected override void PaintBorder(Graphics g, Rectangle rc, Color color, float zoom)
		{
			// The state is saved so the clip set below can be undone. The clip stops the zoomed
			// pen width from spilling outside rc.
			GraphicsState saveState = g.Save();
			g.SetClip(rc, CombineMode.Replace);
			using( Pen pen = new Pen(color, 1 *zoom) )
			{
				// The ends reach one pixel past the rectangle's corners, so once clipped the
				// diagonals run fully into the corners.
				g.DrawLine(pen, rc.Left-1, rc.Top-1, rc.Right, rc.Bottom);
				g.DrawLine(pen, rc.Left, rc.Bottom-1, rc.Right, rc.Top-1);
			}
			g.Restore(saveState);
		}
	}

	// <summary>
	// Specific Implementation of the Circle Drawing.
	// </summary>
	internal class EllipseBorder : BorderPainter
	{
		// dimension of this shape.
		private static Size sizeShapeBase;

		// Default implementation gets the dimensions.
		protected override Size GetBaseSize()
		{
			return sizeShapeBase;
		}

		// The circle is drawn completely by PaintColored.
		protected override void PaintBorder(Graphics g, Rectangle rc, Color color, float zoom)
		{
		}

		// <devdoc>
		//    <para>Draws a 'Circle' with a given size within a given drawing area. The passed
		//       in rectangle works as a viewport and maps the actual view into that area.</para>
		// </devdoc>
		public override void PaintColored(Graphics g, Rectangle rc, Color fore, Color back, uint flags)
		{
			Color colorFore;
			if( (flags & None) != 0 )	// want an empty check?
			{
				colorFore	= Color.FromKnownColor(KnownColor.Control);
			}
			else
			{
				colorFore	= fore;
			}

			Color colorBack;
			if( (flags & Disabled) != 0 )
			{
				colorBack	= back;
			}
			else
			{
				colorBack	= Color.Empty;
			}

			// calculate zoom
			Size size = GetPaddedSize();
			// The zoom is computed the same way as in the base PaintColored, so both take the
			// small-size fallback at the same sizes.
			float zoom = Math.Min((float)rc.Width/(float)size.Width, (float)rc.Height/(float)size.Height);

			if( zoom < .70f )
			{
				// too small for a circle, fill rectangles instead
				using( Brush brushBack = new SolidBrush(back) )
				{
					// This draws the back frame first, leaving a one-pixel ring once the rectangle
					// is inset below.
					g.FillRectangle(brushBack, rc);
				}
				rc.Inflate(-1, -1);
				// When Disabled sets an outline color, that color takes the place of the fore
				// color in the small fallback.
				if( colorBack != Color.Empty )
				{
					using( Brush brushMark = new SolidBrush(colorBack) )
					{
						g.FillRectangle(brushMark, rc);
					}
				}
				else
				{
					using( Brush brushFore = new SolidBrush(colorFore) )
					{
						g.FillRectangle(brushFore, rc);
					}
				}
			}
			else
			{
				// Draw the shape with high quality smoothing
				GraphicsState saveState = g.Save();
				// Smoothing is set inside the saved state so the caller's SmoothingMode comes back
				// at Restore.
				g.SmoothingMode = SmoothingMode.HighQuality;

				// adjust the clipping region to the borders in rc
				rc.Inflate(-1, -1);
				using( Brush brush3D = new SolidBrush(back) )
				{ 
					// draw a filled ellipse of the back color as outline
					g.FillEllipse(brush3D, rc);
				}

				// calculate free space in the rectangle rc.
				rc.Inflate((int)Math.Round(-1 * zoom), (int)Math.Round(-1 * zoom));
				using( Brush brush2D = new SolidBrush(colorFore) )
				{ 
					// draw the center filled ellipse 
					g.FillEllipse(brush2D, rc);
				}

				// draw the dot if there is a color for it
				if( colorBack != Color.Empty )
				{
					// The dot is inset a further two zoomed units, inside the fore-colored center.
					rc.Inflate((int)Math.Round(-2 * zoom), (int)Math.Round(-2 * zoom));
					using( Brush brushDot = new SolidBrush(colorBack) )
					{
						g.FillEllipse(brushDot, rc);
					}
				}

				g.Restore(saveState);
			}
		}
	}
}
