using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor.Util;
using C1.Win.Interop;
using C1.Win.Localization;
using System;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.BeldaTor
{
	/// <summary>
	/// Represents the parts of an ellipse, that are delimited by two sides, included within an angle.
	/// </summary>
	public abstract class EllipsePartShape : EllipseShape
	{
		const float c_DefStartAngle = 0;
		const float c_DefSweepAngle = 360;

		internal float _startAngle;
		/// <summary>
		/// With a sweep of 360 by default, a new shape draws as a full ellipse.
		/// </summary>
		internal float _sweepAngle = c_DefSweepAngle;

		private static readonly PropsTable<EllipsePartShape> s_PropsTable = new PropsTable<EllipsePartShape>();

		#region propsTable

		/// <summary>
		/// Registers the angle settings saved with the document. Each writer is given its default
		/// value, and the readers write straight to the fields, skipping change notification.
		/// </summary>
		internal class PropsTable<T> : ShapeBase.PropsTable<T> where T : EllipsePartShape
		{
			const string c_StartAngle = "StartAngle";
			const string c_SweepAngle = "SweepAngle";

			public PropsTable()
			{
				RegisterProp(c_StartAngle,
					(w, o) => w.WriteFloat(c_StartAngle, o._startAngle, c_DefStartAngle),
					(r, o) => o._startAngle = r.ReadFloat());
				RegisterProp(c_SweepAngle,
					(w, o) => w.WriteFloat(c_SweepAngle, o._sweepAngle, c_DefSweepAngle),
					(r, o) => o._sweepAngle = r.ReadFloat());
			}
		}

		#endregion propsTable

		#region ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="EllipsePartShape"/> class.
		/// </summary>
		protected EllipsePartShape() { }

		#endregion ctor

		#region overrides

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#endregion overrides

		#region public

		#region nonbrowsable

		#region public utilities

		/// <summary>
		/// Builds the arc from startAngle to startAngle + sweepAngle on the ellipse inscribed in
		/// bounds. The caller must begin the figure at the point for startAngle.
		/// </summary>
		internal static ArcSegment GetArcSegment(Rect bounds, float startAngle, float sweepAngle)
		{
			var arc = new ArcSegment
			{
				Point = GetPointsByAngle(bounds, startAngle + sweepAngle),
				Size = new Interop.Size(bounds.Width / 2, bounds.Height / 2),
				SweepDirection = sweepAngle > 0 ? SweepDirection.Clockwise : SweepDirection.CounterClockwise,
				RotationAngle = 0.0f,
				ArcSize = Math.Abs(sweepAngle) < 180 ? ArcSize.Small : ArcSize.Large
			};

			return arc;
		}

		internal static Interop.Point GetPointsByAngle(Rect bounds, float angle)
		{
			// Folds any angle into [0, 360) so the quadrant checks below hold; -90 becomes 270 and
			// 450 becomes 90. An angle of exactly -360 lands on 360, not 0.
			if (angle < 0)
				angle = (angle % C1.Win.BeldaTor.EllipsePartShape.c_DefSweepAngle) + C1.Win.BeldaTor.EllipsePartShape.c_DefSweepAngle;
			else
				angle %= C1.Win.BeldaTor.EllipsePartShape.c_DefSweepAngle;

			double x, y;
			// Tan is unbounded near 90 and 270, so those two directions return the bottom and top
			// points directly. The 1e-5 tolerance absorbs float error from the modulo.
			if (Math.Abs(angle - 90) < 1e-5)
			{
				x = bounds.X + bounds.Width / 2;
				y = bounds.Y + bounds.Height;
				return new Interop.Point(x, y);
			}

			if (Math.Abs(angle - 270) < 1e-5)
			{
				x = bounds.X + bounds.Width / 2;
				y = bounds.Y;
				return new Interop.Point(x, y);
			}

			double radiusX = bounds.Width / 2;
			double radiusY = bounds.Height / 2;

			var radiusXSq = Math.Pow(radiusX, 2);
			var radiusYSq = Math.Pow(radiusY, 2);
			var k = Math.Tan(angle * Math.PI / 180);
			// Ellipse point along the ray at this angle: x = rx*ry / sqrt(ry^2 + rx^2*tan^2).
			// Example: a 200x100 box at 45 degrees gives x = 100*50/sqrt(2500+10000) ≈ 44.7 and y
			// = 44.7 from the centre.
			x = Math.Sqrt((radiusXSq * radiusYSq) / (radiusYSq + (radiusXSq * Math.Pow(k, 2))));
			// The square root is never negative, so the left half (between 90 and 270) must flip
			// x. y = x*tan then takes the right sign, with y growing downward as on screen.
			if (angle > 90 && angle < 270)
				x = -x;

			y = x * k;
			x += bounds.X + bounds.Width / 2;
			y += bounds.Y + bounds.Height / 2;

			return new Interop.Point(x, y);
		}

		#endregion public utilities

		/// <summary>
		/// Assigns the copy of properties from given instance to current instance, overwriting all existing properties.
		/// Default implementation performs assignment only for the same types of <see cref="ShapeBase"/>.
		/// </summary>
		/// <param name="source">The <see cref="ShapeBase"/> from which properties should be copied.</param>
		public override void AssignFrom(ShapeBase source)
		{
			base.AssignFrom(source);

			// The angles are copied only from another EllipsePartShape. Any other source leaves
			// them as they are after the base copy.
			if (source is EllipsePartShape s)
			{
				_startAngle = s._startAngle;
				_sweepAngle = s._sweepAngle;
			}
		}

		#endregion nonbrowsable

		#region browsable

		/// <summary>
		/// Specifies the angle, measured in degrees, clockwise from the X axis to the first side of the 
		/// sector defining the current shape.
		/// </summary>
		[DefaultValue(c_DefStartAngle)]
		[C1Description(typeof(AttrStrings), "EllipsePartShape.StartAngle", "Specifies the angle, measured in degrees, clockwise from the X axis to the first side of the sector defining the current shape.")]
		public float StartAngle
		{
			get { return _startAngle; }
			set
			{
				// The exact float comparison raises no event when the value is set again
				// unchanged.
				if (_startAngle == value)
					return;
				_startAngle = value;
				OnPropertyChanged(nameof(StartAngle));
			}
		}

		/// <summary>
		/// Specifies the angle, measured in degrees, clockwise from StartAngle to the second side of
		/// the sector defining the current shape.
		/// </summary>
		[DefaultValue(c_DefSweepAngle)]
		[C1Description(typeof(AttrStrings), "EllipsePartShape.SweepAngle", "Specifies the angle, measured in degrees, clockwise from StartAngle to the second side of the sector defining the current shape.")]
		public float SweepAngle
		{
			get { return _sweepAngle; }
			set
			{
				if (_sweepAngle == value)
					return;
				_sweepAngle = value;
				OnPropertyChanged(nameof(SweepAngle));
			}
		}

		#endregion browsable

		#endregion public
	}

	/// <summary>
	/// Represents an arc.
	/// </summary>
	public class ArcShape : EllipsePartShape
	{
		private static readonly PropsTable s_PropsTable = new PropsTable();

		#region propsTable

		/// <summary>
		/// Adds Closed to the angle settings that are inherited from EllipsePartShape.PropsTable.
		/// </summary>
		internal class PropsTable : EllipsePartShape.PropsTable<ArcShape>
		{
			const string c_Closed = "Closed";

			public PropsTable()
			{
				RegisterProp(c_Closed,
					(w, o) => w.WriteBool(c_Closed, o._closed, c_DefClosed),
					(r, o) => o._closed = r.ReadBool());
			}
		}

		#endregion propsTable

		#region fields

		bool _closed;

		#endregion fields

		#region overrides

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		internal override ShapeBase CreateSame()
		{
			return new ArcShape();
		}

		internal override void Draw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
		{
			// A sweep of 360 or more would put the arc's end on its start, leaving an empty or
			// undefined arc segment, so the whole ellipse is drawn instead. Closed has no effect
			// here.
			if (SweepAngle >= 360 || SweepAngle <= -360)
			{
				g.FillEllipse(background, bounds);
				if (lineStyle != DashStyle.None)
					g.DrawEllipse(bounds, lineColor, lineWidthPx, lineStyle);
				return;
			}

			using (var path = g.CreatePath())
			{
				// A hollow figure keeps a transparent background from being filled.
				var isBackgroundTransparent = IsBackgroundTransparent(background);
				using (var sink = path.Open())
				{
					// The figure starts at the start angle, which is where GetArcSegment expects
					// the arc to begin.
					sink.BeginFigure(GetPointsByAngle(bounds, StartAngle),
						isBackgroundTransparent ? FigureBegin.Hollow : FigureBegin.Filled);
					sink.AddArc(GetArcSegment(bounds, StartAngle, SweepAngle));
					sink.EndFigure(Closed ? FigureEnd.Closed : FigureEnd.Open);
					sink.Close();
				}

				if (lineStyle != DashStyle.None)
					g.DrawPath(path, lineColor, lineWidthPx, lineStyle);
				
				// The fill is drawn by clipping to the path and filling bounds, after the outline.
				if (!isBackgroundTransparent)
				{
					using (g.SetClip(g.CreateClipRegion(path)))
						g.FillRectangle(background, bounds);
				}
			}
		}

		/// <summary>
		/// Assigns the copy of properties from given instance to
		/// current instance, overwriting all existing properties. 
		/// Default implementation performs assignment only for the same
		/// types of <see cref="ShapeBase"/>.
		/// </summary>
		/// <param name="source">The <see cref="ShapeBase"/> from which
		/// properties should be copied.</param>
		public override void AssignFrom(ShapeBase source)
		{
			base.AssignFrom(source);

			// Closed is copied only from another ArcShape, so copying from a PieShape keeps this
			// arc's own setting.
			if (source is ArcShape s)
			{
				_closed = s._closed;
			}
		}
		#endregion overrides

		#region public

		#region nonbrowsable

		/// <summary>
		/// Specifies the type of the shape.
		/// </summary>
		public override ShapeType ShapeType
		{
			get { return ShapeType.Arc; }
		}

		#endregion nonbrowsable

		#region browsable

		const bool c_DefClosed = false;

		/// <summary>
		/// Specifies whether the current arc should be closed (i.e. the start and end points
		/// of the arc should be connected by a straight line).
		/// </summary>
		[DefaultValue(c_DefClosed)]
		[C1Description(typeof(AttrStrings), "ArcShape.SweepAngle", "Specifies whether the current arc should be closed (i.e. the start and end points of the arc should be connected by a straight line).")]
		public bool Closed
		{
			get { return _closed; }
			set
			{
				if (_closed == value)
					return;
				_closed = value;
				OnPropertyChanged(nameof(Closed));
			}
		}

		#endregion browsable

		#region ctor

		/// <summary>
		/// Initializes new instance of <see cref="ArcShape"/>.
		/// </summary>
		public ArcShape() { }

		#endregion ctor

		#endregion public
	}

	/// <summary>
	/// Represents a pie.
	/// </summary>
	public class PieShape : EllipsePartShape
	{
		internal override ShapeBase CreateSame()
		{
			return new PieShape();
		}

		internal override void Draw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
		{
			var center = new Interop.Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
			var startPoint = GetPointsByAngle(bounds, StartAngle);

			// A full sweep is drawn as a whole ellipse plus one radius from the start point to the
			// centre, because an arc segment cannot come back to its own start.
			if (SweepAngle >= 360 || SweepAngle <= -360)
			{
				g.FillEllipse(background, bounds);
				if (lineStyle != DashStyle.None)
				{
					g.DrawEllipse(bounds, lineColor, lineWidthPx, lineStyle);
					g.DrawLine(startPoint.X, startPoint.Y, center.X, center.Y, lineColor, lineWidthPx, lineStyle);
				}
				return;
			}

			using (var path = g.CreatePath())
			{
				var isBackgroundTransparent = IsBackgroundTransparent(background);
				using (var sink = path.Open())
				{
					sink.BeginFigure(startPoint, isBackgroundTransparent ? FigureBegin.Hollow : FigureBegin.Filled);
					sink.AddArc(GetArcSegment(bounds, StartAngle, SweepAngle));
					// Runs the line back to the centre, and the closed end draws the second
					// radius, so the slice is bounded by two radii and the arc.
					sink.AddLine(center);
					sink.EndFigure(FigureEnd.Closed);
					sink.Close();
				}

				if (lineStyle != DashStyle.None)
					g.DrawPath(path, lineColor, lineWidthPx, lineStyle);

				if (!isBackgroundTransparent)
				{
					using (g.SetClip(g.CreateClipRegion(path)))
						g.FillRectangle(background, bounds);
				}
			}
		}

		/// <summary>
		/// Initializes new instance of <see cref="PieShape"/>.
		/// </summary>
		public PieShape() { }

		/// <summary>
		/// Specifies the type of the shape.
		/// </summary>
		public override ShapeType ShapeType
		{
			get { return ShapeType.Pie; }
		}
	}
}
