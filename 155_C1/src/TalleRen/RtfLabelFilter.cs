/*
 * Writes each report field as a Word drawing shape in RTF. RenderField opens a shape group placed
 * relative to the page margins, adds text-margin, fill and line properties, then at most one kind
 * of content (an embedded picture, a geometric shape or a text box), and closes the group. Arcs
 * and pies become custom paths: GetArcAttrs samples the ellipse through GetArcPosition and
 * serializes the points and segment codes with GetVerticies and GetSegments. When the StreamWriter
 * is null, fields are skipped.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;
using C1.FenleVel;
using C1.Util;

namespace C1.TalleRen
{
	/// <summary>
	/// RTF filter that emulates labels with shapes and text boxes.
	/// All documents produced by <see cref="RtfLabelFilter"/> open accurately 
	/// in Microsoft Word.  They also open in WordPad, but formatting of rich  
	/// text fields is lost; also, line and fill properties of shapes and text 
	/// boxes are ignored.  So if you define your report layout carefully,  
	/// this filter can produce nice RTF documents which may be sent to an  
	/// RTF printer or opened and edited in Microsoft Word.
	/// </summary>
	public class RtfLabelFilter : RtfFilter
	{
		public RtfLabelFilter(Stream stream) : base(stream) { }
		public RtfLabelFilter(string fileName) : base(fileName) { }

		public override void RenderField(Field field, Rectangle rc, string text, Image img)
		{
			System.IO.StreamWriter sw = StreamWriter;
			if (sw == null) return;
			// A field with text but a rectangle one unit or less wide or high is dropped; empty
			// fields go on and still get a shape.
			if (text.Length > 0 && (rc.Width <= 1 || rc.Height <= 1))
				return;
			// RTF text that already holds a shape group is written through after Unicode encoding,
			// which also strips font, color and info tables, and no shape of its own is emitted.
			if (field.RTF && text.IndexOf(@"{\shp") != -1)
			{
				sw.WriteLine(RtfUtil.EncodeUnicodeChars(text).Trim(' ', '\n'));
				return;
			}
			// Shape coordinates are relative to the margin origin; e.g. a field at X=1800 with
			// MarginLeft 1440 gets \shpleft360.
			rc.X -= MarginLeft;
			rc.Y -= MarginTop;
			// This group is closed only by the final brace after all branches, so each branch must
			// keep its own braces balanced.
			sw.WriteLine(@"{{\shp\shpleft{0}\shptop{1}\shpright{2}\shpbottom{3}",
				rc.Left, rc.Top, rc.Right, rc.Bottom);
			// text margins
			sw.WriteLine(@"{{\sp{{\sn dxTextLeft}}{{\sv {0}}}}}", field.MarginLeft);
			sw.WriteLine(@"{{\sp{{\sn dyTextTop}}{{\sv {0}}}}}", field.MarginTop);
			sw.WriteLine(@"{{\sp{{\sn dxTextRight}}{{\sv {0}}}}}", field.MarginRight);
			sw.WriteLine(@"{{\sp{{\sn dyTextBottom}}{{\sv {0}}}}}", field.MarginBottom);
			// back color
			if (!Utils.IsColorTransparent(field.BackColor))
			{
				sw.WriteLine(@"{{\sp{{\sn fFilled}}{{\sv 1}}}}{{\sp{{\sn fillColor}}{{\sv {0}}}}}",
					ColorTranslator.ToWin32(Utils.FromWpfColor(field.BackColor)));
			}
			else
			{
				sw.WriteLine(@"{\sp{\sn fFilled}{\sv 0}}");
			}
			// line color and style
			if (field.BorderStyle != BorderStyleEnum.Transparent)
			{
				sw.WriteLine(@"{\sp{\sn fLine}{\sv 1}}");
				sw.WriteLine(@"{{\sp{{\sn lineColor}}{{\sv {0}}}}}",
					ColorTranslator.ToWin32(Utils.FromWpfColor(field.BorderColor)));
				// Twips to points (/20), then to EMUs at 12700 per point: a 20-twip border becomes
				// 12700.
				sw.WriteLine(@"{{\sp{{\sn lineWidth}}{{\sv {0}}}}}", field.LineWidth / 20d * 12700d);
				int lineStyle = 0;
				// Solid and unlisted styles leave lineStyle at 0, and then no lineDashing property
				// is written.
				switch (field.BorderStyle)
				{
					case BorderStyleEnum.Dash: lineStyle = 1; break;
					case BorderStyleEnum.Dot: lineStyle = 2; break;
					case BorderStyleEnum.DashDot: lineStyle = 3; break;
					case BorderStyleEnum.DashDotDot: lineStyle = 4; break;
				}
				if (lineStyle != 0)
					sw.WriteLine(@"{\sp{\sn lineDashing}{\sv " + lineStyle + @"}}");
			}
			else
			{
				sw.Write(@"{\sp{\sn fLine}{\sv 0}}");
			}
			// An image takes precedence over shape and text; with EmbedPictures off, the shape
			// gets only its border and fill.
			if (img != null)
			{
				if (EmbedPictures)
				{
					sw.Write(@"{\shptxt\pard\plain");
					sw.Write(@"\fs1"); // text must have nonzero size, or Word 2003 will show it in the overlapped field (e.g. border)
					sw.Write(RtfUtil.ImageToRTF(field, img, rc.Width, rc.Height, RtfTarget));
					sw.Write(@"\par");
					sw.Write(@"}");
				}
			}
			else if (field.ShapeType != ShapeType.None)
			{
				StringBuilder sb = new StringBuilder();
				int shapeType = 0;
				// Arcs and pies use type 0 plus a custom path from GetArcAttrs; a line with no
				// slant also stays 0.
				switch (field.ShapeType)
				{
					case ShapeType.Arc:
					case ShapeType.Pie:
						sb.Append(GetArcAttrs(field, rc));
						shapeType = 0;
						break;
					case ShapeType.Ellipse:
						shapeType = 3;
						break;
					case ShapeType.IsoscelesTriangle:
						shapeType = 5;
						break;
					case ShapeType.Line:
						LineShape ls = (LineShape)field.Shape;
						if (ls.LineSlant == LineSlantEnum.NoSlant)
							shapeType = 0;
						else
						{
							if (ls.LineSlant == LineSlantEnum.NoSlant)
							{
								// insert correction to compensate twice-adding border width
								if (rc.Height > rc.Width)
									sb.Insert(0, string.Format(@"\shpright{0}", rc.Left + 1));
								else
									sb.Insert(0, string.Format(@"\shpbottom{0}", rc.Top + 1));
							}
							else
							{
								// Slanted lines use one shape type whose direction is set by the
								// flips: Down sets the horizontal flip, Up the vertical one.
								sb.Append(@"{\sp{\sn fRelFlipH}{\sv ")
									.Append((ls.LineSlant == LineSlantEnum.Down) ? 1 : 0).Append(@"}}");
								sb.Append(@"{\sp{\sn fRelFlipV}{\sv ")
									.Append((ls.LineSlant == LineSlantEnum.Up) ? 1 : 0).Append(@"}}");
							}
							shapeType = 20;
						}
						break;
					case ShapeType.Rectangle:
						shapeType = 1;
						break;
					case ShapeType.RightTriangle:
						shapeType = 6;
						break;
				}
				sw.WriteLine(@"{\sp{\sn shapeType}{\sv " + shapeType + @"}}");
				if (sb.Length > 0)
					sw.WriteLine(sb.ToString());
			}
			else if (!String.IsNullOrEmpty(text))
			{
				int textLines = 1;
				bool isRtl = false;
				// Plain text is measured to estimate its line count for vertical alignment; RTF
				// text counts as one line and is not escaped.
				if (!field.RTF)
				{
					isRtl = FontShaping.IsRightToLeft(text);
					textLines = text.Split('\n').Length;
					if (textLines == 1 && field.WordWrap)
					{
						using (GraphicsHolder gh = GraphicsHolder.FromBitmap())
						{
							// Field width in pixels plus 2: 2880 twips at 96 DPI gives 194, and
							// text measuring 500 px adds 500/194 = 2 lines, for 3 in all.
							int w = (int)Math.Round(field.Width / 1440 * gh.DpiX) + 2;
							SizeF sz = gh.Graphics.MeasureString(text, field.Font.Font);
							if (sz.Width > w)
								textLines += (int)sz.Width / w;
						}
					}
					// Escaping comes before the newline replacement so the inserted \line words
					// are not escaped.
					text = RtfUtil.EscapeRtf(text);
					text = text.Replace("\n", @"\line ");
				}
				Font f = (Font)field.Font;
				string rtfFont = GetRTFFont(field, false);
				string align = string.Empty;
				// Vertical slack in twips, floored at 0: height 1440 with two 12-pt lines (240
				// twips each) gives 960.
				int dy = Math.Max(0, (int)(field.Height - textLines * (int)(f.GetHeight(72) * 20)));
				// Vertical alignment is emulated with space before the paragraph: bottom uses all
				// of dy, middle half, top none; with dy 960, CenterMiddle writes \sb480\qc.
				switch (field.Align)
				{
					case FieldAlignEnum.LeftTop:
					default: align = @"\ql "; break;
					case FieldAlignEnum.CenterTop: align = @"\qc "; break;
					case FieldAlignEnum.RightTop: align = @"\qr "; break;
					case FieldAlignEnum.LeftBottom: align = string.Format(@"\sb{0}\ql ", dy); break;
					case FieldAlignEnum.CenterBottom: align = string.Format(@"\sb{0}\qc ", dy); break;
					case FieldAlignEnum.RightBottom: align = string.Format(@"\sb{0}\qr ", dy); break;
					case FieldAlignEnum.LeftMiddle: align = string.Format(@"\sb{0}\ql ", dy / 2); break;
					case FieldAlignEnum.CenterMiddle: align = string.Format(@"\sb{0}\qc ", dy / 2); break;
					case FieldAlignEnum.RightMiddle: align = string.Format(@"\sb{0}\qr ", dy / 2); break;
					case FieldAlignEnum.JustTop: align = @"\qj "; break;
					case FieldAlignEnum.JustMiddle: align = string.Format(@"\sb{0}\qj ", dy / 2); break;
					case FieldAlignEnum.JustBottom: align = string.Format(@"\sb{0}\qj ", dy); break;
				}
				sw.Write(@"{\shptxt\pard\plain");
				if (isRtl)
					sw.Write(@"\rtlch");
				sw.Write(rtfFont);
				sw.Write(align);
				sw.Write(text);
				if (isRtl)
					sw.Write(@"\ltrch");
				sw.Write(@"\par");
				sw.Write(@"}");
			}
			sw.WriteLine("}");
		}
		/// <summary>
		/// Writes a header and the count, then each point as (x,y) offset from the origin, which
		/// GetArcAttrs passes as the rectangle's top-left.
		/// </summary>
		string GetVerticies(Point center, List<Point> points)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat(@"8;{0}", points.Count);
			for (int i = 0; i < points.Count; i++)
				sb.Append(';').AppendFormat("({0},{1})",
					points[i].X - center.X,
					points[i].Y - center.Y);
			return sb.ToString();
		}
		string GetSegments(List<ushort> segments)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat(@"2;{0}", segments.Count);
			for (int i = 0; i < segments.Count; i++)
				sb.Append(';').Append(segments[i]);
			return sb.ToString();
		}
		/// <summary>
		/// Builds the path properties for an Arc or Pie: the geometry size equals rc, vertices are
		/// sampled on the ellipse inscribed in rc, and segment codes join them. Pies start and end
		/// at the center; arcs start and end on the curve.
		/// </summary>
		string GetArcAttrs(Field field, Rectangle rc)
		{
			StringBuilder sb = new StringBuilder();
			EllipsePartShape shape = (EllipsePartShape)field.Shape;
			int cx = (rc.Left + rc.Right) / 2;
			int cy = (rc.Top + rc.Bottom) / 2;
			int rx = rc.Width / 2;
			int ry = rc.Height / 2;
			float angle1 = shape.StartAngle;
			float angle2 = angle1 + shape.SweepAngle;
			// A negative sweep becomes a positive one by swapping the ends, so the loop below
			// always walks upward in angle.
			if (angle2 < angle1)
			{ // normalize - swap begin and end angles to get correct drawing direction
				float ta = angle1;
				angle1 = angle2;
				angle2 = ta;
			}
			List<Point> vert = new List<Point>();
			List<ushort> seg = new List<ushort>();
			seg.Add((ushort)0x4000);
			if (shape is PieShape)
			{ // center
				vert.Add(new Point(cx, cy));
			}
			else
			{ // starting point
				PointF pt = GetArcPosition(rx, ry, angle1, true);
				// The y offset is subtracted because GetArcPosition returns y upward while RTF
				// coordinates grow downward.
				vert.Add(new Point((int)Math.Round(cx + pt.X), (int)Math.Round(cy - pt.Y)));
			}
			seg.Add((ushort)0xAC00);
			seg.Add((ushort)1);
			// sweep the arc
			int count = 0;
			bool last = false;
			// Samples every 6 degrees; a step past angle2 is clamped to angle2 and marked last, so
			// the exact end angle is always the final vertex: 0..90 gives 0, 6, ..., 90 and then
			// 90 again.
			for (float angle = angle1; !last; )
			{
				if (angle > angle2)
				{
					angle = angle2;
					last = true;
				}
				PointF pt = GetArcPosition(rx, ry, angle, true);
				vert.Add(new Point((int)Math.Round(cx + pt.X), (int)Math.Round(cy - pt.Y)));
				if (count % 3 == 0)
				{ // add arc segment
					seg.Add((ushort)0xAD00);
					seg.Add((ushort)0x2001);
				}
				count++;
				angle += 6f;
			}
			// replacing the last arc segment with a line segment is necessary to attach
			// segments accurately
			seg[seg.Count - 2] = (ushort)0xAC00;
			seg[seg.Count - 1] = (ushort)(1);
			// back to center
			if (shape is PieShape)
			{ // center
				vert.Add(new Point(cx, cy));
				seg.Add((ushort)0xAC00);
				seg.Add((ushort)0x6001);
			}
			else
			{ // ending point
				PointF pt = GetArcPosition(rx, ry, angle2, true);
				vert.Add(new Point((int)Math.Round(cx + pt.X), (int)Math.Round(cy - pt.Y)));
				seg.Add((ushort)0xAC00);
			}
			seg.Add((ushort)0x8000);
			// render
			sb.AppendLine();
			sb.Append(@"{\sp{\sn pVerticies}{\sv ").Append(GetVerticies(rc.Location, vert)).Append("}}");
			sb.AppendLine();
			// Inserted at position 0 in reverse, so the text starts with geoRight, geoBottom,
			// shapePath, then the vertices and segment info.
			sb.Insert(0, @"{\sp{\sn shapePath}{\sv 4}}");
			sb.Insert(0, @"{\sp{\sn geoBottom}{\sv " + rc.Height + @"}}");
			sb.Insert(0, @"{\sp{\sn geoRight}{\sv " + rc.Width + @"}}");
			sb.Append(@"{\sp{\sn pSegmentInfo}{\sv ").Append(GetSegments(seg)).Append("}}");
			sb.AppendLine();
			return sb.ToString();
		}
		/// <summary>
		/// Returns the point, relative to the center, where the ray at the given angle in degrees
		/// meets the ellipse with radii rx and ry. With clockwise true the direction is inverted:
		/// angle 90 returns (0, -ry), which callers place below the center.
		/// </summary>
		private PointF GetArcPosition(float rx, float ry, float angle, bool clockwise)
		{
			// normalize angle to [0..360]
			while (angle < 0)
				angle += 360f;
			while (angle > 360)
				angle -= 360;
			// At angle 0 the tangent below is zero and the division would not give a finite x.
			if (angle == 0)
				return new PointF(rx, 0);
			float dir = clockwise ? -1 : +1;
			// The y sign comes from the half of the circle, since the tangent alone cannot tell
			// opposite directions apart.
			double signy = ((angle > 180f) ? -1 : +1);
			double x0 = -signy / Math.Tan(dir * angle / 180f * Math.PI);
			double x0rx = x0 / rx;
			double y0ry = signy / ry;
			double r = Math.Sqrt(x0rx * x0rx + y0ry * y0ry);
			return new PointF((float)(x0 / r), dir * (float)(signy / r));
		}
	}
}
