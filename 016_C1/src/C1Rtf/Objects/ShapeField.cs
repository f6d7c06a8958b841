/*
 * Models a drawing-shape field in an RTF document and builds the list of primitives it contains.
 * Callers use the Create methods to add lines, arcs, rectangles, paths, text boxes and pictures to
 * the shared list po. Most of them first look for a shape of the same kind and exact bounds and
 * return it instead of adding another. CreateShape is the only place that appends, and it puts a
 * picture-frame shape spanning the group bounds first whenever the list is empty. Write discards
 * any children, regenerates the field instruction and result groups from the properties, appends
 * the shape list and clears itself again.
 */
using System;
using System.Drawing;
using C1.C1Rtf;
using System.Drawing.Imaging;
namespace C1.C1Rtf.Objects
{
	internal class ShapeField : RtfFieldBase
	{
		/// <summary>
		/// Only this constructor assigns an id and creates the shape list. The id comes from the
		/// shared counter, which is incremented before use, so the first instance gets 1025.
		/// </summary>
		internal ShapeField()
		{
			ShapeId = ++nextShapeId;
			shpinst = new RtfDestination("shpinst");
			doDestination = new RtfDestination("do");
			po = new RtfShapeList(this);
		}
		/// <summary>
		/// Unlike the parameterless constructor, this one neither assigns a ShapeId nor creates the
		/// shape list. IsEmpty treats the null list as empty.
		/// </summary>
		internal ShapeField(RtfReader br)
		{
			Read(br);
		}

		#region properties

		internal int ShapeId
		{
			get
			{
				return m_shapeId;
			}
			set
			{
				m_shapeId = value;
			}
		}

		/// <summary>
		/// The shape bounds are written by Write as shpleft, shptop, shpright and shpbottom.
		/// </summary>
		internal float ShapeLeft
		{
			get
			{
				return m_shapeLeft;
			}
			set
			{
				m_shapeLeft = value;
			}
		}
		internal float ShapeTop
		{
			get
			{
				return m_shapeTop;
			}
			set
			{
				m_shapeTop = value;
			}
		}
		internal float ShapeRight
		{
			get
			{
				return m_shapeRight;
			}
			set
			{
				m_shapeRight = value;
			}
		}
		internal float ShapeBottom
		{
			get
			{
				return m_shapeBottom;
			}
			set
			{
				m_shapeBottom = value;
			}
		}
		/// <summary>
		/// The group bounds are written as the groupLeft to groupBottom entries. CreateShape also
		/// copies them onto the picture-frame shape it puts first in the list.
		/// </summary>
		internal float GroupLeft
		{
			get
			{
				return m_groupLeft;
			}
			set
			{
				m_groupLeft = value;
			}
		}
		internal float GroupTop
		{
			get
			{
				return m_groupTop;
			}
			set
			{
				m_groupTop = value;
			}
		}
		internal float GroupRight
		{
			get
			{
				return m_groupRight;
			}
			set
			{
				m_groupRight = value;
			}
		}
		internal float GroupBottom
		{
			get
			{
				return m_groupBottom;
			}
			set
			{
				m_groupBottom = value;
			}
		}
		internal bool FlipH
		{
			get
			{
				return m_flipH;
			}
			set
			{
				m_flipH = value;
			}
		}
		internal bool FlipV
		{
			get
			{
				return m_flipV;
			}
			set
			{
				m_flipV = value;
			}
		}
		internal bool LockAspectRatio
		{
			get
			{
				return m_lockAspectRatio;
			}
			set
			{
				m_lockAspectRatio = value;
			}
		}
		/// <summary>
		/// The position values are written as posh and posv, and their Relative companions as
		/// posrelh and posrelv.
		/// </summary>
		internal float HorizontalPosition
		{
			get
			{
				return m_horizontalPosition;
			}
			set
			{
				m_horizontalPosition = value;
			}
		}
		internal int HorizontalPositionRelative
		{
			get
			{
				return m_horizontalPositionRelative;
			}
			set
			{
				m_horizontalPositionRelative = value;
			}
		}
		internal float VerticalPosition
		{
			get
			{
				return m_verticalPosition;
			}
			set
			{
				m_verticalPosition = value;
			}
		}
		internal int VerticalPositionRelative
		{
			get
			{
				return m_verticalPositionRelative;
			}
			set
			{
				m_verticalPositionRelative = value;
			}
		}
		internal bool AllowOverlap
		{
			get
			{
				return m_allowOverlap;
			}
			set
			{
				m_allowOverlap = value;
			}
		}
		internal bool BehindDocument
		{
			get
			{
				return m_behindDocument;
			}
			set
			{
				m_behindDocument = value;
			}
		}
		internal bool PseudoInline
		{
			get
			{
				return m_pseudoInline;
			}
			set
			{
				m_pseudoInline = value;
			}
		}
		internal bool LayoutInCell
		{
			get
			{
				return m_layoutInCell;
			}
			set
			{
				m_layoutInCell = value;
			}
		}
		internal bool LockPosition
		{
			get
			{
				return m_lockPosition;
			}
			set
			{
				m_lockPosition = value;
			}
		}
		internal bool LockRotation
		{
			get
			{
				return m_lockRotation;
			}
			set
			{
				m_lockRotation = value;
			}
		}
		#endregion
		#region methods
		/// <summary>
		/// Appends a new shape of type kk to po and returns it. On first use it also creates an EMF
		/// metafile sized to the top half of the document content bounds and fills it white.
		/// </summary>
		internal RtfShape CreateShape(RtfOption kk)
		{
			if (metafile == null)
			{
				// The screen context's HDC serves as the reference device for the metafile. GDI+
				// requires the HDC taken by GetHdc to be given back with ReleaseHdc before the
				// Graphics is disposed.
				using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
				{
					IntPtr hdc = g.GetHdc();
					RectangleF r = Document.ContentBounds;
					// RectangleF takes x, y, width and height. Content bounds (72, 72, 468, 648)
					// therefore give a frame at (72, 72) that is 468 wide and 324 high.
					RectangleF rect = new RectangleF(r.Left, r.Top, r.Width, r.Height / 2);
					metafile = new Metafile(hdc, rect, MetafileFrameUnit.Point, EmfType.EmfOnly);
					using (Graphics g2 = Graphics.FromImage(metafile))
					{
						g2.FillRectangle(Brushes.White, rect);
					}
					g.ReleaseHdc(hdc);
				}
			}
			// An empty list first receives a picture-frame shape spanning the group bounds, so the
			// shape the caller asked for is never the first entry.
			if (po.Count == 0)
			{
				RtfShape po1 = new RtfShape();
				po1.ShapeType = RtfOption.PictureFrame;
				po1.RelLeft = GroupLeft;
				po1.RelTop = GroupTop;
				po1.RelRight = GroupRight;
				po1.RelBottom = GroupBottom;
				po1.LockText = true;
				po1.ShadowOk = true;
				po1.ThreeDOk = true;
				po1.LineOk = true;
				po1.FillOk = true;
				po1.NoFillHitTest = true;
				po1.Line = false;
				po1.PreferRelativeResize = false;
				po.Add(po1);
			}
			RtfShape po2 = new RtfShape();
			po2.ShapeType = kk;
			// Text boxes and picture frames are created without an outline.
			if (kk == RtfOption.TextBox || kk == RtfOption.PictureFrame)
				po2.Line = false;
			po.Add(po2);
			return po2;
		}
		/// <summary>
		/// Returns an existing free-form shape whose bounds exactly match the bounding box of pf,
		/// or creates a new one. Equal bounds are the only test here; the caller compares the path
		/// itself.
		/// </summary>
		private RtfShape FindPathShape(PointF[] pf)
		{
			RtfShape found;
			// Minimums start at -1, and the loop treats -1 as not yet set; maximums start at -1
			// and only grow. Points (10,5), (30,20) and (15,40) give the box 10,5 to 30,40.
			float minX = -1, minY = -1, maxX = -1, maxY = -1;
			for (int i = 0; i < pf.Length; i++)
			{
				if (pf[i].X < minX || minX == -1)
					minX = pf[i].X;
				if (pf[i].X > maxX)
					maxX = pf[i].X;
				if (pf[i].Y < minY || minY == -1)
					minY = pf[i].Y;
				if (pf[i].Y > maxY)
					maxY = pf[i].Y;
			}
			for (int i = 0; i < po.Count; i++)
			{
				found = po[i];
				if (found.ShapeType == RtfOption.NotPrimitive && found.RelLeft == minX && found.RelTop == minY && found.RelRight == maxX && found.RelBottom == maxY)
					return found;
			}
			return NewPathShape(minX, minY, maxX, maxY);
		}
		/// <summary>
		/// Appends a free-form shape through CreateShape, even when one with these bounds already
		/// exists. The geometry size is the box's width and height: bounds 10,5 to 30,40 give
		/// GeoRight 20 and GeoBottom 35.
		/// </summary>
		private RtfShape NewPathShape(float l, float t, float r, float b)
		{
			RtfShape shape = CreateShape(RtfOption.NotPrimitive);
			shape.RelLeft = l;
			shape.RelTop = t;
			shape.RelRight = r;
			shape.RelBottom = b;
			shape.GeoBottom = b - t;
			shape.GeoRight = r - l;
			shape.ShapePath = 4;
			return shape;
		}
		/// <summary>
		/// Converts each point to an integer offset from the chosen shape's top-left corner, scaled
		/// by 20 and truncated toward zero. With RelLeft 10, X 12.57 becomes (int)51.4, which is
		/// 51.
		/// </summary>
		private RtfShape CreatePathShape(PointF[] pointF, int[] segmentInfo)
		{
			RtfShape custom = FindPathShape(pointF);
			int[,] re = new int[pointF.Length, 2];
			for (int i = 0; i < pointF.Length; i++)
			{
				re[i, 0] = (int)((pointF[i].X - custom.RelLeft) * 20);
				re[i, 1] = (int)((pointF[i].Y - custom.RelTop) * 20);
			}
			// A shape that already holds a different path keeps it, and a new shape with the same
			// bounds is appended to take the new path. When the path is identical, or the shape
			// has no vertices yet, the arrays are assigned to the shape that was found.
			if (custom.Vertices != null && !SamePath(custom, re, segmentInfo))
				custom = NewPathShape(custom.RelLeft, custom.RelTop, custom.RelRight, custom.RelBottom);
			custom.Vertices = re;
            custom.SegmentInfo = segmentInfo;
			return custom;
		}
		/// <summary>
		/// True only when the vertex count, the segment count and every value match. Stored
		/// segments that are null count as different. Vertices are not null-checked here because
		/// the caller calls this only when they are set.
		/// </summary>
		private static bool SamePath(RtfShape s, int[,] re, int[] seg)
		{
			int[,] v = s.Vertices;
			int[] si = s.SegmentInfo;
			if (v.GetLength(0) != re.GetLength(0) || si == null || si.Length != seg.Length)
				return false;
			for (int i = 0; i < re.GetLength(0); i++)
				if (v[i, 0] != re[i, 0] || v[i, 1] != re[i, 1])
					return false;
			for (int i = 0; i < seg.Length; i++)
				if (si[i] != seg[i])
					return false;
			return true;
		}
		/// <summary>
		/// Builds the segment array as one opening code, np + 1 pairs, one extra code, an optional
		/// closing code and one ending code. The length is therefore 2 * np + 5, or 2 * np + 6 when
		/// closed.
		/// </summary>
		private RtfShape CreatePolyPath(PointF[] vp, bool bClose, bool bSmooth)
		{
			int li = 0;
			// Straight paths use the point count minus 2, and smooth paths use (count - 3) / 3
			// with integer division. Four straight points give np 2 and 9 entries; seven smooth
			// points give np 1 and 7 entries, or 8 when closed.
			int np = Math.Abs(bSmooth ? (vp.Length - 3) / 3 : vp.Length - 2);
			int[] shape = new int[(2 * np + (bClose ? 5 + 1 : 5))];
			shape[li++] = 0x4000;
			for (int lj = 0; lj <= np; lj++)
			{
				shape[li++] = bSmooth ? 0xAD00 : 0xac00;
				shape[li++] = bSmooth ? 0x2001 : 0x0001;
			}
			shape[li++] = 0xac00;
            if (bClose)
                shape[li++] = 0x6001;
			shape[li++] = 0x8000;
			return CreatePathShape(vp, shape);
		}
		internal RtfShape CreatePolyline(PointF[] vp)
		{
			return CreatePolyPath(vp, false, false);
		}
		internal RtfShape CreateClosedPolyline(PointF[] vp)
		{
			return CreatePolyPath(vp, true, false);
		}
		/// <summary>
		/// The path is treated as smooth and is closed only when the first and last points are
		/// exactly equal; vp must hold at least one point.
		/// </summary>
		internal RtfShape CreateBezierPath(PointF[] vp)//Freeform
		{
			bool ci = vp[0].X == vp[vp.Length - 1].X && vp[0].Y == vp[vp.Length - 1].Y;
			return CreatePolyPath(vp, ci, true);
		}
		/// <summary>
		/// Builds a closed pie-shaped path: from the ellipse centre out to the arc, along the
		/// ellipse in steps of π/30 radians (6 degrees), and back to the centre. Angles arrive in
		/// degrees, and a negative sweep swaps start and end so the loop always runs upward.
		/// </summary>
		internal RtfShape CreateArcPath(RectangleF rf, float startAngle, float sweepAngle, bool clockwise)
		{
			PointF center = new PointF((rf.Left + rf.Right) / 2,(rf.Top + rf.Bottom) / 2);
			float rx = rf.Width / 2;
			float ry = rf.Height / 2;
			startAngle = (float)(startAngle / 180 * Math.PI);
			sweepAngle = (float)(sweepAngle / 180 * Math.PI);
			float endAngle = startAngle + sweepAngle;
			if (endAngle < startAngle)
			{
				float c = startAngle;
				startAngle = endAngle;
				endAngle = c;
			}
			// When clockwise is false the sine term is negated, which mirrors the arc about the
			// horizontal line through the centre.
			float direction = clockwise ? 1 : -1;
			System.Collections.ArrayList points = new System.Collections.ArrayList();
			System.Collections.ArrayList segments = new System.Collections.ArrayList();

			segments.Add(0x4000);
			// x, y
			points.Add(new PointF(center.X, center.Y));
			segments.Add(0xac00);
			segments.Add(0x0001);

			int step = 0;
			bool done = false;
			float i = startAngle;
			while (!done)
			{
				// Once the angle passes the end it is clamped to endAngle, so the last arc point
				// lies exactly on the end angle and the loop stops after it.
				if (i > endAngle)
				{
					i = endAngle;
					done = true;
				}
				// x, y
				points.Add(new PointF(center.X + (float)(rx * Math.Cos(i)), center.Y + (float)(ry * Math.Sin(i) * direction)));

				// segment info
				if((step % 3) == 0)
				{
					segments.Add(0xAD00);
					segments.Add(0x2001);
				}
				
				step++;
				i+=(float)Math.PI/30;
			}

			// The last pair added is replaced by the same straight-line pair used for the first
			// leg. Step 0 always adds a pair, so this overwrites a loop pair and never the leading
			// entries.
			segments[segments.Count - 2] = 0xac00;
			segments[segments.Count - 1] = 0x0001;

			// x, y
			points.Add(new PointF(center.X, center.Y));
			// The line back to the centre, a closing code and an ending code finish the path.
			segments.Add(0xac00);
			segments.Add(0x6001);
			segments.Add(0x8000);

			PointF[] pointArray = (PointF[])points.ToArray(typeof(PointF));
			int[] segmentArray = (int[])segments.ToArray(typeof(int));
			return CreatePathShape(pointArray, segmentArray);
		}

		/// <summary>
		/// Makes a single Arc shape bounded by the box of the arc's two end points, with flip flags
		/// taken from how the points relate; an Arc with identical bounds and flips is reused. rf
		/// (0, 0, 100, 100), start 0, sweep 90, clockwise gives ends (100, 50) and about (50, 100),
		/// so bounds 50,50 to 100,100 with FlipHorizontal false and FlipVertical true.
		/// </summary>
		internal RtfShape CreateArc(RectangleF rf, float startAngle, float sweepAngle, bool clockwise)
		{
			float cx = (rf.Left + rf.Right) / 2;
			float cy = (rf.Top + rf.Bottom) / 2;
			float rx = rf.Width / 2;
			float ry = rf.Height / 2;
			startAngle = (float)(startAngle / 180 * Math.PI);
			sweepAngle = (float)(sweepAngle / 180 * Math.PI);
			float endAngle = startAngle + sweepAngle;
			if (endAngle < startAngle)
			{
				float c = startAngle;
				startAngle = endAngle;
				endAngle = c;
			}
			float direction = clockwise ? 1 : -1;
			PointF startPt = new PointF(cx + (float)(rx * Math.Cos(startAngle)), cy + (float)(ry * Math.Sin(startAngle) * direction));
			PointF endPt = new PointF(cx + (float)(rx * Math.Cos(endAngle)), cy + (float)(ry * Math.Sin(endAngle) * direction));
			float left = Math.Min(startPt.X, endPt.X);
			float top = Math.Min(startPt.Y, endPt.Y);
			float right = Math.Max(startPt.X, endPt.X);
			float bottom = Math.Max(startPt.Y, endPt.Y);
			bool flipH = endPt.Y < startPt.Y;
			bool flipV = endPt.X < startPt.X;
			RtfShape custom;
			for (int i = 0; i < po.Count; i++)
			{
				custom = po[i];
				if (custom.ShapeType == RtfOption.Arc && custom.RelLeft == left && custom.RelTop == top && custom.RelRight == right && custom.RelBottom == bottom && custom.FlipHorizontal == flipH && custom.FlipVertical == flipV)
					return custom;
			}
			custom = CreateShape(RtfOption.Arc);
			custom.RelLeft = left;
			custom.RelTop = top;
			custom.RelRight = right;
			custom.RelBottom = bottom;
			custom.FlipHorizontal = flipH;
			custom.FlipVertical = flipV;
			return custom;
		}
		/// <summary>
		/// Returns an existing Line with exactly equal coordinates, or else appends one.
		/// CreateRectangle, CreateEllipse and CreateTextBox follow the same find-or-create pattern
		/// with exact float comparison.
		/// </summary>
		internal RtfShape CreateLine(float left, float top, float right, float bottom)
		{
			RtfShape custom;
			for (int i = 0; i < po.Count; i++)
			{
				custom = po[i];
				if (custom.ShapeType == RtfOption.Line && custom.RelLeft == left && custom.RelTop == top && custom.RelRight == right && custom.RelBottom == bottom)
					return custom;
			}
			custom = CreateShape(RtfOption.Line);
			custom.RelLeft = left;
			custom.RelTop = top;
			custom.RelRight = right;
			custom.RelBottom = bottom;
			return custom;
		}
		internal RtfShape CreateRectangle(RectangleF rf)
		{
			RtfShape rect;
			for (int i = 0; i < po.Count; i++)
			{
				rect = po[i];
                if (rect.ShapeType == RtfOption.Rectangle && rect.RelLeft == rf.Left && rect.RelTop == rf.Top && rect.RelRight == rf.Right && rect.RelBottom == rf.Bottom)
					return rect;
			}
            rect = CreateShape(RtfOption.Rectangle);
			rect.RelLeft = rf.Left;
			rect.RelTop = rf.Top;
			rect.RelRight = rf.Right;
			rect.RelBottom = rf.Bottom;
			return rect;
		}
		/// <summary>
		/// A reused round rectangle keeps its earlier AdjustValue; value is applied only to a newly
		/// created shape.
		/// </summary>
		internal RtfShape CreateRoundRectangle(RectangleF rf, float value)
		{
			RtfShape round;
			for (int i = 0; i < po.Count; i++)
			{
				round = po[i];
				if (round.ShapeType == RtfOption.RoundRectangle && round.RelLeft == rf.Left && round.RelTop == rf.Top && round.RelRight == rf.Right && round.RelBottom == rf.Bottom)
					return round;
			}
            round = CreateShape(RtfOption.RoundRectangle);
			round.RelLeft = rf.Left;
			round.RelTop = rf.Top;
			round.RelRight = rf.Right;
			round.RelBottom = rf.Bottom;
			round.AdjustValue = value;
			return round;
		}
		internal RtfShape CreateEllipse(RectangleF rf)
		{
			RtfShape bevel;
			for (int i = 0; i < po.Count; i++)
			{
				bevel = po[i];
				if (bevel.ShapeType == RtfOption.Ellipse && bevel.RelLeft == rf.Left && bevel.RelTop == rf.Top && bevel.RelRight == rf.Right && bevel.RelBottom == rf.Bottom)
					return bevel;
			}
            bevel = CreateShape(RtfOption.Ellipse);
			bevel.RelLeft = rf.Left;
			bevel.RelTop = rf.Top;
			bevel.RelRight = rf.Right;
			bevel.RelBottom = rf.Bottom;
			return bevel;
		}
		internal RtfShape CreateTextBox(RectangleF rf)
		{
			RtfShape text;
			for (int i = 0; i < po.Count; i++)
			{
				text = po[i];
				if (text.ShapeType == RtfOption.TextBox && text.RelLeft == rf.Left && text.RelTop == rf.Top && text.RelRight == rf.Right && text.RelBottom == rf.Bottom)
					return text;
			}
            text = CreateShape(RtfOption.TextBox);
			text.RelLeft = rf.Left;
			text.RelTop = rf.Top;
			text.RelRight = rf.Right;
			text.RelBottom = rf.Bottom;
			return text;
		}
		/// <summary>
		/// Only frames whose Picture is set are reused. A frame still without a picture, such as
		/// the one CreateShape puts first, is never returned here.
		/// </summary>
		internal RtfShape CreatePicture(RectangleF rf)
		{
			RtfShape image;
			for (int i = 0; i < po.Count; i++)
			{
				image = po[i];
				if (image.ShapeType == RtfOption.PictureFrame && image.Picture != null && image.RelLeft == rf.Left && image.RelTop == rf.Top && image.RelRight == rf.Right && image.RelBottom == rf.Bottom)
					return image;
			}
			image = CreateShape(RtfOption.PictureFrame);
			image.RelLeft = rf.Left;
			image.RelTop = rf.Top;
			image.RelRight = rf.Right;
			image.RelBottom = rf.Bottom;
			return image;
		}
		#endregion
		#region public members
		public override bool IsEmpty
		{
			get
			{
				return po == null || po.Count == 0;
			}
		}
		/// <summary>
		/// While reading, a group introduced by "*" becomes an RtfDestination child and any other
		/// group a NestedGroup child; the new child is returned to the caller.
		/// </summary>
		protected internal override RtfContainer ReadGroupContent(RtfReader b, string s)
		{
			switch (s)
			{
				case "*":
					{
						RtfDestination idp = new RtfDestination(b);
						Add(idp);
						return idp;
					}
			}
			{
				NestedGroup rcc = new NestedGroup(b);
				Add(rcc);
				return rcc;
			}
		}

		public override void Read(RtfReader br)
		{
			base.Read(br);
		}

		/// <summary>
		/// The content is generated fresh on each call. Children, including any that were read, are
		/// cleared, rebuilt from the properties and the shape list, written by the base container
		/// and cleared again.
		/// </summary>
		public override void Write(RtfWriter bw)
		{
			Clear();
			Add(new RtfControlWord("fldedit"));
			Add(new RtfControlWord("fldlock"));

			RtfDestination fldinst = new RtfDestination("fldinst");
			RtfGroup sp = new RtfGroup();
			fldinst.Add(sp);
			Add(fldinst);
			// FieldId is written as insrsid in both the instruction group and the result group.
			sp.Add(new RtfNumericControl("insrsid", FieldId));
			sp.ActiveItem.HasSpace = true;
			sp.Add(new RtfControlWord("hich"));
			sp.Add(new RtfNumericControl("af", 0));
			sp.Add(new RtfControlWord("dbch"));
			sp.Add(new RtfNumericControl("af", 13));
			sp.Add(new RtfControlWord("loch"));
			sp.Add(new RtfNumericControl("f", 0));
			sp.ActiveItem.HasSpace = true;
			sp.Add(new TextRun("SHAPE  \\\\* MERGEFORMAT"));
			sp.ActiveItem.HasSpace = true;

			RtfGroup fldrslt = new RtfGroup("fldrslt");
			sp = new RtfGroup();
			fldrslt.Add(sp);
			// The result group takes lang and langfe from the document's ANSI code page.
			sp.Add(new RtfNumericControl("lang", Document.AnsiCodePage));
			sp.Add(new RtfNumericControl("langfe", Document.AnsiCodePage));
			sp.Add(new RtfControlWord("noproof"));
			sp.Add(new RtfNumericControl("insrsid", FieldId));

			// shp inst
			RtfGroup sg = new RtfGroup("shpgrp");
			// The variable fldinst is reused here to hold the shpinst destination, which receives
			// the shape's position and properties.
			fldinst = new RtfDestination("shpinst");
			sg.Add(fldinst);

			sp.Add(sg);
			Add(fldrslt);

			// The bounds come from ShapeLeft through ShapeBottom, and the control words that
			// follow are the same for every shape.
			fldinst.Add(new RtfNumericControl("shpleft", ShapeLeft));
			fldinst.Add(new RtfNumericControl("shptop", ShapeTop));
			fldinst.Add(new RtfNumericControl("shpright", ShapeRight));
			fldinst.Add(new RtfNumericControl("shpbottom", ShapeBottom));

			fldinst.Add(new RtfNumericControl("shpfhdr", 0));
			fldinst.Add(new RtfControlWord("shpbxcolumn"));
			fldinst.Add(new RtfControlWord("shpbxignore"));
			fldinst.Add(new RtfControlWord("shpbypara"));
			fldinst.Add(new RtfControlWord("shpbyignore"));
			fldinst.Add(new RtfNumericControl("shpwr", 3));
			fldinst.Add(new RtfNumericControl("shpwrk", 0));
			fldinst.Add(new RtfNumericControl("shpfblwtxt", 0));
			fldinst.Add(new RtfNumericControl("shpz", 0));
			fldinst.Add(new RtfControlWord("shplockanchor"));
			// shplid carries ShapeId, which is -1 for a field built from a reader.
			fldinst.Add(new RtfNumericControl("shplid", ShapeId));

			// dp fields
			fldinst.Children["groupLeft"] = GroupLeft;
			fldinst.Children["groupTop"] = GroupTop;
			fldinst.Children["groupRight"] = GroupRight;
			fldinst.Children["groupBottom"] = GroupBottom;
			fldinst.Children["fFlipH"] = FlipH;
			fldinst.Children["fFlipV"] = FlipV;

			fldinst.Children["fLockRotation"] = LockRotation;
			fldinst.Children["fLockAspectRatio"] = LockAspectRatio;
			fldinst.Children["fLockPosition"] = LockPosition;

			fldinst.Children["posh"] = HorizontalPosition;
			fldinst.Children["posrelh"] = HorizontalPositionRelative;
			fldinst.Children["posv"] = VerticalPosition;
			fldinst.Children["posrelv"] = VerticalPositionRelative;

			fldinst.Children["fLayoutInCell"] = LayoutInCell;
			fldinst.Children["fAllowOverlap"] = AllowOverlap;
			fldinst.Children["fBehindDocument"] = BehindDocument;
			fldinst.Children["dgmt"] = 0;
			fldinst.Children["fPseudoInline"] = PseudoInline;
			fldinst.Children["fLayoutInCell"] = LayoutInCell;
			fldinst.Children["fLockPosition"] = true;
			fldinst.Children["fLockRotation"] = true;


			// add shapes
			fldinst.Navigator.Add(po);

			// BeforeWrite runs on the shpinst destination before the base writer emits the whole
			// tree.
			fldinst.BeforeWrite(Document);
			base.Write(bw);
			Clear();
		}

		public override void BeforeWrite(C1.C1Rtf.RtfDocument document)
		{
			base.BeforeWrite(document);
		}

		/// <summary>
		/// Shared by all instances; each parameterless construction increments it before taking its
		/// value.
		/// </summary>
		internal static int nextShapeId = 1024;
		private RtfDestination shpinst = null;
		private RtfDestination doDestination = null;
		/// <summary>
		/// Filled only through CreateShape, and null for instances built from a reader.
		/// </summary>
		private RtfShapeList po = null;
		private Metafile metafile = null;

		private int m_shapeId = -1;
		private float m_shapeLeft = 0;
		private float m_shapeTop = 0;
		private float m_shapeRight = 0;
		private float m_shapeBottom = 0;

		private float m_groupLeft = 0;
		private float m_groupTop = 0;
		private float m_groupRight = 0;
		private float m_groupBottom = 0;

		private bool m_flipH = false;
		private bool m_flipV = false;
		private bool m_lockAspectRatio = true;
		private float m_horizontalPosition = 0;
		private int m_horizontalPositionRelative = 3;
		private float m_verticalPosition = 0;
		private int m_verticalPositionRelative = 3;
		private bool m_allowOverlap = true;
		private bool m_behindDocument = false;
		private bool m_lockPosition = true;
		private bool m_pseudoInline = true;
		private bool m_layoutInCell = true;
		private bool m_lockRotation = true;

		#endregion
		#region ToString
		public override string ToString()
		{
			return base.ToString();
		}
		#endregion
	}
}
