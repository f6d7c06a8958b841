using System;
using System.Collections.Generic;
using System.ComponentModel;
using Windows.Foundation;
using Windows.UI;

namespace C1.Xaml.Document
{
	/// <summary>
	/// Discribes isosceles triangle shape.
	/// </summary>
	/// <remarks>
	/// <para>
	/// An isosceles triangle has two sides of equal length.
	/// </para>
	/// </remarks>
	public class IsoscelesTriangleShape : TriangleShapeBase
	{
		internal override ShapeBase CreateSame()
		{
			// Each call returns a fresh instance of the same concrete type, so shape copies built
			// through AssignFrom keep their type.
			return new IsoscelesTriangleShape();
		}

		/// <summary>
		/// Points run bottom-left, apex at the top centre, bottom-right. For bounds (0,0,100,50)
		/// that gives (0,50), (50,0), (100,50).
		/// </summary>
		internal override Point[] GetPoints(Rect bounds)
		{
			return new Point[] {
				new Point(bounds.Left, bounds.Bottom),
				new Point(bounds.Left + bounds.Width / 2, bounds.Top),
				new Point(bounds.Right, bounds.Bottom),
			};
		}

		/// <summary>
		/// Gets the shape type as <see cref="Document.ShapeType.IsoscelesTriangle"/>
		/// </summary>
		public override ShapeType ShapeType
		{
			get { return ShapeType.IsoscelesTriangle; }
		}
	}

	/// <summary>
	/// Describes polygon shape.
	/// </summary>
	/// <remarks>
	/// <para>
	/// A shape in which you can add a polyline and a polygon.
	/// </para>
	/// </remarks>
	public class PolygonShape : TriangleShapeBase
	{
		/// <summary>
		/// Keeps the default enum value until EditMode is set, so stored points are used unscaled.
		/// </summary>
		private StretchEnum _editMode;
		/// <summary>
		/// Points are stored relative to the top-left of the bounds. The empty array lets GetPoints
		/// return an empty result before any points are set.
		/// </summary>
		private Point[] _points = new Point[] { };
		/// <summary>
		/// The bounds size in effect when the points were last stored, which is the reference size
		/// for scaling.
		/// </summary>
		private Size _pointsBounds;
		/// <summary>
		/// The last bounds passed to GetPoints(Rect). Setting Points or EditMode captures this
		/// size, so those setters depend on a prior layout call.
		/// </summary>
		private Rect _currBounds;

		internal override ShapeBase CreateSame()
		{
			return new PolygonShape();
		}

		/// <summary>
		/// Records the bounds before scaling, because GetPoints() reads _currBounds for its scale
		/// factors.
		/// </summary>
		internal override Point[] GetPoints(Rect bounds)
		{
			_currBounds = bounds;

			var pts = new List<Point>();
			foreach (var pt1 in GetPoints())
			{
				pts.Add(new Point(bounds.Left + pt1.X, bounds.Top + pt1.Y));
			}
			return pts.ToArray();
		}

		/// <summary>
		/// Scales the stored points from _pointsBounds to _currBounds. With stored size 100x50 and
		/// current size 200x150, Fill-style scaling gives x*2 and y*3, and Uniform uses the mean of
		/// 2 and 3, which is 2.5. A zero stored width or height makes the factor infinite or NaN.
		/// </summary>
		internal Point[] GetPoints()
		{
			var xKoef = 1.0;
			var yKoef = 1.0;

			if (_editMode != StretchEnum.None)
			{
				xKoef = _currBounds.Width / _pointsBounds.Width;
				yKoef = _currBounds.Height / _pointsBounds.Height;
				if (_editMode == StretchEnum.Uniform)
				{
					// Uniform uses the mean of the two factors, not the smaller one, so points can
					// go past the bounds along one axis.
					xKoef = yKoef = (xKoef + yKoef) / 2.0;
				}
			}

			var points = new List<Point>();
			foreach (var point in _points)
			{
				points.Add(new Point(point.X * xKoef, point.Y * yKoef));
			}
			return points.ToArray();
		}

		internal Size PointsBounds
		{
			get { return _pointsBounds; }
		}

		/// <summary>
		/// Gets the shape type as <see cref="Document.ShapeType.Polygon"/>
		/// </summary>
		public override ShapeType ShapeType
		{
			get { return ShapeType.Polygon; }
		}

		/// <summary>
		/// Copies the property values from the source to the current values.
		/// </summary>
		/// <param name="source">The <strong>ShapeBase</strong> source to copy from.</param>
		public override void AssignFrom(ShapeBase source)
		{
			base.AssignFrom(source);

			var shape = source as PolygonShape;
			if (shape != null)
			{
				// Copies the array rather than sharing it, so a later assignment to the source
				// leaves this shape unchanged.
				_points = new Point[shape._points.Length];
				shape._points.CopyTo(_points, 0);
				_pointsBounds = shape._pointsBounds;
				_editMode = shape._editMode;
			}
		}

		/// <summary>
		/// Gets or sets the collection of the points of this polygon.
		/// </summary>
		/// <seealso cref="PolygonShape.EditMode"/>
		public Point[] Points
		{
			// Returns the points scaled to the current bounds, not the raw stored array.
			get { return GetPoints(); }
			set
			{
				// This compares references only, so an equal array held in a different instance
				// still counts as a change.
				if (_points == value)
					return;

				// The array is kept as given, not copied, and it becomes the unscaled base for the
				// size captured below.
				_points = value;
				_pointsBounds = new Size(_currBounds.Width, _currBounds.Height);

				OnPropertyChanged("Points");
			}
		}

		/// <summary>
		/// Gets or sets the stretch mode with which points will be scaled when the bounds of the shape change.
		/// </summary>
		/// <seealso cref="PolygonShape.Points"/>
		[DefaultValue(StretchEnum.None)]
		public StretchEnum EditMode
		{
			get { return _editMode; }
			set
			{
				if (_editMode == value)
					return;

				// Stores the points as scaled under the old mode, and makes the current bounds the
				// new reference, before switching. Without this the shape would jump when the mode
				// changes.
				_points = GetPoints();
				_pointsBounds = new Size(_currBounds.Width, _currBounds.Height);
				// The mode has to be assigned after the GetPoints call above, so that call still
				// scales with the old mode.
				_editMode = value;

				OnPropertyChanged("EditMode");
			}
		}

		static readonly PolygonPropsTable s_PropsTable = new PolygonPropsTable();

		internal override Serialization.IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		internal class PolygonPropsTable : ShapeBase.PropsTable<PolygonShape>
		{
			private const string c_Points = "Points";
			private const string c_PointsBounds = "PointsBounds";
			private const string c_Stretch = "EditMode";

			public PolygonPropsTable()
			{
				// Points, PointsBounds and EditMode are saved raw, so a loaded shape scales
				// exactly as it did when saved.
				RegisterProp(c_Points
					, (w, o) => { w.WriteCollection(c_Points, o._points); }
					, (r, o) =>
					{
						var list = new List<Point>();
						r.ReadCollection(list);
						o._points = list.ToArray();
					}
				);

				RegisterProp(c_PointsBounds
					, (w, o) => { w.WriteSize(c_PointsBounds, o._pointsBounds); }
					, (r, o) => { o._pointsBounds = r.ReadSize(); }
				);

				RegisterProp(c_Stretch
					, (w, o) => { w.WriteEnum<StretchEnum>(c_Stretch, o._editMode); }
					, (r, o) => { o._editMode = r.ReadEnum<StretchEnum>(); }
				);
			}
		}

	}

	/// <summary>
	/// Describes right triangle shape.
	/// </summary>
	/// <remarks>
	/// <para>
	/// A right triangle is one of the types of triangles.
	/// A right triangle is one which contain exactly one right angle of 90 degrees.
	/// </para>
	/// </remarks>
	public class RightTriangleShape : TriangleShapeBase
	{
		internal override ShapeBase CreateSame()
		{
			return new RightTriangleShape();
		}

		/// <summary>
		/// The right angle is at the bottom-left corner, with the vertices at bottom-left, top-left
		/// and bottom-right.
		/// </summary>
		internal override Point[] GetPoints(Rect bounds)
		{
			return new Point[] {
				new Point(bounds.Left, bounds.Bottom),
				new Point(bounds.Left, bounds.Top),
				new Point(bounds.Right, bounds.Bottom),
			};
		}

		/// <summary>
		/// Gets the shape type as <see cref="Document.ShapeType.RightTriangle"/>
		/// </summary>
		public override ShapeType ShapeType
		{
			get { return ShapeType.RightTriangle; }
		}
	}
}
namespace C1.Xaml.Document
{
	/// <summary>
	/// Describes rectangle shape.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This shape is rendered as a rectangle.
	/// </para>
	/// </remarks>
	public class RectangleShape : ShapeBase
	{
		internal override ShapeBase CreateSame()
		{
			return new RectangleShape();
		}

		/// <summary>
		/// The fill is drawn first, so the outline is painted on top of it.
		/// </summary>
		internal override void Draw(Util.C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
		{
			g.FillRectangle(background, bounds);

			if (lineStyle != DashStyle.None)
			{
				g.DrawRectangle(bounds, lineColor, lineWidthPx, lineStyle);
			}
		}

		/// <summary>
		/// Gets the shape type as <see cref="Document.ShapeType.Rectangle"/>
		/// </summary>
		public override ShapeType ShapeType
		{
			get { return ShapeType.Rectangle; }
		}
	}

	/// <summary>
	/// Describes ellipse shape.
	/// </summary>
	/// <remarks>
	/// <para>
	/// An ellipse is an oval-shaped figure. It can also be thought of as a stretched circle. 
	/// </para>
	/// </remarks>
	public class EllipseShape : RectangleShape
	{
		internal override ShapeBase CreateSame()
		{
			return new EllipseShape();
		}

		internal override void Draw(Util.C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
		{
			g.FillEllipse(background, bounds);

			if (lineStyle != DashStyle.None)
			{
				g.DrawEllipse(bounds, lineColor, lineWidthPx, lineStyle);
			}
		}

		/// <summary>
		/// Gets the shape type as <see cref="Document.ShapeType.Ellipse"/>
		/// </summary>
		public override ShapeType ShapeType
		{
			get { return ShapeType.Ellipse; }
		}
	}
}
namespace C1.Xaml.Document
{
	/// <summary>
	/// Describes ellipse part shape.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Smart client applications allow you to draw shapes that are combinations of parts of an ellipse.
	/// Using the <strong>EllipsePartShape</strong> class, you can select the desired portion of an ellipse.
	/// The <strong>StartAngle</strong> and <strong>SweepAngle</strong> properties determine which parts of the ellipse form the shape.
	/// </para>
	/// </remarks>
	public abstract class EllipsePartShape : EllipseShape
	{
		/// <summary>
		/// The defaults, a start of 0 and a sweep of 360, describe the whole ellipse. The writer
		/// passes them as default values, presumably so that these values can be skipped when
		/// saving.
		/// </summary>
		const float c_DefStartAngle = 0f;
		const float c_DefSweepAngle = 360f;

		internal float _startAngle = c_DefStartAngle;
		internal float _sweepAngle = c_DefSweepAngle;

		private static readonly PropsTable<EllipsePartShape> s_PropsTable = new PropsTable<EllipsePartShape>();

		internal class PropsTable<T> : ShapeBase.PropsTable<T>
			where T : EllipsePartShape
		{
			const string c_StartAngle = "StartAngle";
			const string c_SweepAngle = "SweepAngle";

			public PropsTable()
			{
				RegisterProp(c_StartAngle
					, (w, o) => { w.WriteFloat(c_StartAngle, o._startAngle, c_DefStartAngle); }
					, (r, o) => { o._startAngle = r.ReadFloat(); }
				);

				RegisterProp(c_SweepAngle
					, (w, o) => { w.WriteFloat(c_SweepAngle, o._sweepAngle, c_DefSweepAngle); }
					, (r, o) => { o._sweepAngle = r.ReadFloat(); }
				);
			}
		}

		internal override Serialization.IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <summary>
		/// Builds the arc from the start point to startAngle plus sweepAngle. A positive sweep runs
		/// clockwise. A sweep of 180 or more in absolute value must be marked Large, otherwise the
		/// short arc would be drawn.
		/// </summary>
		internal static Util.ArcSegment GetArcSegment(Rect bounds, float startAngle, float sweepAngle)
		{
			var endAngle = startAngle + sweepAngle;

			var seg = new Util.ArcSegment();
			seg.Point = GetPointsByAngle(bounds, endAngle);
			seg.Size = new Size(bounds.Width / 2, bounds.Height / 2);
			seg.SweepDirection = sweepAngle > 0 ? Util.SweepDirection.Clockwise : Util.SweepDirection.CounterClockwise;
			// Reuses the constant 0, so the ellipse axes stay aligned with the bounds.
			seg.RotationAngle = c_DefStartAngle;
			seg.ArcSize = Math.Abs(sweepAngle) < 180 ? Util.ArcSize.Small : Util.ArcSize.Large;
			return seg;
		}

		/// <summary>
		/// Returns the point on the ellipse inscribed in bounds at the given angle in degrees. With
		/// y pointing down, 90 is the bottom and 270 is the top.
		/// </summary>
		internal static Point GetPointsByAngle(Rect bounds, float angle)
		{
			// Folds the angle into the range 0 up to 360. For example -90 becomes 270 and 450
			// becomes 90.
			if (angle < 0)
				angle = angle % c_DefSweepAngle + c_DefSweepAngle;
			else
				angle = angle % c_DefSweepAngle;

			double x, y;

			// The tangent at 90 and 270 degrees is unbounded, so these two angles are handled
			// directly.
			if (Math.Abs(angle - 90) < 0.00001f)
			{
				x = bounds.X + bounds.Width / 2;
				y = bounds.Y + bounds.Height;
				return new Point(x, y);
			}

			if (Math.Abs(angle - 270) < 0.00001f)
			{
				x = bounds.X + bounds.Width / 2;
				y = bounds.Y;
				return new Point(x, y);
			}

			double aa;
			double bb;
			// aa is the horizontal half-axis and bb the vertical one (joined from 446's copy: taking the larger as aa
			// put the point off a tall ellipse).
			aa = bounds.Width / 2;
			bb = bounds.Height / 2;

			var a2 = Math.Pow(aa, 2);
			var b2 = Math.Pow(bb, 2);

			var tan = Math.Tan(angle * Math.PI / 180);
			// Solves x²/a² + y²/b² = 1 with y = x·tan. Then x = ab/√(b² + a²·tan²). For a=50, b=25
			// and an angle of 45, x = 1250/√3125 ≈ 22.36, and y has the same value.
			x = Math.Sqrt((a2 * b2) / (b2 + a2 * Math.Pow(tan, 2)));
			// The square root is never negative, so the left half from 90 to 270 needs the sign
			// flipped.
			if (angle > 90 && angle < 270)
				x = -x;

			y = x * tan;

			x += bounds.X + bounds.Width / 2;
			y += bounds.Y + bounds.Height / 2;


			return new Point(x, y);
		}

		/// <summary>
		/// Copies the property values from the source to the current values.
		/// </summary>
		/// <param name="source">The <strong>ShapeBase</strong> source to copy from.</param>
		public override void AssignFrom(ShapeBase source)
		{
			base.AssignFrom(source);

			var shape = source as EllipsePartShape;
			if (shape != null)
			{
				_startAngle = shape._startAngle;
				_sweepAngle = shape._sweepAngle;
			}
		}

		/// <summary>
		/// Gets or sets the angle, in degrees, measured clockwise from the x-axis to the first point of this shape.
		/// </summary>
		/// <seealso cref="EllipsePartShape.SweepAngle"/>
		[DefaultValue(c_DefStartAngle)]
		public float StartAngle
		{
			get { return _startAngle; }
			set
			{
				if (_startAngle == value)
					return;

				_startAngle = value;
				OnPropertyChanged("StartAngle");
			}
		}

		/// <summary>
		/// Gets or sets the angle, measured clockwise in degrees, that lies between the
		/// <see cref="EllipsePartShape.StartAngle"/> and the last point of this shape.
		/// </summary>
		/// <seealso cref="EllipsePartShape.StartAngle"/>
		[DefaultValue(c_DefSweepAngle)]
		public float SweepAngle
		{
			get { return _sweepAngle; }
			set
			{
				if (_sweepAngle == value)
					return;

				_sweepAngle = value;
				OnPropertyChanged("SweepAngle");
			}
		}
	}

	/// <summary>
	/// Describes arc shape.
	/// </summary>
	/// <remarks>
	/// <para>
	/// An arc shape is a piece of the entire ellipse shape outline.
	/// </para>
	/// </remarks>
	public class ArcShape : EllipsePartShape
	{
		const bool c_DefClosed = false;

		bool _closed;

		private static readonly PropsTable s_PropsTable = new PropsTable();

		internal class PropsTable : EllipsePartShape.PropsTable<ArcShape>
		{
			const string c_Closed = "Closed";

			public PropsTable()
			{
				RegisterProp(c_Closed
					, (w, o) => { w.WriteBool(c_Closed, o._closed, c_DefClosed); }
					, (r, o) => { o._closed = r.ReadBool(); }
				);
			}
		}

		internal override Serialization.IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		internal override ShapeBase CreateSame()
		{
			return new ArcShape();
		}

		internal override void Draw(Util.C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
		{
			// A sweep of a full turn or more is drawn as a whole ellipse, since an arc segment
			// whose start and end points are the same would draw nothing.
			if (SweepAngle >= 360 || SweepAngle <= -360)
			{
				g.FillEllipse(background, bounds);
				if (lineStyle != DashStyle.None)
					g.DrawEllipse(bounds, lineColor, lineWidthPx, lineStyle);
				return;
			}

			using (var path = g.CreatePath())
			{
				var isTransparent = IsBackgroundTransparent(background);
				using (var sink = path.Open())
				{
					// A transparent background begins the figure hollow, so only the outline is
					// drawn.
					sink.BeginFigure(GetPointsByAngle(bounds, StartAngle), isTransparent ? Util.FigureBegin.Hollow : Util.FigureBegin.Filled);
					sink.AddArc(GetArcSegment(bounds, StartAngle, SweepAngle));
					sink.EndFigure(Closed ? Util.FigureEnd.Closed : Util.FigureEnd.Open);
					sink.Close();
				}

				if (lineStyle != DashStyle.None)
					g.DrawPath(path, lineColor, lineWidthPx, lineStyle);

				// The filled area is painted as the bounds rectangle, clipped to the arc path,
				// after the outline has been drawn.
				if (!isTransparent)
				{
					using (g.SetClip(g.CreateClipRegion(path)))
					{
						g.FillRectangle(background, bounds);
					}
				}
			}
		}

		/// <summary>
		/// Copies the property values from the source to the current values.
		/// </summary>
		/// <param name="source">The <strong>ShapeBase</strong> source to copy from.</param>
		public override void AssignFrom(ShapeBase source)
		{
			base.AssignFrom(source);

			var shape = source as ArcShape;
			if (shape != null)
			{
				_closed = shape._closed;
			}
		}

		/// <summary>
		/// Gets the shape type as <see cref="Document.ShapeType.Arc"/>
		/// </summary>
		public override ShapeType ShapeType
		{
			get { return ShapeType.Arc; }
		}

		/// <summary>
		/// Gets or sets whether the arc shape must be closed or not. 
		/// </summary>
		[DefaultValue(c_DefClosed)]
		public bool Closed
		{
			get { return _closed; }
			set
			{
				if (_closed == value)
					return;

				_closed = value;
				OnPropertyChanged("Closed");
			}
		}
	}

	/// <summary>
	/// Describes pie shape.
	/// </summary>
	/// <remarks>
	/// <para>
	/// A pie shape is an arc closed with two lines to the center of the ellipse.
	/// </para>
	/// </remarks>
	public class PieShape : EllipsePartShape
	{
		internal override ShapeBase CreateSame()
		{
			return new PieShape();
		}

		internal override void Draw(Util.C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
		{
			// The pie's two straight edges meet at the centre of the bounds.
			var center = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
			var startPoint = GetPointsByAngle(bounds, StartAngle);
			if (SweepAngle >= 360 || SweepAngle <= -360)
			{
				g.FillEllipse(background, bounds);

				if (lineStyle != DashStyle.None)
				{
					g.DrawEllipse(bounds, lineColor, lineWidthPx, lineStyle);
					// For a full turn, a single radius is drawn from the start point, so the start
					// angle can still be seen.
					g.DrawLine(startPoint.X, startPoint.Y, center.X, center.Y, lineColor, lineWidthPx, lineStyle);
				}
				return;
			}

			using (var path = g.CreatePath())
			{
				var isTransparent = IsBackgroundTransparent(background);
				using (var sink = path.Open())
				{
					sink.BeginFigure(startPoint, isTransparent ? Util.FigureBegin.Hollow : Util.FigureBegin.Filled);
					sink.AddArc(GetArcSegment(bounds, StartAngle, SweepAngle));
					// The line to the centre, together with the closed end of the figure, forms
					// the two radii of the pie.
					sink.AddLine(center);
					sink.EndFigure(Util.FigureEnd.Closed);
					sink.Close();
				}

				if (lineStyle != DashStyle.None)
					g.DrawPath(path, lineColor, lineWidthPx, lineStyle);

				if (!isTransparent)
				{
					using (g.SetClip(g.CreateClipRegion(path)))
					{
						g.FillRectangle(background, bounds);
					}
				}
			}
		}

		/// <summary>
		/// Gets the shape type as <see cref="Document.ShapeType.Pie"/>
		/// </summary>
		public override ShapeType ShapeType
		{
			get { return ShapeType.Pie; }
		}
	}
}
// The newer shapes' rotate-and-flip helper stays out of this build: it sets the newer C1Graphics' transform (a XAML
// Matrix with Multiply and C1Graphics.GetRotatedMatrix), where this version's C1Graphics has its own Util.Matrix and
// its shapes have no angle or flips; nothing here calls it.
#if ROTATE_AND_FLIP
namespace C1.Xaml.Document
{
	/// <summary>
	/// Sets a rotate and flip transform on the graphics and puts the saved transform back on
	/// Dispose. It must be used in a using block around the drawing.
	/// </summary>
	internal class RotateAndFlip : IDisposable
	{
		Util.C1Graphics graphics;
		Windows.UI.Xaml.Media.Matrix matrix;

		public RotateAndFlip(Util.C1Graphics g, Rect bounds, Point[] points, bool flipVert, bool flipHorz, float angle)
		{
			// With one point or none there is nothing to transform, and graphics stays null so
			// Dispose does nothing.
			if (points.Length <= 1)
				return;

			// With no flip and a whole-turn angle the transform is left unchanged.
			if (!flipVert && !flipHorz && angle % 360 == 0)
				return;

			graphics = g;
			matrix = g.Transform;

			var center = new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);

			// These matrices move the centre of the bounds to the origin and back, so flipping and
			// rotation happen about the centre.
			var mBaseCentr = new Windows.UI.Xaml.Media.Matrix(1, 0, 0, 1, -center.X, -center.Y);
			var mCentrBase = new Windows.UI.Xaml.Media.Matrix(1, 0, 0, 1, center.X, center.Y);
			var mFlip = new Windows.UI.Xaml.Media.Matrix(flipHorz ? -1 : 1, 0, 0, flipVert ? -1 : 1, 0, 0);

			if (angle % 360 == 0)
			{
				// When only flipping, the result is mirrored in place and needs no refit. The
				// saved transform is applied last.
				g.Transform = mBaseCentr.Multiply(mFlip).Multiply(mCentrBase).Multiply(matrix);
				return;
			}

			var mRot = Util.C1Graphics.GetRotatedMatrix(angle, 0, 0);

			double minY = double.MaxValue;
			double minX = double.MaxValue;
			double maxY = double.MinValue;
			double maxX = double.MinValue;

			var mBaseCentrFlip = mBaseCentr.Multiply(mRot).Multiply(mFlip).Multiply(mCentrBase);
			// Works out the bounding box of the points after rotation and flip, to see whether
			// they still fit inside the bounds.
			foreach (var point in points)
			{
				var pt = mBaseCentrFlip.Transform(point);
				minY = Math.Min(minY, pt.Y);
				minX = Math.Min(minX, pt.X);
				maxX = Math.Max(maxX, pt.X);
				maxY = Math.Max(maxY, pt.Y);
			}

			var srcWidth = maxX - minX;
			var srcHeight = maxY - minY;

			var x = bounds.Left;
			var y = bounds.Top;
			var width = bounds.Width;
			var height = bounds.Height;
			var zoom = 1.0;
			// When the rotated width is larger than the bounds, everything is scaled down to fit.
			// For a width of 100 and a rotated width of 141, zoom is about 0.71.
			if (srcWidth > bounds.Width)
			{
				zoom = bounds.Width / srcWidth;
				width = srcWidth;
				x = minX;
			}
			else if (minX < bounds.Left || maxX > bounds.Right)
			{
				x = minX;
				y = minY;
			}

			if (srcHeight > bounds.Height)
			{
				// The smaller of the two zooms is used, so both dimensions fit.
				zoom = Math.Min(zoom, bounds.Height / srcHeight);
				height = srcHeight;
				y = minY;
			}
			else if (minY < bounds.Top || maxY > bounds.Bottom)
			{
				x = minX;
				y = minY;
			}

			var newCenter = new Point(x + width / 2, y + height / 2);

			var mZoom = new Windows.UI.Xaml.Media.Matrix(zoom, 0, 0, zoom, 0, 0);

			// The offset moves the refitted centre back to the original centre, taking the zoom
			// into account.
			var cx = (newCenter.X - center.X) * zoom;
			var cy = (newCenter.Y - center.Y) * zoom;

			var mOffs = new Windows.UI.Xaml.Media.Matrix(1, 0, 0, 1, -cx, -cy);

			// Order of steps: move to the origin, rotate, flip, zoom, move back, apply the offset,
			// then apply the caller's transform.
			g.Transform = mBaseCentr.Multiply(mRot).Multiply(mFlip).Multiply(mZoom).Multiply(mCentrBase).Multiply(mOffs).Multiply(matrix);

		}

		public void Dispose()
		{
			if (graphics != null)
				graphics.Transform = matrix;
		}
	}
}
#endif
