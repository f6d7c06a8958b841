/*
 * Builds GDI+ paths for a rectangular border whose four sides may each have their own line and
 * whose corners may be rounded. Four side objects walk the rectangle clockwise: left from bottom
 * to top, then top, right and bottom. Each side turns its edge and its neighbouring corners into
 * line and arc segments, and these are gathered into SideGroup lists that become path figures.
 * DrawBorder strokes runs of adjacent sides with equal lines as single figures, one pen per run.
 * CreateFillPath and CreateOutlinePath return closed figures that follow the outer edge and the
 * inner stroke edge.
 */
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using C1.Win.Map;

/// <summary>
/// Every member is static; the nested side, segment and group types exist only to build one path
/// per call, and nothing is kept between calls.
/// </summary>
internal class BorderPathBuilder
{
	/// <summary>
	/// Reads the raw radii, before any clamping to the bounds, so any positive corner value counts.
	/// </summary>
	public static bool HasRoundCorners(Style style)
	{
		return style.Border.RoundRadius.TopLeft > 0 || (style.Border.RoundRadius.TopRight > 0 || (style.Border.RoundRadius.BottomLeft > 0 || style.Border.RoundRadius.BottomRight > 0));
	}

	/// <summary>
	/// Follows the outer edge through the same segment logic used for drawing, so a fill can match
	/// the stroked border's corners.
	/// </summary>
	public static GraphicsPath CreateFillPath(Style style, RectangleF bounds, bool mirrored)
	{
		GraphicsPath graphicsPath = new GraphicsPath();

		// Only the four corner radii are copied from the style. The side lines used in the
		// equal-line tests come from this fresh Border, so they do not depend on the style's
		// lines.
		var oBorder = new Border(null);
		oBorder.RoundRadius.BottomLeft = style.Border.RoundRadius.BottomLeft;
		oBorder.RoundRadius.BottomRight = style.Border.RoundRadius.BottomRight;
		oBorder.RoundRadius.TopLeft = style.Border.RoundRadius.TopLeft;
		oBorder.RoundRadius.TopRight = style.Border.RoundRadius.TopRight;

		// The group's line is null because it is only a segment container and is never compared or
		// stroked.
		SideGroup item = new SideGroup(null);
		AddOuterSegments(item, new BorderPathBuilder.LeftSide(oBorder, bounds, mirrored));
		AddOuterSegments(item, new BorderPathBuilder.TopSide(oBorder, bounds, mirrored));
		AddOuterSegments(item, new BorderPathBuilder.RightSide(oBorder, bounds, mirrored));
		AddOuterSegments(item, new BorderPathBuilder.BottomSide(oBorder, bounds, mirrored));

		foreach (var line in item.Segments)
		{
			line.AddTo(graphicsPath);
		}

		// Closing joins the last bottom segment back to the first left segment, so the fill region
		// has no open side.
		graphicsPath.CloseFigure();
		return graphicsPath;
	}

	/// <summary>
	/// Uses the inner variants, which sit half a side width inside the bounds and shrink each
	/// radius by that amount. This gives the edge where the stroke ends on the inside.
	/// </summary>
	public static GraphicsPath CreateOutlinePath(Style style, RectangleF bounds, bool mirrored)
	{
		GraphicsPath graphicsPath = new GraphicsPath();

		// Unlike the outer builders, inner start arcs are never dropped for equal lines and always
		// sweep 45 degrees, so every rounded corner gets two halves.
		SideGroup item = new SideGroup(null);
		AddInnerSegments(item, new BorderPathBuilder.LeftSide(style.Border, bounds, mirrored));
		AddInnerSegments(item, new BorderPathBuilder.TopSide(style.Border, bounds, mirrored));
		AddInnerSegments(item, new BorderPathBuilder.RightSide(style.Border, bounds, mirrored));
		AddInnerSegments(item, new BorderPathBuilder.BottomSide(style.Border, bounds, mirrored));

		foreach (var line in item.Segments)
		{
			line.AddTo(graphicsPath);
		}

		graphicsPath.CloseFigure();
		return graphicsPath;
	}

	public static void DrawBorder(Graphics graphics, Style style, RectangleF bounds, bool mirrored)
	{
		// When this check fails, nothing is drawn.
		if (!StyleHelper.l(style))
		{
			return;
		}
		
		// Produces one group for each run of adjacent sides that share an equal line, in clockwise
		// order.
		IList<SideGroup> oList = CreateSideGroups(style.Border, bounds, mirrored);
		// There is one group only when all four sides have equal lines. Adjacent groups always
		// differ, so the wrap merge in CreateSideGroups cannot reduce two groups to one.
		bool isCycle = oList.Count == 1;

		foreach (var oItem in oList)
		{
			if (!StyleHelper.m(oItem.Line))
			{
				using (GraphicsPath path = new GraphicsPath())
				{
					foreach (var oLine in oItem.Segments)
					{
						oLine.AddTo(path);							
					}
					// Only the all-equal case is closed into a ring. Any other run is an open
					// stroke whose ends meet a differently styled neighbour.
					if (isCycle)
					{
						path.CloseFigure();
					}
					// The pen is disposed as soon as its group is drawn, so each group gets its
					// own pen.
					using (Pen pen = StyleHelper.o(oItem.Line))
					{
						graphics.DrawPath(pen, path);
					}
				}
			}
		}				
	}

	/// <summary>
	/// Sides are compared with the first side of the current run, not with the side just before it.
	/// Because LinesEqual uses a width tolerance, this keeps every side in a run within 0.01 of one
	/// reference line.
	/// </summary>
	private static IList<SideGroup> CreateSideGroups(Border border, RectangleF bounds, bool mirrored)
	{
		BorderSideBase[] sides = new BorderSideBase[] { new LeftSide(border, bounds, mirrored), new TopSide(border, bounds, mirrored), new RightSide(border, bounds, mirrored), new BottomSide(border, bounds, mirrored) };
		List<SideGroup> groups = new List<SideGroup>();

		BorderSideBase groupSide = sides[0];
		SideGroup group = new SideGroup(groupSide.SideLine);
		AddOuterSegments(group, groupSide);
		groups.Add(group);
		

		for (int index = 1; index < sides.Length; index++)
		{
			BorderSideBase side = sides[index];

			// An equal line extends the current run. Segments are appended in clockwise order, so
			// the run forms one continuous figure.
			if (LinesEqual(groupSide.SideLine, side.SideLine))
			{
				AddOuterSegments(group, side);
			}
			else
			{
				// A differing line starts a new group, which also becomes the new reference for
				// the sides that follow.
				groupSide = side;
				group = new SideGroup(groupSide.SideLine);
				AddOuterSegments(group, groupSide);
				groups.Add(group);
			}
		}
		int lastIndex = groups.Count - 1;
		// The run can wrap past the starting corner. For example, with left, top and bottom red
		// and right blue, the groups are [left, top], [right] and [bottom]. Bottom then matches
		// the first group and is merged to give [bottom, left, top] and [right].
		if (groups.Count > 1 && LinesEqual(groups[0].Line, groups[lastIndex].Line))
		{
			// Inserting at index 0 in reverse order puts the last group's segments ahead of the
			// first group's in their original order, so the figure still runs clockwise through
			// the bottom-left corner.
			foreach (PathSegment segment in groups[lastIndex].Segments.Reverse<PathSegment>())
			{
				groups[0].Segments.Insert(0, segment);
			}
			groups.RemoveAt(lastIndex);
		}

		return groups;	
	}

	/// <summary>
	/// Null arcs are skipped, so a side with square corners, or whose start corner was already
	/// drawn by the previous side, adds only its straight line.
	/// </summary>
	private static void AddOuterSegments(SideGroup group, BorderSideBase side)
	{
		ArcSegment startArc = side.CreateStartArc();
		if (startArc != null)
		{
			group.Segments.Add(startArc);
		}
		group.Segments.Add(side.CreateLineSegment());
		ArcSegment endArc = side.CreateEndArc();
		if (endArc != null)
		{
			group.Segments.Add(endArc);
		}
	}

	/// <summary>
	/// These segments use the inner geometry: they are inset half the side width and use radii
	/// reduced by that half width.
	/// </summary>
	private static void AddInnerSegments(SideGroup group, BorderSideBase side)
	{
		ArcSegment startArc = side.CreateInnerStartArc();
		if (startArc != null)
		{
			group.Segments.Add(startArc);
		}
		group.Segments.Add(side.CreateInnerLineSegment());
		ArcSegment endArc = side.CreateInnerEndArc();
		if (endArc != null)
		{
			group.Segments.Add(endArc);
		}
	}

	private static bool LinesEqual(Line first, Line second)
	{
        // Width is compared within 0.01 so that small float differences do not split a run. Style
        // and Color must match exactly.
        return first.Style == second.Style && first.Color == second.Color && System.Math.Abs(first.Width - second.Width) < 0.01f;
	}

	/// <summary>
	/// One edge of the rectangle, seen in clockwise travel. The start corner is shared with the
	/// previous side and the end corner with the next side. StartLine and EndLine are the lines of
	/// those neighbouring sides.
	/// </summary>
	private abstract class BorderSideBase
	{
		public Border Border
		{
			
			get;
			
			private set;
		}

		public RectangleF Bounds
		{
			
			get;
			
			private set;
		}

		/// <summary>
		/// SideLine is the line this edge is stroked with and the reference for all equal-line
		/// tests.
		/// </summary>
		public Line SideLine
		{
			
			get;
			
			private set;
		}

		public Line StartLine
		{
			
			get;
			
			private set;
		}

		public Line EndLine
		{
			
			get;
			
			private set;
		}

		/// <summary>
		/// Each radius is already limited to half the smaller dimension of the bounds when the side
		/// is built.
		/// </summary>
		public float StartRadius
		{
			
			get;
			
			private set;
		}

		public float EndRadius
		{
			
			get;
			
			private set;
		}

		public abstract LineSegment CreateLineSegment();

		public abstract ArcSegment CreateStartArc();

		public abstract ArcSegment CreateEndArc();

		public abstract LineSegment CreateInnerLineSegment();

		public abstract ArcSegment CreateInnerStartArc();

		public abstract ArcSegment CreateInnerEndArc();

		protected BorderSideBase(Border border, RectangleF bounds, Line sideLine, Line startLine, Line endLine, float startRadius, float endRadius)
		{
			Border = border;
			this.Bounds = bounds;
			this.SideLine = sideLine;
			this.StartLine = startLine;
			this.EndLine = endLine;
            // For example, with bounds of 100 by 40 and a requested radius of 30, maxRadius is 20,
            // so the radius becomes 20. Arcs from opposite corners can then meet but never
            // overlap.
            float maxRadius = System.Math.Min(bounds.Height, bounds.Width) / 2f;
            this.StartRadius = System.Math.Min(maxRadius, startRadius);
            this.EndRadius = System.Math.Min(maxRadius, endRadius);
		}
	}

	/// <summary>
	/// Runs from the bottom-left corner up to the top-left corner.
	/// </summary>
	private class LeftSide : BorderPathBuilder.BorderSideBase
	{
		/// <summary>
		/// Mirroring swaps the horizontal sense. The left edge takes the right border's line and
		/// the right-hand corner radii, while its start and end lines stay bottom and top.
		/// </summary>
		public LeftSide(Border border, RectangleF bounds, bool mirrored) : base(border, bounds, (mirrored ? border.Right : border.Left), border.Bottom, border.Top, (mirrored ? border.RoundRadius.BottomRight : border.RoundRadius.BottomLeft), (mirrored ? border.RoundRadius.TopRight : border.RoundRadius.TopLeft))
		{
		}

		public override LineSegment CreateLineSegment()
		{
			float x = base.Bounds.Left;
			// With a square corner and a different neighbour line, the line stops at the inner
			// edge of the bottom stroke. With bounds Bottom 50 and a bottom width of 4, that is y
			// 48, so the two strokes do not overlap in the corner.
			float startY = base.StartRadius > 0f || BorderPathBuilder.LinesEqual(base.SideLine, base.StartLine) ? (base.Bounds.Bottom - base.StartRadius) : (base.Bounds.Bottom - base.StartLine.Width / 2f);
            float endY = base.EndRadius > 0f || BorderPathBuilder.LinesEqual(base.SideLine, base.EndLine) ? (base.Bounds.Top + base.EndRadius) : (base.Bounds.Top + base.EndLine.Width / 2f);
			return new LineSegment(new PointF(x, startY), new PointF(x, endY));
		}

		public override ArcSegment CreateStartArc()
		{
			// When the lines are equal, the previous side's end arc has already swept the full 90
			// degrees of this corner.
			if (BorderPathBuilder.LinesEqual(base.SideLine, base.StartLine))
			{
				return null;
			}
			if (base.StartRadius <= 0f)
			{
				return null;
			}
			// GDI+ angles run clockwise from the positive x axis. 135 to 180 is the second half of
			// the bottom-left corner, whose first half, 90 to 135, comes from BottomSide's end
			// arc.
			return new ArcSegment(new RectangleF(base.Bounds.X, base.Bounds.Bottom - base.StartRadius * 2f, base.StartRadius * 2f, base.StartRadius * 2f), 135f, 45f);
		}

		public override ArcSegment CreateEndArc()
		{
			if (base.EndRadius <= 0f)
			{
				return null;
			}
			// With equal lines, the sweep of 90 covers the whole top-left corner (180 to 270).
			// Otherwise it stops at 225, where TopSide's start arc takes over.
			return new ArcSegment(new RectangleF(base.Bounds.X, base.Bounds.Y, base.EndRadius * 2f, base.EndRadius * 2f), 180f, (BorderPathBuilder.LinesEqual(base.SideLine, base.EndLine) ? 90 : 45));
		}

		public override LineSegment CreateInnerLineSegment()
		{
			float x = base.Bounds.X + base.SideLine.Width / 2f;
			// The inner radius is the outer radius less half the stroke width. It is zero or less
			// when the stroke is as wide as the corner is round.
			float startRadius = base.StartRadius - base.SideLine.Width / 2f;
			// When no inner arc exists, the inner line ends at half the bottom line's width above
			// the bottom edge, like the outer square-corner case.
			float startY = ((startRadius > 0f) ? (base.Bounds.Bottom - base.SideLine.Width / 2f - startRadius) : (base.Bounds.Bottom - base.StartLine.Width / 2f));
			float endRadius = base.EndRadius - base.SideLine.Width / 2f;
			float endY = ((endRadius > 0f) ? (base.Bounds.Top + base.SideLine.Width / 2f + endRadius) : (base.Bounds.Top + base.EndLine.Width / 2f));
			return new LineSegment(new PointF(x, startY), new PointF(x, endY));
		}

		public override ArcSegment CreateInnerStartArc()
		{
			float radius = base.StartRadius - base.SideLine.Width / 2f;
			if (radius <= 0f)
			{
				return null;
			}
			// The arc box is inset by half the side width on the left and bottom and has the
			// reduced diameter, so it stays concentric with the outer arc.
			return new ArcSegment(new RectangleF(base.Bounds.X + base.SideLine.Width / 2f, base.Bounds.Bottom - base.SideLine.Width / 2f - radius * 2f, radius * 2f, radius * 2f), 135f, 45f);
		}

		public override ArcSegment CreateInnerEndArc()
		{
			float radius = base.EndRadius - base.SideLine.Width / 2f;
			if (radius <= 0f)
			{
				return null;
			}
			return new ArcSegment(new RectangleF(base.Bounds.X + base.SideLine.Width / 2f, base.Bounds.Y + base.SideLine.Width / 2f, radius * 2f, radius * 2f), 180f, 45f);
		}
	}

	private class RightSide : BorderPathBuilder.BorderSideBase
	{
		/// <summary>
		/// Runs from the top-right corner down to the bottom-right corner. When mirrored, it takes
		/// the left border's line and the left-hand radii.
		/// </summary>
		public RightSide(Border border, RectangleF bounds, bool mirrored) : base(border, bounds, (mirrored ? border.Left : border.Right), border.Top, border.Bottom, (mirrored ? border.RoundRadius.TopLeft : border.RoundRadius.TopRight), (mirrored ? border.RoundRadius.BottomLeft : border.RoundRadius.BottomRight))
		{
		}

		public override LineSegment CreateLineSegment()
		{
			float x = base.Bounds.Right;
			float startY = base.StartRadius > 0f || BorderPathBuilder.LinesEqual(base.SideLine, base.StartLine) ? (base.Bounds.Top + base.StartRadius) : (base.Bounds.Top + base.StartLine.Width / 2f);
            float endY = base.EndRadius > 0f || BorderPathBuilder.LinesEqual(base.SideLine, base.EndLine) ? (base.Bounds.Bottom - base.EndRadius) : (base.Bounds.Bottom - base.EndLine.Width / 2f);
			return new LineSegment(new PointF(x, startY), new PointF(x, endY));
		}

		public override ArcSegment CreateStartArc()
		{
			if (BorderPathBuilder.LinesEqual(base.SideLine, base.StartLine))
			{
				return null;
			}
			if (base.StartRadius <= 0f)
			{
				return null;
			}
			// -45 with a sweep of 45 gives 315 to 360, the second half of the top-right corner
			// after TopSide's end arc.
			return new ArcSegment(new RectangleF(base.Bounds.Right - base.StartRadius * 2f, base.Bounds.Top, base.StartRadius * 2f, base.StartRadius * 2f), -45f, 45f);
		}

		public override ArcSegment CreateEndArc()
		{
			if (base.EndRadius <= 0f)
			{
				return null;
			}
			// Starts at 0, the right-hand point of the bottom-right corner. It sweeps to 45, or to
			// 90 when BottomSide's line is equal and its start arc is dropped.
			return new ArcSegment(new RectangleF(base.Bounds.Right - base.EndRadius * 2f, base.Bounds.Bottom - base.EndRadius * 2f, base.EndRadius * 2f, base.EndRadius * 2f), 0f, (BorderPathBuilder.LinesEqual(base.SideLine, base.EndLine) ? 90 : 45));
		}

		public override LineSegment CreateInnerLineSegment()
		{
			float x = base.Bounds.Right - base.SideLine.Width / 2f;
			float startRadius = base.StartRadius - base.SideLine.Width / 2f;
            float startY = ((startRadius > 0f) ? (base.Bounds.Top + base.SideLine.Width / 2f + startRadius) : (base.Bounds.Top + base.StartLine.Width / 2f));
			float endRadius = base.EndRadius - base.SideLine.Width / 2f;
			float endY = ((endRadius > 0f) ? (base.Bounds.Bottom - base.SideLine.Width / 2f - endRadius) : (base.Bounds.Bottom - base.EndLine.Width / 2f));
			return new LineSegment(new PointF(x, startY), new PointF(x, endY));
		}

		public override ArcSegment CreateInnerStartArc()
		{
			float radius = base.StartRadius - base.SideLine.Width / 2f;
			if (radius <= 0f)
			{
				return null;
			}
			return new ArcSegment(new RectangleF(base.Bounds.Right - base.SideLine.Width / 2f - radius * 2f, base.Bounds.Top + base.SideLine.Width / 2f, radius * 2f, radius * 2f), -45f, 45f);
		}

		public override ArcSegment CreateInnerEndArc()
		{
			float radius = base.EndRadius - base.SideLine.Width / 2f;
			if (radius <= 0f)
			{
				return null;
			}
			return new ArcSegment(new RectangleF(base.Bounds.Right - base.SideLine.Width / 2f - radius * 2f, base.Bounds.Bottom - base.SideLine.Width / 2f - radius * 2f, radius * 2f, radius * 2f), 0f, 45f);
		}
	}

	private class TopSide : BorderPathBuilder.BorderSideBase
	{
		/// <summary>
		/// Runs from the top-left corner to the top-right corner. Mirroring swaps which neighbour
		/// line and radius it treats as start and end.
		/// </summary>
		public TopSide(Border border, RectangleF bounds, bool mirrored) : base(border, bounds, border.Top, (mirrored ? border.Right : border.Left), (mirrored ? border.Left : border.Right), (mirrored ? border.RoundRadius.TopRight : border.RoundRadius.TopLeft), (mirrored ? border.RoundRadius.TopLeft : border.RoundRadius.TopRight))
		{
		}

		public override LineSegment CreateLineSegment()
		{
			// Unlike the vertical sides, a square corner with a different neighbour extends the
			// line outward by half the neighbour's width. For example, with X 0 and a left width
			// of 2, it starts at x -1, so the top stroke covers the corner square.
			float startX = base.StartRadius > 0f || BorderPathBuilder.LinesEqual(base.SideLine, base.StartLine) ? (base.Bounds.X + base.StartRadius) : (base.Bounds.X - base.StartLine.Width / 2f);
			float endX = base.EndRadius > 0f || BorderPathBuilder.LinesEqual(base.SideLine, base.EndLine) ? (base.Bounds.Right - base.EndRadius) : (base.Bounds.Right + base.EndLine.Width / 2f);
			float y = base.Bounds.Top;
			return new LineSegment(new PointF(startX, y), new PointF(endX, y));
		}

		public override ArcSegment CreateStartArc()
		{
			if (BorderPathBuilder.LinesEqual(base.SideLine, base.StartLine))
			{
				return null;
			}
			if (base.StartRadius <= 0f)
			{
				return null;
			}
			// The arc box sits at the top-left of the bounds. -135 is 225 degrees, so the arc
			// covers 225 to 270.
			return new ArcSegment(new RectangleF(base.Bounds.Location, new SizeF(base.StartRadius * 2f, base.StartRadius * 2f)), -135f, 45f);
		}

		public override ArcSegment CreateEndArc()
		{
			if (base.EndRadius <= 0f)
			{
				return null;
			}
			// -90 is 270 degrees, the top point of the top-right corner. The arc sweeps to 315, or
			// to 360 when the right line is equal.
			return new ArcSegment(new RectangleF(base.Bounds.Right - base.EndRadius * 2f, base.Bounds.Top, base.EndRadius * 2f, base.EndRadius * 2f), -90f, (BorderPathBuilder.LinesEqual(base.SideLine, base.EndLine) ? 90 : 45));
		}

		public override LineSegment CreateInnerLineSegment()
		{
			float y = base.Bounds.Top + base.SideLine.Width / 2f;
			float startRadius = base.StartRadius - base.SideLine.Width / 2f;
            // The inner line moves inward by the neighbour's half width, not outward as in the
            // outer case.
            float startX = ((startRadius > 0f) ? (base.Bounds.X + base.SideLine.Width / 2f + startRadius) : (base.Bounds.X + base.StartLine.Width / 2f));
			float endRadius = base.EndRadius - base.SideLine.Width / 2f;
			float endX = ((endRadius > 0f) ? (base.Bounds.Right - base.SideLine.Width / 2f - endRadius) : (base.Bounds.Right - base.EndLine.Width / 2f));
			return new LineSegment(new PointF(startX, y), new PointF(endX, y));
		}

		public override ArcSegment CreateInnerStartArc()
		{
			float radius = base.StartRadius - base.SideLine.Width / 2f;
			if (radius <= 0f)
			{
				return null;
			}
			return new ArcSegment(new RectangleF(base.Bounds.X + base.SideLine.Width / 2f, base.Bounds.Top + base.SideLine.Width / 2f, radius * 2f, radius * 2f), -135f, 45f);
		}

		public override ArcSegment CreateInnerEndArc()
		{
			float radius = base.EndRadius - base.SideLine.Width / 2f;
			if (radius <= 0f)
			{
				return null;
			}
			return new ArcSegment(new RectangleF(base.Bounds.Right - base.SideLine.Width / 2f - radius * 2f, base.Bounds.Top + base.SideLine.Width / 2f, radius * 2f, radius * 2f), -90f, 45f);
		}
	}

	private class BottomSide : BorderPathBuilder.BorderSideBase
	{
		/// <summary>
		/// Runs from the bottom-right corner back to the bottom-left corner, which closes the
		/// clockwise loop where LeftSide starts.
		/// </summary>
		public BottomSide(Border border, RectangleF bounds, bool mirrored) : base(border, bounds, border.Bottom, (mirrored ? border.Left : border.Right), (mirrored ? border.Right : border.Left), (mirrored ? border.RoundRadius.BottomLeft : border.RoundRadius.BottomRight), (mirrored ? border.RoundRadius.BottomRight : border.RoundRadius.BottomLeft))
		{
		}

		public override LineSegment CreateLineSegment()
		{
			// As on the top side, square corners with differing lines extend past the bounds by
			// half the neighbour width to cover the corner square.
			float startX = base.StartRadius > 0f || BorderPathBuilder.LinesEqual(base.SideLine, base.StartLine) ? (base.Bounds.Right - base.StartRadius) : (base.Bounds.Right + base.StartLine.Width / 2f);
			float endX = base.EndRadius > 0f || BorderPathBuilder.LinesEqual(base.SideLine, base.EndLine) ? (base.Bounds.X + base.EndRadius) : (base.Bounds.X - base.EndLine.Width / 2f);
			float y = base.Bounds.Bottom;
			return new LineSegment(new PointF(startX, y), new PointF(endX, y));
		}

		public override ArcSegment CreateStartArc()
		{
			if (BorderPathBuilder.LinesEqual(base.SideLine, base.StartLine))
			{
				return null;
			}
			if (base.StartRadius <= 0f)
			{
				return null;
			}
			// 45 to 90 is the second half of the bottom-right corner, after RightSide's end arc.
			return new ArcSegment(new RectangleF(base.Bounds.Right - base.StartRadius * 2f, base.Bounds.Bottom - base.StartRadius * 2f, base.StartRadius * 2f, base.StartRadius * 2f), 45f, 45f);
		}

		public override ArcSegment CreateEndArc()
		{
			if (base.EndRadius <= 0f)
			{
				return null;
			}
			// Starts at 90, the bottom point of the bottom-left corner, and stops at 135 or 180. A
			// full sweep to 180 happens only when the left line equals the bottom line.
			return new ArcSegment(new RectangleF(base.Bounds.X, base.Bounds.Bottom - base.EndRadius * 2f, base.EndRadius * 2f, base.EndRadius * 2f), 90f, (BorderPathBuilder.LinesEqual(base.SideLine, base.EndLine) ? 90 : 45));
		}

		public override LineSegment CreateInnerLineSegment()
		{
			float y = base.Bounds.Bottom - base.SideLine.Width / 2f;
			float startRadius = base.StartRadius - base.SideLine.Width / 2f;
            float startX = ((startRadius > 0f) ? (base.Bounds.Right - base.SideLine.Width / 2f - startRadius) : (base.Bounds.Right - base.StartLine.Width / 2f));
			float endRadius = base.EndRadius - base.SideLine.Width / 2f;
			float endX = ((endRadius > 0f) ? (base.Bounds.X + base.SideLine.Width / 2f + endRadius) : (base.Bounds.X + base.EndLine.Width / 2f));
			return new LineSegment(new PointF(startX, y), new PointF(endX, y));
		}

		public override ArcSegment CreateInnerStartArc()
		{
			float radius = base.StartRadius - base.SideLine.Width / 2f;
			if (radius <= 0f)
			{
				return null;
			}
			return new ArcSegment(new RectangleF(base.Bounds.Right - base.SideLine.Width / 2f - radius * 2f, base.Bounds.Bottom - base.SideLine.Width / 2f - radius * 2f, radius * 2f, radius * 2f), 45f, 45f);
		}

		public override ArcSegment CreateInnerEndArc()
		{
			float radius = base.EndRadius - base.SideLine.Width / 2f;
			if (radius <= 0f)
			{
				return null;
			}
			return new ArcSegment(new RectangleF(base.Bounds.X + base.SideLine.Width / 2f, base.Bounds.Bottom - base.SideLine.Width / 2f - radius * 2f, radius * 2f, radius * 2f), 90f, 45f);
		}
	}

	/// <summary>
	/// A segment appends itself to a path. Appending to the same open figure joins each segment to
	/// the previous end point, which bridges the small gaps between lines and arcs.
	/// </summary>
	private abstract class PathSegment
	{
        public abstract void AddTo(GraphicsPath path);
	}

	private class LineSegment : BorderPathBuilder.PathSegment
	{
		public PointF StartPoint
		{
            get;
			private set;
		}

		public PointF EndPoint
		{
			get;
			private set;
		}

		public LineSegment(PointF startPoint, PointF endPoint)
		{
			this.StartPoint = startPoint;
			this.EndPoint = endPoint;
		}

        public override void AddTo(GraphicsPath path)
		{
			path.AddLine(this.StartPoint, this.EndPoint);
		}
	}

	/// <summary>
	/// Angles are in degrees as GraphicsPath.AddArc expects: clockwise from the positive x axis,
	/// with the arc placed on the ellipse inscribed in Bounds.
	/// </summary>
	private class ArcSegment : BorderPathBuilder.PathSegment
	{
		public RectangleF Bounds
		{
			get;
			private set;
		}

		public float StartAngle
		{
			get;
			private set;
		}

		public float SweepAngle
		{
			get;
			private set;
		}

		public ArcSegment(RectangleF bounds, float startAngle, float sweepAngle)
		{
			this.Bounds = bounds;
			this.StartAngle = startAngle;
			this.SweepAngle = sweepAngle;
		}

        public override void AddTo(GraphicsPath path)
		{
			path.AddArc(this.Bounds, this.StartAngle, this.SweepAngle);
		}
	}

	/// <summary>
	/// An ordered list of segments for one figure, with the line shared by every side that
	/// contributed to it.
	/// </summary>
	private class SideGroup
	{
		/// <summary>
		/// The list is exposed directly and is changed from outside, both by appending and by the
		/// wrap-around inserts at index 0 in CreateSideGroups.
		/// </summary>
		private readonly IList<PathSegment> segments = new List<PathSegment>();
		public Line Line
		{
			get;
			private set;
		}
		public IList<BorderPathBuilder.PathSegment> Segments
		{
			get
			{
				return this.segments;
			}
		}
		public SideGroup(Line line)
		{
			this.Line = line;
		}
	}
}
