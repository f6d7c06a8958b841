using System;
using Android.Graphics;

namespace C1.Android.Core
{
    /// <summary>
    /// Convert Path Data from SVG to Android.Graphics.Path object.
    /// </summary>
	class SVGParser
	{
        /// <summary>
        /// Convert SVG Path Data string to Android.Graphics.Path object.
        /// </summary>
        /// <param name="pathString">Path data.</param>
        /// <returns>An instance of Android.Graphics.Path.</returns>
        public static Path parsePath(String pathString)
		{
			return doPath(pathString);
        }

		/// <summary>
		/// Scratch objects shared by every call so that arcs do not allocate. Parses must not run
		/// concurrently on different threads.
		/// </summary>
		private static RectF arcRectf = new RectF();
		private static Matrix arcMatrix = new Matrix();
		private static Matrix arcMatrix2 = new Matrix();

		private static Path doPath(String s)
		{
			int n = s.Length;
            ParserHelper ph = new ParserHelper(s, 0);
            ph.skipWhitespace();
			Path p = new Path();
            float lastX = 0;
            float lastY = 0;
            // Second control point of the previous segment, mirrored to form the first control
            // point of S. It equals the current point when the previous segment was not a
            // curve.
            float lastX1 = 0;
            float lastY1 = 0;
            float contourInitialX = 0;
			float contourInitialY = 0;
			char lastCmd = '\0';
			while (ph.pos < n)
			{
				char cmd = s[ph.pos];
				// Consume command.
				switch (cmd)
				{
					case '+':
					case '-':
					case '.':
					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
						// Bare numbers repeat the previous command, and after a moveto they become
						// linetos: 'M' - 1 is 'L' and 'm' - 1 is 'l'. So "M1 2 3 4" moves to (1,
						// 2), then draws a line to (3, 4). The position is not advanced, so the
						// digit is read as an argument.
						if (lastCmd == 'm' || lastCmd == 'M')
						{
							cmd = (char)(lastCmd - 1);
						}
						else if ("lhvcsqta".IndexOf(Char.ToLower(lastCmd)) >= 0)
						{
							cmd = lastCmd;
						}
						else
						{
							// With no command to repeat, the stray character is skipped.
							ph.advance();
							lastCmd = cmd;
						}
						break;
					default:
						ph.advance();
						lastCmd = cmd;
						break;
				}

				bool wasCurve = false;
				switch (cmd)
				{
					case 'M':
					case 'm':
						{
							float x = ph.nextFloat();
							float y = ph.nextFloat();
							if (cmd == 'm')
							{
								contourInitialX = lastX + x;
								contourInitialY = lastY + y;
                                p.RMoveTo(x, y);
								lastX += x;
								lastY += y;
							}
							else
							{
								contourInitialX = x;
								contourInitialY = y;
								p.MoveTo(x, y);
								lastX = x;
								lastY = y;
							}
							break;
						}
					case 'Z':
					case 'z':
						// Close the current contour. However, the path itself may
						// not be closed, because if the next contour is a hole,
						// the two ends of the path can not be joined.
						p.Close();
						// The explicit move puts the path's current point at the contour start,
						// matching lastX and lastY, so a relative command after Z begins there.
						p.MoveTo(contourInitialX, contourInitialY);
						lastX = contourInitialX;
						lastY = contourInitialY;
						lastX1 = contourInitialX;
						lastY1 = contourInitialY;
						wasCurve = true;
						break;
					case 'L':
					case 'T':
					case 'l':
					case 't':
						{
							float x = ph.nextFloat();
							float y = ph.nextFloat();
							if (cmd == 'l' || cmd == 't')
							{
								p.RLineTo(x, y);
								lastX += x;
								lastY += y;
							}
							else
							{
								p.LineTo(x, y);
								lastX = x;
								lastY = y;
							}
							break;
						}
					case 'H':
					case 'h':
						{
							float x = ph.nextFloat();
							if (cmd == 'h')
							{
								p.RLineTo(x, 0);
								lastX += x;
							}
							else
							{
								p.LineTo(x, lastY);
								lastX = x;
							}
							break;
						}
					case 'V':
					case 'v':
						{
							float y = ph.nextFloat();
							if (cmd == 'v')
							{
								p.RLineTo(0, y);
								lastY += y;
							}
							else
							{
								p.LineTo(lastX, y);
								lastY = y;
							}
							break;
						}
					case 'C':
					case 'c':
						{
							wasCurve = true;
							float x1 = ph.nextFloat();
							float y1 = ph.nextFloat();
							float x2 = ph.nextFloat();
							float y2 = ph.nextFloat();
							float x = ph.nextFloat();
							float y = ph.nextFloat();
							if (cmd == 'c')
							{
								// Every relative coordinate of one segment is an offset from the
								// point before that segment, not from the other coordinates.
								x1 += lastX;
								x2 += lastX;
								x += lastX;
								y1 += lastY;
								y2 += lastY;
								y += lastY;
							}
							p.CubicTo(x1, y1, x2, y2, x, y);
							lastX1 = x2;
							lastY1 = y2;
							lastX = x;
							lastY = y;
							break;
						}
					case 'S':
					case 's':
					case 'Q':
					case 'q':
						{
							wasCurve = true;
							float x2 = ph.nextFloat();
							float y2 = ph.nextFloat();
							float x = ph.nextFloat();
							float y = ph.nextFloat();
							if (Char.IsLower(cmd))
							{
								x2 += lastX;
								x += lastX;
								y2 += lastY;
								y += lastY;
							}
							// The previous control point is mirrored about the current point. A
							// previous control of (8, 6) with a current point of (10, 10) gives
							// (12, 14).
							float x1 = 2 * lastX - lastX1;
							float y1 = 2 * lastY - lastY1;
							if (Char.ToLower(cmd) == 'q')
							{
								p.QuadTo(x2, y2, x, y);
							}
							else
							{
								p.CubicTo(x1, y1, x2, y2, x, y);
							}
							lastX1 = x2;
							lastY1 = y2;
							lastX = x;
							lastY = y;
							break;
						}
					case 'A':
					case 'a':
						{
							float rx = ph.nextFloat();
							float ry = ph.nextFloat();
							float theta = ph.nextFloat();
							int largeArc = ph.nextFlag();
							int sweepArc = ph.nextFlag();
							float x = ph.nextFloat();
							float y = ph.nextFloat();
							if (cmd == 'a')
							{
								x += lastX;
								y += lastY;
							}
							// drawArc expects absolute coordinates, so the relative endpoint is
							// resolved first.
							drawArc(p, lastX, lastY, x, y, rx, ry, theta, largeArc,
									sweepArc);
							lastX = x;
							lastY = y;
							break;
						}
					default:
						ph.advance();
						break;
				}
				if (!wasCurve)
				{
					lastX1 = lastX;
					lastY1 = lastY;
				}
				ph.skipWhitespace();
			}
			return p;
		}

		/// <summary>
		/// @see <a
		///      href="http://www.w3.org/TR/SVG/implnote.html#ArcConversionEndpointToCenter">Elliptical arc implementation notes</a>
		/// @param large
		///            Flag indicating whether the arc spanned should be more than
		///            180 degrees
		/// @param sweep
		///            Flag indicating whether the arc curve should sweep positive or
		///            negative
		/// @param rotation
		///            Angle in the current coordinate system (so which may have
		///            transforms.
		///            on any parent elements)
		/// </summary>
		private static void drawArc(Path p, float lastX, float lastY, float x, float y,
				float rx, float ry, float theta, int largeArc, int sweepArc)
		{
			// Convert endpoint to center parameterization as in w3c doc: F.6.5
			if (rx == 0 || ry == 0)
			{
				// draw a line if either of the radii == 0
				p.LineTo(x, y);
				return;
			}
			else if (x == lastX && y == lastY)
			{
				// nothing to draw
				return;
			}

			// Ensure radii are positive
			rx = Math.Abs(rx);
			ry = Math.Abs(ry);

			// convert theta to radians

			float th = (float)(theta * Math.PI / 180);
			float sin_th = (float)Math.Sin(th);
			float cos_th = (float)Math.Cos(th);
			// Compute the half distance between the current and the end point
			float dx = (lastX - x) / 2f;
			float dy = (lastY - y) / 2f;
			// Half the chord, rotated by -theta into the ellipse's own axes.
			float dx1 = cos_th * dx + sin_th * dy;
			float dy1 = -sin_th * dx + cos_th * dy;
			float Pr1 = rx * rx;
			float Pr2 = ry * ry;
			float Px = dx1 * dx1;
			float Py = dy1 * dy1;
			// Spec : check if radii are large enough
			float check = (Px / Pr1 + Py / Pr2) * 1.001f;
			if (check > 1)
			{
				float scale = (float)Math.Sqrt(check);
				rx *= scale;
				ry *= scale;
				Pr1 = rx * rx;
				Pr2 = ry * ry;
			}

			// Step 2 : Compute (cx1, cy1)
			float sign = (largeArc == sweepArc) ? -1f : 1f;
			float sq = (Pr1 * Pr2 - Pr1 * Py - Pr2 * Px) / (Pr1 * Py + Pr2 * Px);
			float coef = (float)(sign * Math.Sqrt(sq));
			float cx1 = coef * (rx * dy1 / ry);
			float cy1 = coef * -(ry * dx1 / rx);

			// Step 3 : Compute (cx, cy) from (cx1, cy1)
			float sx2 = (lastX + x) / 2f;
			float sy2 = (lastY + y) / 2f;
			float cx = sx2 + (cos_th * cx1 - sin_th * cy1);
			float cy = sy2 + (sin_th * cx1 + cos_th * cy1);

			// Step 4 : Compute the angleStart (angle1) and the angleExtent (dangle)
			float ux = (dx1 - cx1) / rx;
			float uy = (dy1 - cy1) / ry;
			float vx = (-dx1 - cx1) / rx;
			float vy = (-dy1 - cy1) / ry;
			var angleStart = angle(1f, 0f, ux, uy);
			var angleExtent = angle(ux, uy, vx, vy);
			// Sweep 0 needs a negative extent and sweep 1 a positive one. The result stays within
			// (-360, 360).
			if (sweepArc == 0 && angleExtent > 0)
			{
				angleExtent -= 360f;
			}
			else if (sweepArc != 0 && angleExtent < 0)
			{
				angleExtent += 360f;
			}
			// Rotated arcs are drawn in the unrotated frame and transformed back.
			if (theta % 360 == 0)
			{
				arcRectf.Set(cx - rx, cy - ry, cx + rx, cy + ry);
				p.ArcTo(arcRectf, angleStart, angleExtent);
			}
			else
			{
				// Rotate applying current rotation transform.
				arcRectf.Set(-rx, -ry, rx, ry);
				arcMatrix.Reset();
				arcMatrix.PostRotate(theta);
				arcMatrix.PostTranslate(cx, cy);
				// The whole path is moved into the ellipse frame so that ArcTo connects from the
				// current point in the same coordinates, then mapped back. The inverse must come
				// before ArcTo and the forward matrix after it.
				arcMatrix.Invert(arcMatrix2);
				p.Transform(arcMatrix2);
				p.ArcTo(arcRectf, angleStart, angleExtent);
				p.Transform(arcMatrix);
			}
		}

		/// <summary>
		/// This helper method calculates the angle between the given two points.
		/// 
		/// @param x1
		///            the first point's x value
		/// @param y1
		///            the first point's y value
		/// @param x2
		///            the second point's x value
		/// @param y2
		///            the second point's y value
		/// @return the angle between the two given points
		/// </summary>
		private static float angle(float x1, float y1, float x2, float y2)
		{
			// Atan2 receives (x, y) here, so the result is the angle of the second vector minus
			// that of the first. For example, angle(1, 0, 0, 1) is 90. The C# remainder keeps the
			// sign.
			float angle = (float)(Math.Atan2(x1, y1) - Math.Atan2(x2, y2));
			return toDegree(angle) % 360;
		}

		/// <summary>
		/// This helper method converts the given value from radians to degrees.
		/// 
		/// @param radians
		///            the value to be converted to degree
		/// @return float value representation of the given radian
		/// </summary>
		private static float toDegree(float radians)
		{
			return (float)(180.0f / Math.PI) * radians;
		}
	}
}
