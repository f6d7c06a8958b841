/*
 * Holds a chart's 3D view settings (elevation, rotation, depth and shading), keeps them within
 * fixed ranges, and turns them into a screen offset that fakes depth when shapes are drawn.
 * UpdateOffsets should run before drawing: it derives deltaX/deltaY from the host size and the
 * angles, then splits them evenly across the chart groups whose Is3DPlot is true. Every drawing
 * method reads those shared offsets to pick a quadrant and extrude a flat shape. DrawFaces
 * extrudes rectangles into boxes, DrawCurvedFaces extrudes them into cylinders, and
 * DrawCurvedFacesWithDepth builds shapes that may taper toward an apex point; each returns the
 * painted paths as PolylineShape objects. Setting a public property clamps the value and calls
 * ChangedView3D, while Configure sets the values with no notification.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using C1.Win.DorviRo;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Represents a class for representation different 3D data in Chart
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	public class View3D
	{
		/// <summary>
		/// Gets or sets the apparent degree of inclination of the eye-point above the X-axis.
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		C1Description("Gets or sets the apparent degree of inclination of the eye-point above the X-axis.")
		]
		public int Elevation
		{
			get { return elevation; }
			// AdjustElevation clamps the stored value according to the chart type: setting 90 on a
			// non-pie chart leaves 45, and setting 0 on a pie chart leaves 5.
			set { elevation = value; AdjustElevation(); ChangedView3D(); }
		}

		private int elevation;

		/// <summary>
		/// Gets or sets the apparent degree of rotation of the eye-point to the right of the Y-axis.
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		C1Description("Gets or sets the apparent degree of rotation of the eye-point to the right of the Y-axis.")
		]
		public int Rotation
		{
			get { return rotation; }
			// Clamped to -45..45, so a value of 60 is stored as 45.
			set { rotation = _3DViewAngleTest(value, -45, 45); ChangedView3D(); }
		}

		private int rotation;

		/// <summary>
		/// Gets or sets the apparent chart depth as a percentage of chart width.
		/// </summary>
		[
		C1Description("Gets or sets the apparent chart depth as a percentage of chart width."),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public int Depth
		{
			get { return depth; }
			// Clamped to 0..100. Elevation is clamped again here because its range depends on the
			// chart type, not on depth.
			set { depth = _3DViewAngleTest(value, 0, 100); AdjustElevation(); ChangedView3D(); }
		}

		private int depth;

		/// <summary>
		/// Gets or sets the type of shading applied to 3D areas of the chart.
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		C1Description("Gets or sets the type of shading applied to 3D areas of the chart.")
		]
		public ShadingEnum Shading
		{
			get { return shading; }
			set { shading = value; ChangedView3D(); }
		}

		/// <summary>
		/// ColorDark makes the shaded faces darker; any other value except None makes them brighter
		/// (see GetShadedColor).
		/// </summary>
		private ShadingEnum shading = ShadingEnum.ColorDark;

		internal bool Is3D
		{
			get
			{
				// A pie needs only depth to look 3D. Other chart types also need a nonzero
				// elevation or rotation, because with both at zero UpdateOffsets gives a zero
				// offset.
				if (Host.b().ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
					return depth > 0;
				else
					return (depth > 0) && ((elevation != 0) || (rotation != 0));                
			}
		}

		/// <summary>
		/// Fraction by which faces drawn with ShadingMode.a (sideShadeFactor) or ShadingMode.b
		/// (topShadeFactor) are darkened or brightened. For example, ColorDark scales side colors
		/// by 0.7 and top colors by 0.9.
		/// </summary>
		private float sideShadeFactor = 0.3f;
		private float topShadeFactor = 0.1f;

		internal bool IsReverseOrder
		{
			get
			{
				// The result is false whenever the view is flat. Otherwise it depends on the sign
				// of the offset along the axis picked by Host.g().o(), inverted when that axis is
				// reversed.
				if(!Is3D)
					return false;
				if(Host.g().o())
				{
					if (Host.g().g().Reversed())
						return deltaY < 0;
					else
						return deltaY > 0;
				}
				else
				{
					if (Host.g().g().Reversed())
						return deltaX > 0;
					else
						return deltaX < 0;
				}
			}
		}

		/// <summary>
		/// Same sign test as IsReverseOrder, but against the other offset component and the
		/// reversal of the given axis.
		/// </summary>
		internal bool IsReverseOrderFor(Axis2 axis)
		{
			if (!Is3D)
				return false;
			if(Host.g().o())
			{
				if (axis.Reversed())
					return deltaX > 0;
				else
					return deltaX < 0;
			}
			else
			{
				if (axis.Reversed())
					return deltaY < 0;
				else
					return deltaY > 0;
			}
		}

		internal float DeltaX { get { return deltaX; } }
		private float deltaX = 0;

		internal float DeltaY { get { return deltaY; } }
		private float deltaY = 0;

		internal float DeltaXG { get { return deltaXGroup; } }
		private float deltaXGroup = 0;

		internal float DeltaYG { get { return deltaYGroup; } }
		private float deltaYGroup = 0;

		/// <summary>
		/// Only the total offsets are cleared. The per-group offsets and num3DGroups keep their
		/// values until the next UpdateOffsets.
		/// </summary>
		internal void ResetOffsets()
		{
			deltaX = 0;
			deltaY = 0;
		}

		internal int Num3DGroups { get { return num3DGroups; } }
		private int num3DGroups;

		/// <summary>
		/// Elevation is clamped first because Configure can store an elevation outside the range
		/// allowed for the chart type.
		/// </summary>
		internal void UpdateOffsets()
		{
			AdjustElevation();
			double sinRotation = Math.Sin((((double) rotation) * 3.1415926535897931) / 180);
			double sinElevation = Math.Sin((((double) elevation) * 3.1415926535897931) / 180);
			double cosElevation = Math.Cos((((double) elevation) * 3.1415926535897931) / 180);
			// The depth fraction of the host width, reduced by the horizontal spread. With width
			// 400, depth 20, rotation 30 and elevation 20: sinR 0.5, cosE 0.940, sinE 0.342,
			// offset = 400/(1+0.5*0.940*0.2)*0.2 ≈ 73.1, so deltaX ≈ 34.4 and deltaY ≈ -25.0. The
			// negative deltaY means the back is drawn upward.
			double offset = (Host.Size.Width / (1 + ((Math.Abs(sinRotation) * cosElevation) * (depth * 0.01)))) * (depth * 0.01);
			deltaX = (float) ((offset * sinRotation) * cosElevation);
			deltaY = (float) -(offset * sinElevation);
			// The vertical offset is capped at 75% of the host height, and both components are
			// scaled together so the direction is kept. With height 20 the cap is 15, so deltaY
			// -25 becomes -15 and deltaX 34.4 becomes 20.6.
			if (Math.Abs(deltaY) > (Host.Size.Height * 0.75f))
			{
				float scale = (Host.Size.Height * 0.75f) / Math.Abs(deltaY);
				deltaY = deltaY * scale;
				deltaX = deltaX * scale;
			}
			// Each 3D group gets an equal slice of the total depth, and the drawing methods
			// multiply that slice by groupScale.
			int groupCount = 0;
			ChartGroups groups = Host.b().ChartGroups;
			foreach (object group in groups.ChartGroupsCollection)
			{
				if(((ChartGroup) group).Is3DPlot)
					groupCount++;
			}
			// With no 3D groups, every offset is zeroed, so the drawing methods extrude nothing.
			if(groupCount == 0)
			{
				deltaXGroup = 0;
				deltaYGroup = 0;
				deltaY = 0;
				deltaX = 0;
			}
			else
			{
				// Two 3D groups with deltaX 34.4 and deltaY -25.0 give 17.2 and -12.5 per group.
				deltaXGroup = deltaX/groupCount;
				deltaYGroup = deltaY/groupCount;
			}
			num3DGroups = groupCount;
		}

		internal View3D(ChartControl host)
		{
			Host = host;
		}

		private void ChangedView3D()
		{
			// Before a host is set nothing is notified. Once it is set, ChartLabels.d() runs when
			// labels exist, and NotifyChanges is called on Host.g() and on chart.vj.
			if(Host != null)
			{
				DorviRo chart = Host.b();
				if(chart.ChartLabels != null)
					chart.ChartLabels.d();

				Host.g().NotifyChanges();
				chart.vj.NotifyChanges();
			}
		}

		internal void AdjustElevation()
		{
			// The pie range 5..85 applies if either of the first two chart groups is a pie; every
			// other chart type uses -45..45.
			if (Host.b().ChartGroups[0].ChartType == Chart2DTypeEnum.Pie || Host.b().ChartGroups[1].ChartType == Chart2DTypeEnum.Pie)
				elevation = _3DViewAngleTest(elevation, 5, 85);
			else
				elevation = _3DViewAngleTest(elevation, -45, 45);
		}

		/// <summary>
		/// Depth and rotation are clamped here, but elevation is stored as given and only clamped
		/// by the next AdjustElevation or UpdateOffsets. No change notification is sent.
		/// </summary>
		internal void Configure(int depthValue, int elevationValue, int rotationValue, ShadingEnum shadingValue)
		{
			depth = _3DViewAngleTest(depthValue, 0, 100);
			elevation = elevationValue;
			rotation = _3DViewAngleTest(rotationValue, -45, 45);
			shading = shadingValue;
		}
        
		/// <summary>
		/// Assigned by the constructor. ChangedView3D checks it for null, but the other members
		/// dereference it directly.
		/// </summary>
		internal ChartControl Host;

		internal PolylineShape[] DrawFaces(System.Drawing.Graphics graphics, System.Drawing.Pen pen, System.Drawing.Brush brush, System.Drawing.RectangleF rect, bool bothFaces, float groupScale)
		{
			// The four sign combinations of the offsets map to quadrants 0..3: 0 is back up and
			// right, 1 is up and left, 2 is down and right, 3 is down and left. They cover every
			// value except NaN.
			if ((this.deltaX >= 0) && (this.deltaY < 0))
			{
				return this.DrawFacesCore(graphics, pen, brush, rect, 0, bothFaces, groupScale);
			}
			if ((this.deltaX < 0) && (this.deltaY < 0))
			{
				return this.DrawFacesCore(graphics, pen, brush, rect, 1, bothFaces, groupScale);
			}
			if ((this.deltaX >= 0) && (this.deltaY >= 0))
			{
				return this.DrawFacesCore(graphics, pen, brush, rect, 2, bothFaces, groupScale);
			}
			if ((this.deltaX < 0) && (this.deltaY >= 0))
			{
				return this.DrawFacesCore(graphics, pen, brush, rect, 3, bothFaces, groupScale);
			}
			return null;
		}

		private PolylineShape[] DrawFacesCore(System.Drawing.Graphics graphics, System.Drawing.Pen pen, System.Drawing.Brush brush, System.Drawing.RectangleF rect, int quadrant, bool bothFaces, float groupScale)
		{
			// The group slice of the offset, scaled by the caller, is the distance the front face
			// is pushed back.
			float dx = this.deltaXGroup * groupScale;
			float dy = this.deltaYGroup * groupScale;
			System.Drawing.PointF[] points = (System.Drawing.PointF[]) Array.CreateInstance(typeof(PointF), 5);
			System.Drawing.PointF frontCorner = System.Drawing.PointF.Empty;
			System.Drawing.PointF backCorner = System.Drawing.PointF.Empty;
			// frontCorner is the corner that moves toward the viewer's side of the box, and
			// backCorner is the diagonally opposite one, from which the back edges start. For
			// quadrant 0 and rect (10,20,50,30), front is (60,20) and back is (10,50).
			switch (quadrant)
			{
				case 0:
				{
					frontCorner = new PointF(rect.Right, rect.Top);
					backCorner = new PointF(rect.Left, rect.Bottom);
					break;
				}
				case 1:
				{
					frontCorner = new PointF(rect.Left, rect.Top);
					backCorner = new PointF(rect.Right, rect.Bottom);
					break;
				}
				case 2:
				{
					frontCorner = new PointF(rect.Right, rect.Bottom);
					backCorner = new PointF(rect.Left, rect.Top);
					break;
				}
				case 3:
				{
					frontCorner = new PointF(rect.Left, rect.Bottom);
					backCorner = new PointF(rect.Right, rect.Top);
					break;
				}
			}
			PolylineShape[] shapes = null;
			// With bothFaces false only one face is drawn: the top face when Host.g().o() is true,
			// otherwise the side face. It goes into slot 0.
			int shapeCount = 2;
			if (!bothFaces)
			{
				shapeCount = 1;
			}
			shapes = (PolylineShape[]) Array.CreateInstance(typeof(PolylineShape), shapeCount);
			bool drawEdges = true;
			BrushShader shader = new BrushShader(brush);
			// The three back edges are drawn before the faces so the faces paint over them. From
			// (10,50) with dx 17.2 and dy -12.5, the edges run to (27.2,37.5), then across to
			// (77.2,37.5) and up to (27.2,7.5).
			if ((pen != null) & drawEdges)
			{
				graphics.DrawLine(pen, backCorner.X, backCorner.Y, backCorner.X + dx, backCorner.Y + dy);
				backCorner.X += dx;
				backCorner.Y += dy;
				float width = rect.Width;
				float height = rect.Height;
				// The signs flip so the back edges run toward the rectangle and not away from it.
				if (dx < 0)
				{
					width = -width;
				}
				if (dy >= 0)
				{
					height = -height;
				}
				graphics.DrawLine(pen, backCorner.X, backCorner.Y, backCorner.X + width, backCorner.Y);
				graphics.DrawLine(pen, backCorner.X, backCorner.Y, backCorner.X, backCorner.Y - height);
			}
			// Points 0 and 4 are both the front corner, which closes the polygon. Points 0 and 1
			// are shared by both faces, and only points 2 and 3 are rewritten for the second face.
			points[0].X = frontCorner.X;
			points[0].Y = frontCorner.Y;
			points[4].X = frontCorner.X;
			points[4].Y = frontCorner.Y;
			points[1].X = frontCorner.X + dx;
			points[1].Y = frontCorner.Y + dy;
			if(bothFaces || Host.g().o())
			{
				if (deltaX >= 0)
				{
					// Top face: the shifted front edge is copied across the rectangle width. In
					// the example the points are (60,20), (77.2,7.5), (27.2,7.5), (10,20).
					points[2].X = points[1].X - rect.Width;
					points[3].X = points[0].X - rect.Width;
				}
				else
				{
					points[2].X = points[1].X + rect.Width;
					points[3].X = points[0].X + rect.Width;
				}
				points[2].Y = points[1].Y;
				points[3].Y = points[0].Y;
				System.Drawing.Brush topBrush = this.GetShadedBrush(shader, ShadingMode.b);
				if (topBrush != null)
				{
					graphics.FillPolygon(topBrush, points);
					// GetShadedBrush returns the caller's own brush when shading is None, so only
					// a newly created brush is disposed.
					if (!topBrush.Equals(brush))
					{
						topBrush.Dispose();
					}
				}
				if (pen != null)
				{
					graphics.DrawPolygon(pen, points);
				}
				// The points are cloned because the side face below overwrites points 2 and 3 of
				// the same array.
				shapes[shapeCount - 1] = new PolylineShape((PointF[]) points.Clone());
			}
			if(bothFaces || !Host.g().o())
			{
				// Side face: the shifted front edge is copied along the rectangle height. In the
				// example the points are (60,20), (77.2,7.5), (77.2,37.5), (60,50), shaded with
				// ShadingMode.a.
				if (deltaY >= 0)
				{
					points[2].Y = points[1].Y - rect.Height;
					points[3].Y = points[0].Y - rect.Height;
				}
				else
				{
					points[2].Y = points[1].Y + rect.Height;
					points[3].Y = points[0].Y + rect.Height;
				}
				points[2].X = points[1].X;
				points[3].X = points[0].X;
				System.Drawing.Brush sideBrush = this.GetShadedBrush(shader, ShadingMode.a);
				if (sideBrush != null)
				{
					graphics.FillPolygon(sideBrush, points);
					if (!sideBrush.Equals(brush))
					{
						sideBrush.Dispose();
					}
				}
				if (pen != null)
				{
					graphics.DrawPolygon(pen, points);
				}
				// The array is stored without a copy because nothing modifies it afterward.
				shapes[0] = new PolylineShape(points);
			}
			shader.ApplyColors();
			return shapes;
		}

		internal PolylineShape[] DrawCurvedFaces(System.Drawing.Graphics graphics, System.Drawing.Pen pen, System.Drawing.Brush brush, System.Drawing.RectangleF rect, float groupScale)
		{
			// Rectangles one pixel or thinner in either direction are skipped, and the caller gets
			// null.
			if ((rect.Width <= 1) || (rect.Height <= 1))
			{
				return null;
			}
			// When Host.g().o() is true the cylinder lies along X and only the sign of deltaX
			// matters (quadrant 1 or 3). Otherwise it stands along Y and only the sign of deltaY
			// matters (quadrant 0 or 2).
			if(Host.g().o())
			{
				if ((this.deltaX >= 0) && (this.deltaY < 0))
				{
					return this.DrawCurvedFacesCore(graphics, pen, brush, rect, 1, groupScale);
				}
				if ((this.deltaX < 0) && (this.deltaY < 0))
				{
					return this.DrawCurvedFacesCore(graphics, pen, brush, rect, 3, groupScale);
				}
				if ((this.deltaX >= 0) && (this.deltaY >= 0))
				{
					return this.DrawCurvedFacesCore(graphics, pen, brush, rect, 1, groupScale);
				}
				if ((this.deltaX < 0) && (this.deltaY >= 0))
				{
					return this.DrawCurvedFacesCore(graphics, pen, brush, rect, 3, groupScale);
				}
			}
			else
			{
				if ((deltaX >= 0) && (deltaY < 0))
				{
					return DrawCurvedFacesCore(graphics, pen, brush, rect, 0, groupScale);
				}
				if ((this.deltaX < 0) && (this.deltaY < 0))
				{
					return this.DrawCurvedFacesCore(graphics, pen, brush, rect, 0, groupScale);
				}
				if ((this.deltaX >= 0) && (this.deltaY >= 0))
				{
					return this.DrawCurvedFacesCore(graphics, pen, brush, rect, 2, groupScale);
				}
				if ((this.deltaX < 0) && (this.deltaY >= 0))
				{
					return this.DrawCurvedFacesCore(graphics, pen, brush, rect, 2, groupScale);
				}
			}
			return null;
		}

		private PolylineShape[] DrawCurvedFacesCore(System.Drawing.Graphics graphics, System.Drawing.Pen pen, System.Drawing.Brush brush, System.Drawing.RectangleF rect, int quadrant, float groupScale)
		{
			float dx = this.deltaXGroup * groupScale;
			float dy = this.deltaYGroup * groupScale;
			System.Drawing.RectangleF ellipseRect = System.Drawing.RectangleF.Empty;
			System.Drawing.Drawing2D.Matrix skew = null;
			System.Drawing.Drawing2D.Matrix shift = new System.Drawing.Drawing2D.Matrix();
			float startAngle = -90f;
			// Each case builds the end-cap ellipse across the bar, one offset deep, and a matrix
			// that maps the ellipse's bounding rectangle onto a parallelogram skewed by the other
			// offset. The shift matrix moves a copy of the cap to the opposite end of the bar, by
			// its height or its width. startAngle sets where the flattened ellipse points begin.
			switch (quadrant)
			{
				case 0:
				{
					// EnsureMinSize keeps the ellipse at least one pixel deep, so a zero dy still
					// gives a usable rectangle for the matrix.
					ellipseRect = this.EnsureMinSize(new System.Drawing.RectangleF(rect.X, rect.Y + dy, rect.Width, System.Math.Abs(dy)));
					skew = new Matrix(ellipseRect, new System.Drawing.PointF[] { new PointF(ellipseRect.X + dx, ellipseRect.Y), new PointF(ellipseRect.Right + dx, ellipseRect.Y), new PointF(ellipseRect.Left, ellipseRect.Bottom) });
					shift.Translate(0, rect.Height);
					break;
				}
				case 1:
				{
					ellipseRect = this.EnsureMinSize(new System.Drawing.RectangleF(rect.X, rect.Y, Math.Abs(dx), rect.Height));
					skew = new Matrix(ellipseRect, new PointF[] { new PointF(ellipseRect.X, ellipseRect.Y), new PointF(ellipseRect.Right, ellipseRect.Y + dy), new PointF(ellipseRect.Left, ellipseRect.Bottom) });
					shift.Translate(rect.Width, 0);
					startAngle = 0;
					break;
				}
				case 2:
				{
					ellipseRect = this.EnsureMinSize(new System.Drawing.RectangleF(rect.X, rect.Y, rect.Width, System.Math.Abs(dy)));
					skew = new Matrix(ellipseRect, new PointF[] { new PointF(ellipseRect.X, ellipseRect.Y), new PointF(ellipseRect.Right, ellipseRect.Y), new PointF(ellipseRect.Left + dx, ellipseRect.Bottom) });
					shift.Translate(0, rect.Height);
					startAngle = 0x5a;
					break;
				}
				case 3:
				{
					ellipseRect = this.EnsureMinSize(new System.Drawing.RectangleF(rect.X + dx, rect.Y, Math.Abs(dx), rect.Height));
					skew = new Matrix(ellipseRect, new PointF[] { new PointF(ellipseRect.X, ellipseRect.Y + dy), new PointF(ellipseRect.Right, ellipseRect.Y), new PointF(ellipseRect.Left, ellipseRect.Bottom + dy) });
					shift.Translate(rect.Width, 0);
					startAngle = 180;
					break;
				}
				default:
				{
					return null;
				}
			}
			System.Drawing.Drawing2D.GraphicsPath endPath = new GraphicsPath(FillMode.Winding);
			System.Drawing.Drawing2D.GraphicsPath otherEndPath = null;
			System.Drawing.PointF[] corners = new PointF[4];
			// A full 360-degree arc starting at startAngle. After Flatten, PathPoints is a polygon
			// approximating the skewed ellipse.
			endPath.AddArc(ellipseRect, startAngle, 360f);
			endPath.Transform(skew);
			endPath.Flatten();
			System.Drawing.PointF[] pathPoints = endPath.PathPoints;
			byte[] pathTypes = endPath.PathTypes;
			int firstIndex = 0;
			int lastIndex = 0;
			// The silhouette of the cylinder touches the cap at its two extreme points: leftmost
			// and rightmost for a vertical bar, topmost and bottommost for a horizontal one.
			switch (quadrant)
			{
				case 0:
				case 2:
				{
					for (int i = 0; i < pathPoints.Length; i++)
					{
						if ((i == 0) || (pathPoints[i].X < corners[0].X))
						{
							corners[0].X = pathPoints[i].X;
							corners[0].Y = pathPoints[i].Y;
							firstIndex = i;
						}
						if ((i == 0) || (pathPoints[i].X > corners[1].X))
						{
							corners[1].X = pathPoints[i].X;
							corners[1].Y = pathPoints[i].Y;
							lastIndex = i;
						}
					}
					corners[2] = new PointF(corners[1].X, corners[1].Y + rect.Height);
					corners[3] = new PointF(corners[0].X, corners[0].Y + rect.Height);
					break;
				}
				case 1:
				case 3:
				{
					for (int i = 0; i < pathPoints.Length; i++)
					{
						if ((i == 0) || (pathPoints[i].Y < corners[0].Y))
						{
							corners[0].X = pathPoints[i].X;
							corners[0].Y = pathPoints[i].Y;
							firstIndex = i;
						}
						if ((i == 0) || (pathPoints[i].Y > corners[1].Y))
						{
							corners[1].X = pathPoints[i].X;
							corners[1].Y = pathPoints[i].Y;
							lastIndex = i;
						}
					}
					corners[2] = new PointF(corners[1].X + rect.Width, corners[1].Y);
					corners[3] = new PointF(corners[0].X + rect.Width, corners[0].Y);
					break;
				}
			}
			// For quadrants 1 and 2 the caps are swapped, so endPath, which is filled and outlined
			// last, is the end facing the viewer. The other end is only outlined, and first.
			otherEndPath = (GraphicsPath) endPath.Clone();
			otherEndPath.Transform(shift);
			if ((quadrant == 1) || (quadrant == 2))
			{
				GraphicsPath  temp = endPath;
				endPath = otherEndPath;
				otherEndPath = temp;
			}
			ArrayList outlinePoints = new ArrayList();
			ArrayList outlineTypes = new ArrayList();
			// The points between the two extreme indices, taken in increasing order, form one of
			// the two arcs between them. startAngle decides which of the two arcs that is.
			if (lastIndex < firstIndex)
			{
				for (int i = lastIndex; i <= firstIndex; i++)
				{
					outlinePoints.Add(pathPoints[i]);
					outlineTypes.Add(pathTypes[i]);
				}
			}
			else
			{
				for (int i = firstIndex; i <= lastIndex; i++)
				{
					outlinePoints.Add(pathPoints[i]);
					outlineTypes.Add(pathTypes[i]);
				}
			}
			// The side outline is that arc, then the same arc moved to the far end and reversed,
			// closed into one figure.
			System.Drawing.Drawing2D.GraphicsPath sidePath = new GraphicsPath((PointF[]) outlinePoints.ToArray(typeof(PointF)), (byte[]) outlineTypes.ToArray(typeof(byte)));
			System.Drawing.Drawing2D.GraphicsPath farSidePath = (GraphicsPath) sidePath.Clone();
			farSidePath.Transform(shift);
			farSidePath.Reverse();
			sidePath.AddPath(farSidePath, true);
			sidePath.CloseFigure();
			if (pen != null)
			{
				graphics.DrawPath(pen, otherEndPath);
			}
			FillStyleBrush fillStyle = null;
			// A FillStyleBrush is turned into a brush fitted to the side bounds, and then rebuilt
			// unbounded for the cap.
			if(brush != null && brush is FillStyleBrush)
			{
				fillStyle = (FillStyleBrush)brush;
				brush = fillStyle.CreateBoundedBrush(sidePath.GetBounds());
			}
			if(brush != null)
			{
				graphics.FillPath(brush, sidePath);
			}
			if (pen != null)
			{
				graphics.DrawPath(pen, sidePath);
			}
			if(brush != null)
			{
				if(fillStyle != null)
					brush = fillStyle.CreateBrush();
				// The cap uses the ShadingMode.b tint. UseForeground is set to false before
				// shading.
				BrushShader shader = new BrushShader(brush);
				shader.UseForeground = false;
				System.Drawing.Brush shadedBrush = this.GetShadedBrush(shader, ShadingMode.b);
				if (shadedBrush != null)
				{
					graphics.FillPath(shadedBrush, endPath);
					if (!shadedBrush.Equals(brush))
					{
						shadedBrush.Dispose();
					}
				}
				shader.ApplyColors();
			}
			if (pen != null)
			{
				graphics.DrawPath(pen, endPath);
			}
			otherEndPath.Dispose();
			skew.Dispose();
			shift.Dispose();
			farSidePath.Dispose();
			// The returned shapes are the side and the front cap; the far cap, the matrices and
			// farSidePath are disposed.
			return new PolylineShape[] { new PathShape(sidePath), new PathShape(endPath) };
		}

		internal PolylineShape[] DrawCurvedFacesWithDepth(System.Drawing.Graphics graphics, System.Drawing.Pen pen, System.Drawing.Brush brush, System.Drawing.RectangleF rect, float groupScale, float originPos, float apexPos, bool rectangular, bool flipped)
		{
			// Same guard and quadrant choice as DrawCurvedFaces.
			if ((rect.Width <= 1)|| (rect.Height <= 1))
			{
				return null;
			}
			if(Host.g().o())
			{
				if ((deltaX >= 0) && (deltaY < 0))
				{
					return this.DrawCurvedFacesWithDepthCore(graphics, pen, brush, rect, 1, groupScale, originPos, apexPos, rectangular, flipped);
				}
				if ((deltaX < 0) && (deltaY < 0))
				{
					return this.DrawCurvedFacesWithDepthCore(graphics, pen, brush, rect, 3, groupScale, originPos, apexPos, rectangular, flipped);
				}
				if ((deltaX >= 0) && (deltaY >= 0))
				{
					return this.DrawCurvedFacesWithDepthCore(graphics, pen, brush, rect, 1, groupScale, originPos, apexPos, rectangular, flipped);
				}
				if ((deltaX < 0) && (deltaY >= 0))
				{
					return this.DrawCurvedFacesWithDepthCore(graphics, pen, brush, rect, 3, groupScale, originPos, apexPos, rectangular, flipped);
				}
			}
			else
			{
				if ((deltaX >= 0) && (deltaY < 0))
				{
					return this.DrawCurvedFacesWithDepthCore(graphics, pen, brush, rect, 0, groupScale, originPos, apexPos, rectangular, flipped);
				}
				if ((deltaX < 0) && (deltaY < 0))
				{
					return this.DrawCurvedFacesWithDepthCore(graphics, pen, brush, rect, 0, groupScale, originPos, apexPos, rectangular, flipped);
				}
				if ((deltaX >= 0) && (deltaY >= 0))
				{
					return this.DrawCurvedFacesWithDepthCore(graphics, pen, brush, rect, 2, groupScale, originPos, apexPos, rectangular, flipped);
				}
				if ((deltaX < 0) && (deltaY >= 0))
				{
					return this.DrawCurvedFacesWithDepthCore(graphics, pen, brush, rect, 2, groupScale, originPos, apexPos, rectangular, flipped);
				}
			}
			return null;
		}

		/// <summary>
		/// Finds the part of the flattened path that forms the visible outline and writes the two
		/// extreme points, plus copies offset by the rectangle size, into corners.
		/// </summary>
		private System.Drawing.Drawing2D.GraphicsPath GetSilhouettePath(System.Drawing.RectangleF rect, System.Drawing.Drawing2D.GraphicsPath path, System.Drawing.PointF apex, ref System.Drawing.PointF[] corners, int quadrant, bool flipped)
		{
			System.Drawing.PointF[] pathPoints = path.PathPoints;
			byte[] pathTypes = path.PathTypes;
			int firstIndex = 0;
			int lastIndex = 0;
			double minAngle = 0;
			double maxAngle = 0;
			switch (quadrant)
			{
				case 0:
				case 2:
				{
					for (int i = 0; i < pathPoints.Length; i++)
					{
						// For vertical shapes, the extreme points are the ones with the smallest
						// and largest angle as seen from the apex, which are the tangent points of
						// lines from the apex. Unless flipped, the apex is first moved down by the
						// rectangle height.
						double angle = Math.Atan2(apex.Y - pathPoints[i].Y - (flipped ? 0 : rect.Height), apex.X - pathPoints[i].X);
						if ((i == 0) || (angle < minAngle))
						{
							corners[0].X = pathPoints[i].X;
							corners[0].Y = pathPoints[i].Y;
							firstIndex = i;
							minAngle = angle;
						}
						if ((i == 0) || (angle > maxAngle))
						{
							corners[1].X = pathPoints[i].X;
							corners[1].Y = pathPoints[i].Y;
							lastIndex = i;
							maxAngle = angle;
						}
					}
					corners[2] = new PointF(corners[1].X, corners[1].Y + rect.Height);
					corners[3] = new PointF(corners[0].X, corners[0].Y + rect.Height);
					break;
				}
				case 1:
				case 3:
				{
					for (int i = 0; i < pathPoints.Length; i++)
					{
						if ((i == 0) || (pathPoints[i].Y < corners[0].Y))
						{
							corners[0].X = pathPoints[i].X;
							corners[0].Y = pathPoints[i].Y;
							firstIndex = i;
						}
						if ((i == 0) || (pathPoints[i].Y > corners[1].Y))
						{
							corners[1].X = pathPoints[i].X;
							corners[1].Y = pathPoints[i].Y;
							lastIndex = i;
						}
					}
					corners[2] = new PointF(corners[1].X + rect.Width, corners[1].Y);
					corners[3] = new PointF(corners[0].X + rect.Width, corners[0].Y);
					break;
				}
			}
			// As in DrawCurvedFacesCore, the arc between the two extreme indices is returned as an
			// open path.
			ArrayList outlinePoints = new ArrayList();
			ArrayList outlineTypes = new ArrayList();
			if (lastIndex < firstIndex)
			{
				for (int i = lastIndex; i <= firstIndex; i++)
				{
					outlinePoints.Add(pathPoints[i]);
					outlineTypes.Add(pathTypes[i]);
				}
			}
			else
			{
				for (int i = firstIndex; i <= lastIndex; i++)
				{
					outlinePoints.Add(pathPoints[i]);
					outlineTypes.Add(pathTypes[i]);
				}
			}
			return new System.Drawing.Drawing2D.GraphicsPath((PointF[]) outlinePoints.ToArray(typeof(PointF)), (byte[]) outlineTypes.ToArray(typeof(byte)));
		}

		/// <summary>
		/// Widths or heights below one pixel are raised to one, so 0.3 becomes 1, which keeps the
		/// skew matrices and arcs from collapsing.
		/// </summary>
		private System.Drawing.RectangleF EnsureMinSize(System.Drawing.RectangleF rect)
		{
			if(rect.Width < 1)
				rect.Width = 1f;
			if(rect.Height < 1)
				rect.Height = 1f;
			return rect;
		}

		private PolylineShape[] DrawCurvedFacesWithDepthCore(System.Drawing.Graphics graphics, System.Drawing.Pen pen, System.Drawing.Brush brush, System.Drawing.RectangleF rect, int quadrant, float groupScale, float originPos, float apexPos, bool rectangular, bool flipped)
		{
			float dx = this.deltaXGroup * groupScale;
			float dy = this.deltaYGroup * groupScale;
			System.Drawing.RectangleF baseRect = System.Drawing.RectangleF.Empty;
			System.Drawing.RectangleF topRect = System.Drawing.RectangleF.Empty;
			System.Drawing.Drawing2D.Matrix baseSkew = null;
			System.Drawing.Drawing2D.Matrix shift = new System.Drawing.Drawing2D.Matrix();
			System.Drawing.Drawing2D.Matrix topSkew = null;
			float startAngle = -90f;
			// A shape tapers when the origin and apex positions differ. Each ratio gives how far
			// an end lies from origin toward apex, from 0 at the origin to 1 at the apex.
			bool tapered = originPos != apexPos;
			// With originPos 300, apexPos 100 and rect.Bottom 250, baseRatio = (250-300)/(100-300)
			// = 0.25. A zero ratio is replaced by 1 here.
			float baseRatio = (tapered ? ((rect.Bottom - originPos) / (apexPos - originPos)) : 1f);
			if(baseRatio == 0)
				baseRatio = 1;
			float topRatio = 1f;
			if (tapered)
			{
				topRatio = (rect.Top - originPos) / (apexPos - originPos);
			}
			// Each case builds a base ellipse rectangle and, when tapered, a top one, each one
			// offset deep. Their skew matrices are built from the unshrunk rectangle, so the
			// shrunken ellipse stays centred in the same skewed frame.
			switch (quadrant)
			{
				case 0:
				{
					baseRect = this.EnsureMinSize(new System.Drawing.RectangleF(rect.X, rect.Y + dy + rect.Height, rect.Width, System.Math.Abs(dy)));
					baseSkew = new Matrix(baseRect, new System.Drawing.PointF[] { new PointF(baseRect.X + dx, baseRect.Y), new PointF(baseRect.Right + dx, baseRect.Y), new PointF(baseRect.Left, baseRect.Bottom) });
					// Inflating by -0.5*(1-ratio) of the size on each side leaves ratio times the
					// size. A width of 80 with ratio 0.25 shrinks by 30 on each side to 20.
					baseRect.Inflate((float) (-0.5f * (1f - baseRatio)) * baseRect.Width, (float) (-0.5f * (1f - baseRatio)) * baseRect.Height);
					shift.Translate(0, rect.Height);
					if (tapered)
					{
						topRect = this.EnsureMinSize(new System.Drawing.RectangleF(rect.X, rect.Y + dy, rect.Width, System.Math.Abs(dy)));
						topSkew = new Matrix(topRect, new System.Drawing.PointF[] { new PointF(topRect.X + dx, topRect.Y), new PointF(topRect.Right + dx, topRect.Y), new PointF(topRect.Left, topRect.Bottom) });
						topRect.Inflate((float) (-0.5f * (1f - topRatio)) * topRect.Width, (float) (-0.5f * (1f - topRatio)) * topRect.Height);
					}
					break;
				}
				case 1:
				{
					// Horizontal shapes measure the ratios along X, from the left and right edges,
					// and replace the vertical ratios computed above.
					baseRatio = tapered ? ((rect.Left - originPos) / (apexPos - originPos)) : 1f;
					baseRect = this.EnsureMinSize(new System.Drawing.RectangleF(rect.X, rect.Y, Math.Abs(dx), rect.Height));
					baseSkew = new Matrix(baseRect, new PointF[] { new PointF(baseRect.X, baseRect.Y), new PointF(baseRect.Right, baseRect.Y + dy), new PointF(baseRect.Left, baseRect.Bottom) });
					baseRect.Inflate((float) (-0.5f * (1f - baseRatio)) * baseRect.Width, (float) (-0.5f * (1f - baseRatio)) * baseRect.Height);
					shift.Translate(rect.Width, 0);
					startAngle = 0;
					if (tapered)
					{
						topRatio = tapered ? ((rect.Right - originPos) / (apexPos - originPos)) : 1f;
						topRect = this.EnsureMinSize(new System.Drawing.RectangleF(rect.X + rect.Width, rect.Y, Math.Abs(dx), rect.Height));
						topSkew = new Matrix(topRect, new PointF[] { new PointF(topRect.X, topRect.Y), new PointF(topRect.Right, topRect.Y + dy), new PointF(topRect.Left, topRect.Bottom) });
						topRect.Inflate((float) (-0.5f * (1f - topRatio)) * topRect.Width, (float) (-0.5f * (1f - topRatio)) * topRect.Height);
					}
					break;
				}
				case 2:
				{
					baseRect = this.EnsureMinSize(new System.Drawing.RectangleF(rect.X, rect.Y + rect.Height, rect.Width, System.Math.Abs(dy)));
					baseSkew = new Matrix(baseRect, new PointF[] { new PointF(baseRect.X, baseRect.Y), new PointF(baseRect.Right, baseRect.Y), new PointF(baseRect.Left + dx, baseRect.Bottom) });
					baseRect.Inflate((float) (-0.5f * (1f - baseRatio)) * baseRect.Width, (float) (-0.5f * (1f - baseRatio)) * baseRect.Height);
					if (tapered)
					{
						topRect = this.EnsureMinSize(new System.Drawing.RectangleF(rect.X, rect.Y, rect.Width, System.Math.Abs(dy)));
						topSkew = new Matrix(topRect, new PointF[] { new PointF(topRect.X, topRect.Y), new PointF(topRect.Right, topRect.Y), new PointF(topRect.Left + dx, topRect.Bottom) });
						topRect.Inflate((float) (-0.5f * (1f - topRatio)) * topRect.Width, (float) (-0.5f * (1f - topRatio)) * topRect.Height);
					}
					shift.Translate(0, rect.Height);
					// Flipped shapes that do not taper start the arc on the opposite side.
					startAngle = (flipped && !tapered) ? 270 : 90;
					break;
				}
				case 3:
				{
					baseRatio = tapered ? ((rect.Left - originPos) / (apexPos - originPos)) : 1f;
					baseRect = this.EnsureMinSize(new System.Drawing.RectangleF(rect.X + dx, rect.Y, Math.Abs(dx), rect.Height));
					baseSkew = new Matrix(baseRect, new PointF[] { new PointF(baseRect.X, baseRect.Y + dy), new PointF(baseRect.Right, baseRect.Y), new PointF(baseRect.Left, baseRect.Bottom + dy) });
					shift.Translate(rect.Width, 0);
					startAngle = (flipped && !tapered) ? 0 : 180;
					baseRect.Inflate((float) (-0.5f * (1f - baseRatio)) * baseRect.Width, (float) (-0.5f * (1f - baseRatio)) * baseRect.Height);
					if (tapered)
					{
						topRatio = tapered ? ((rect.Right - originPos) / (apexPos - originPos)) : 1f;
						topRect = this.EnsureMinSize(new System.Drawing.RectangleF(rect.X + rect.Width + dx, rect.Y, Math.Abs(dx), rect.Height));
						topSkew = new Matrix(topRect, new PointF[] { new PointF(topRect.X, topRect.Y + dy), new PointF(topRect.Right, topRect.Y), new PointF(topRect.Left, topRect.Bottom + dy) });
						topRect.Inflate((float) (-0.5f * (1f - topRatio)) * topRect.Width, (float) (-0.5f * (1f - topRatio)) * topRect.Height);
					}
					break;
				}
				default:
				{
					return null;
				}
			}
			System.Drawing.Drawing2D.GraphicsPath topPath = null;
			System.Drawing.Drawing2D.GraphicsPath basePath = new GraphicsPath(FillMode.Winding);
			System.Drawing.Drawing2D.GraphicsPath darkPath = null;
			System.Drawing.PointF[] corners = new PointF[4];
			// The apex begins at the skewed centre of the base ellipse.
			System.Drawing.PointF[] apex = new PointF[] { new PointF(baseRect.X + 0.5f * baseRect.Width, baseRect.Y + 0.5f * baseRect.Height) };
			baseSkew.TransformPoints(apex);
			// Tapered: the apex sits half an offset from originPos, so originPos 300 with dy -20
			// gives Y 290. Otherwise it is moved to the far end of the bar, so a base centre at Y
			// 300 with height 120 gives Y 180.
			if (tapered)
			{
				if ((quadrant == 0) || (quadrant == 2))
				{
					apex[0].Y = originPos + (dy * 0.5f);
				}
				else
				{
					apex[0].X = originPos + (dx * 0.5f);
				}
			}
			else if ((quadrant == 0) || (quadrant == 2))
			{
				apex[0].Y -= rect.Height;
			}
			else
			{
				apex[0].X += rect.Width;
			}

			System.Drawing.Drawing2D.GraphicsPath sidePath = null;
			// When flipped and the base ratio is 0 or 1, the top ellipse is used as the base and
			// the top is emptied, so the shape closes to the apex.
			if(tapered && flipped)
			{
				if(baseRatio == 1 || baseRatio == 0)
				{
					baseRect = topRect;
					baseSkew = topSkew;
					topRect = System.Drawing.RectangleF.Empty;
				}
			}

			if (rectangular)
			{
				#region Shaded bar

				// The octant comes from the signs of the scaled offsets, plus 4 when Host.g().o()
				// is true. If either offset is exactly zero it stays 0 before that.
				int octant = 0;
				if ((dx > 0) && (dy < 0))
				{
					octant = 0;
				}
				else if ((dx > 0) && (dy > 0))
				{
					octant = 1;
				}
				else if ((dx < 0) && (dy > 0))
				{
					octant = 2;
				}
				else if ((dx < 0) && (dy < 0))
				{
					octant = 3;
				}

				if(Host.g().o())
				{
					octant += 4;
				}

				// Each row gives the corner indices of the rectangle path for the lit side edge
				// (first pair) and the darker edge (second pair). Octant 0 uses corners 3-2 and
				// 2-1.
				int[][] faceIndices = new int[][] { 
													new int[] { 3, 2, 2, 1 }, 
													new int[] { 0, 1, 1, 2 }, 
													new int[] { 1, 0, 0, 3 }, 
													new int[] { 2, 3, 3, 0 }, 
													new int[] { 0, 3, 1, 0 }, 
													new int[] { 3, 0, 2, 3 }, 
													new int[] { 2, 3, 1, 2 }, 
													new int[] { 1, 0, 2, 1 }
												};

				basePath.AddRectangle(baseRect);
				basePath.Transform(baseSkew);
				// A flipped shape that does not taper swaps its ends: the base moves to the far
				// end and the apex moves back by the same distance.
				if(flipped && !tapered)
				{
					using (Matrix matrix = new Matrix())
					{
						if (quadrant % 2 == 0)
						{
							matrix.Translate(0, -rect.Height);
							apex[0].Y += rect.Height;
						}
						else
						{
							matrix.Translate(rect.Width, 0);
							apex[0].X -= rect.Width;
						}

						basePath.Transform(matrix);
					}
				}
				PointF[] basePoints = basePath.PathPoints;
				sidePath = new GraphicsPath();
				int sideStart = faceIndices[octant][0];
				int sideEnd = faceIndices[octant][1];
				int darkStart = faceIndices[octant][2];
				int darkEnd = faceIndices[octant][3];
				darkPath = new GraphicsPath();
				// A top rectangle wider and taller than one pixel gives quadrilateral faces
				// between the matching base and top edges. Otherwise the faces are triangles to
				// the apex.
				if (tapered && topRect.Width > 1 && topRect.Height > 1)
				{
					topPath = new GraphicsPath();
					topPath.AddRectangle(topRect);
					topPath.Transform(topSkew);
					PointF[] topPoints = topPath.PathPoints;
					// When flipped, the top points act as the base, and the top path is kept as
					// the base outline.
					if (flipped)
					{
						PointF[] temp = topPoints;
						topPoints = basePoints;
						basePoints = temp;
						basePath.Dispose();
						basePath = topPath;
					}
					else
					{
						topPath.Dispose();
					}
					sidePath.AddPolygon(new PointF[] { basePoints[sideStart], basePoints[sideEnd], topPoints[sideEnd], topPoints[sideStart] });
					darkPath.AddPolygon(new PointF[] { basePoints[darkStart], basePoints[darkEnd], topPoints[darkEnd], topPoints[darkStart] });
				}
				else
				{
					sidePath.AddPolygon(new PointF[] { basePoints[sideStart], apex[0], basePoints[sideEnd] });
					darkPath.AddPolygon(new PointF[] { basePoints[darkStart], apex[0], basePoints[darkEnd] });
				}

				// Paint order: the base first with the unbounded brush, then the side face with a
				// brush fitted to its bounds, then the dark face with the ShadingMode.a tint.
				FillStyleBrush fillStyle = null;
				if(brush != null && brush is FillStyleBrush)
				{
					fillStyle = (FillStyleBrush)brush;
					brush = fillStyle.CreateBrush();
				}
				if(brush != null)
				{
					graphics.FillPath(brush, basePath);
				}
				if (pen != null)
				{
					graphics.DrawPath(pen, basePath);
				}
				if(brush != null)
				{
					if(fillStyle != null)
						brush = fillStyle.CreateBoundedBrush(sidePath.GetBounds());
					graphics.FillPath(brush, sidePath);
				}
				if (pen != null)
				{
					graphics.DrawPath(pen, sidePath);
				}
				if(brush != null)
				{
					if(fillStyle != null)
						brush = fillStyle.CreateBrush();
					BrushShader shader = new BrushShader(brush);
					shader.UseForeground = false;
					System.Drawing.Brush shadedBrush = this.GetShadedBrush(shader, ShadingMode.a);
					if (shadedBrush != null)
					{
						graphics.FillPath(shadedBrush, darkPath);
						if (!shadedBrush.Equals(brush))
						{
							shadedBrush.Dispose();
						}
					}
					shader.ApplyColors();
				}
				if (pen != null)
				{
					graphics.DrawPath(pen, darkPath);
				}
				return new PolylineShape[] { new PathShape(basePath), new PathShape(sidePath), new PathShape(darkPath) };

				#endregion
			} 
			else 
			{
				// Curved variant: the flattened base ellipse and its silhouette as seen from the
				// apex.
				basePath.AddArc(baseRect, startAngle, 360f);
				basePath.Transform(baseSkew);
				basePath.Flatten();
				sidePath = this.GetSilhouettePath(rect, basePath, apex[0], ref corners, quadrant, flipped);

				// A top ellipse of real size is flattened, and its silhouette is reversed and
				// appended, which closes the side between the two ellipses. When flipped, the top
				// ellipse becomes the visible base.
				if(tapered && topRect.Width > 1 && topRect.Height > 1)
				{
					darkPath = new GraphicsPath(FillMode.Winding);
					darkPath.AddArc(topRect, startAngle, 360f);
					darkPath.Transform(topSkew);
					darkPath.Flatten();
					GraphicsPath topSilhouette = this.GetSilhouettePath(rect, darkPath, apex[0], ref corners, quadrant, flipped);
					topSilhouette.Reverse();
					sidePath.AddPath(topSilhouette, true);
					sidePath.CloseFigure();
					if(flipped)
					{
						basePath.Dispose();
						basePath = darkPath;
					}
					else
						darkPath.Dispose();
				}
				else if (!basePath.IsVisible(apex[0]))
				{
					// The silhouette's ends are joined through the apex. If the apex lies inside
					// the base ellipse, the ellipse already covers the shape and the side stays an
					// open arc.
					sidePath.AddLine(sidePath.GetLastPoint(), apex[0]);
					sidePath.AddLine(apex[0], sidePath.PathPoints[0]);
				}
				// A flipped shape that does not taper is turned 180 degrees about the midpoint
				// between apex and base, and the base is moved by the bar length to the apex end.
				if(flipped)
				{
					if(!tapered)
					{
						float sizeShift = 0;
						float valueShift = 0;
						Matrix matrix4 = new Matrix();
						if ((quadrant % 2) == 0)
						{
							valueShift = rect.Height;
							matrix4.RotateAt(180, new PointF(apex[0].X, apex[0].Y + rect.Height * 0.5f), MatrixOrder.Append);
						}
						else
						{
							sizeShift = rect.Width;
							matrix4.RotateAt(180, new PointF(apex[0].X - rect.Width * 0.5f, apex[0].Y), MatrixOrder.Append);
						}

						sidePath.Transform(matrix4);
						matrix4.Reset();
						matrix4.Translate(sizeShift, -valueShift);
						basePath.Transform(matrix4);

						// The swap decides which path is painted last and so lies on top. Flipped
						// quadrants 0 and 1 and unflipped quadrant 2 put the base ellipse over the
						// side.
						if(!(quadrant == 2 || quadrant == 3))
						{
							GraphicsPath  temp = basePath;
							basePath = sidePath;
							sidePath = temp;
						}		
					}
				}
				else
				{
					if(quadrant == 2)
					{
						GraphicsPath  temp = basePath;
						basePath = sidePath;
						sidePath = temp;
					}		
				}

				FillStyleBrush fillStyle = null;
				if(brush != null && brush is FillStyleBrush)
				{
					fillStyle = (FillStyleBrush)brush;
					brush = fillStyle.CreateBoundedBrush(sidePath.GetBounds());
				}

				if (brush != null)
				{
					// For a FillStyleBrush, the path in basePath gets a fresh unbounded brush and
					// sidePath gets the brush bounded to the side.
					graphics.FillPath((fillStyle== null) ? brush : fillStyle.CreateBrush(), basePath);
				}
				if (pen != null)
				{
					graphics.DrawPath(pen, basePath);
				}
				if(brush != null)
				{
					graphics.FillPath(brush, sidePath);
				}
				if (pen != null)
				{
					graphics.DrawPath(pen, sidePath);
				}

				return new PolylineShape[] { new PathShape(basePath), new PathShape(sidePath) };
			}
		}

		/// <summary>
		/// Alpha is kept and each channel is multiplied, then clamped to 0..255. Color (200,100,50)
		/// gives (140,70,35) with factor 0.7 and (255,130,65) with factor 1.3.
		/// </summary>
		private System.Drawing.Color ScaleColor(System.Drawing.Color color, float factor)
		{
			return Color.FromArgb((int) color.A, this._3DViewAngleTest((int) (color.R * factor), 0, 0xff), this._3DViewAngleTest((int) (color.G * factor), 0, 0xff), this._3DViewAngleTest((int) (color.B * factor), 0, 0xff));
		}

		/// <summary>
		/// Returns value limited to the closed range min..max.
		/// </summary>
		private int _3DViewAngleTest(int value, int min, int max)
		{
			if (value < min)
			{
				return min;
			}
			if (value > max)
			{
				return max;
			}
			return value;
		}

		/// <summary>
		/// None leaves the color unchanged. ShadingMode.a uses the side factor and ShadingMode.b
		/// the top factor; ColorDark darkens by the factor and other shadings brighten by it. Any
		/// other mode returns the color unchanged.
		/// </summary>
		internal System.Drawing.Color GetShadedColor(System.Drawing.Color color, ShadingMode mode)
		{
			if(shading == ShadingEnum.None)
				return color;
			if(mode == ShadingMode.a)
			{
				if(shading == ShadingEnum.ColorDark)
					return this.ScaleColor(color, 1-sideShadeFactor);
				else
					return this.ScaleColor(color, 1+sideShadeFactor);
			}
			else if(mode == ShadingMode.b)
			{
				if(shading == ShadingEnum.ColorDark)
					return this.ScaleColor(color, 1-topShadeFactor);
				else
					return this.ScaleColor(color, 1+topShadeFactor);
			}
			return color;
		}

		internal System.Drawing.Brush GetShadedBrush(BrushShader shader, ShadingMode mode)
		{
			// The shader's own brush is returned unscaled. Callers compare the result with their
			// brush before disposing it, so this brush is never disposed.
			if (shading == ShadingEnum.None)
			{
				return shader.Brush;
			}
			if (mode == ShadingMode.a)
			{
				if (shading == ShadingEnum.ColorDark)
				{
					return shader.ScaleBrush(1f - sideShadeFactor);
				}
				return shader.ScaleBrush(1f + sideShadeFactor);
			}
			if (mode == ShadingMode.b)
			{
				if (shading == ShadingEnum.ColorDark)
				{
					return shader.ScaleBrush(1f - topShadeFactor);
				}
				return shader.ScaleBrush(1f + topShadeFactor);
			}
			// Any mode other than a or b gives null, which the drawing methods check before
			// filling.
			return null;
		}
	}
}
