using System;
using System.ComponentModel;
using System.Linq;
using C1.iOS.Core;
using CoreGraphics;
using Foundation;
using UIKit;

namespace C1.iOS.Gauge
{
	/// <summary>
	/// Gauge drawn as an arc from StartAngle through SweepAngle degrees, with optional scaling to
	/// fit its content.
	/// </summary>
	[Register("C1RadialGauge")]
	[DesignTimeVisible(true)]
	[C1LicensedControl]
	public class C1RadialGauge : C1Gauge
	{
		#region Const members

		/// <summary>
		/// Pan and scale are set by DoAutoScale and used both for drawing and for mapping touches
		/// back into gauge coordinates.
		/// </summary>
		private double _panX, _panY;
		private double _scaleFactor = 1.0;

		/// <summary>
		/// A string representing the AutoScale property.
		/// </summary>
		public const string AutoScalePropertyName = "AutoScale";

		/// <summary>
		/// A string representing the StartAngle property.
		/// </summary>
		public const string StartAnglePropertyName = "StartAngle";

		/// <summary>
		/// A string representing the SweepAngle property.
		/// </summary>
		public const string SweepAnglePropertyName = "SweepAngle";

		/// <summary>
		/// Default value of <see cref="AutoScale"/> property.
		/// </summary>
		public const bool DefaultAutoScale = false;

		/// <summary>
		/// Default value of <see cref="StartAngle"/> property.
		/// </summary>
		public const double DefaultStartAngle = 0;

		/// <summary>
		/// Default value of <see cref="SweepAngle"/> property.
		/// </summary>
		public const double DefaultSweepAngle = 180;

		/// <summary>
		/// Property identifier
		/// </summary>
		public static readonly DependencyProperty AutoScaleProperty = DependencyPropertyEx.Register<C1RadialGauge, bool>(
			p => p.AutoScale, DefaultAutoScale,
			null, (g, o, n) =>
			{
				g.OnPropertyChanged(AutoScalePropertyName, o, n, true);
			});

		/// <summary>
		/// Property identifier
		/// </summary>
		public static readonly DependencyProperty StartAngleProperty = DependencyPropertyEx.Register<C1RadialGauge, double>(
			p => p.StartAngle, DefaultStartAngle,
			null, (g, o, n) =>
			{
				g.OnPropertyChanged(StartAnglePropertyName, o, n, true);
			});

		/// <summary>
		/// Property identifier
		/// </summary>
		public static readonly DependencyProperty SweepAngleProperty = DependencyPropertyEx.Register<C1RadialGauge, double>(
			p => p.SweepAngle, DefaultSweepAngle,
			null, (g, o, n) =>
			{
				g.OnPropertyChanged(SweepAnglePropertyName, o, n, true);
			});
		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.iOS.Gauge.C1RadialGauge"/> class.
		/// </summary>
		public C1RadialGauge()
		{
			this.Initialize();
		}
		/// <summary>
		/// Construct a peer for an unmanaged object,
		/// and assign an existing handle to the newly constructed peer.
		/// </summary>
		public C1RadialGauge(nint handle)
			: base(handle)
		{ }

		private void Initialize()
		{
		}

		#endregion

		/// <summary>
		/// Gets or sets a <see cref="Boolean"/> value that indicates scaling the gauge to fit
		/// its content.
		/// </summary>
		[Export(AutoScalePropertyName)]
		[Browsable(true)]
		public bool AutoScale
		{
			get
			{
				return (bool)GetValue(AutoScaleProperty);
			}
			set
			{
				SetValue(AutoScaleProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the angle at which the arc starts.
		/// </summary>
		[Export(StartAnglePropertyName)]
		[Browsable(true)]
		public double StartAngle
		{
			get
			{
				return (double)GetValue(StartAngleProperty);
			}
			set
			{
				SetValue(StartAngleProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the angle through which the arc extends.
		/// </summary>
		[Export(SweepAnglePropertyName)]
		[Browsable(true)]
		public double SweepAngle
		{
			get
			{
				return (double)GetValue(SweepAngleProperty);
			}
			set
			{
				SetValue(SweepAngleProperty, value);
			}
		}

		/// <summary>
		/// Fits the arc, value text and limit labels into the view by computing a scale factor and
		/// pan for the render engine.
		/// </summary>
		private void DoAutoScale()
		{
			var orgPt = this.GetRadialCenter();
			var orgRd = this.GetRadialOuter();

			// The bounds start inverted (left at width, right at 0) so the first arc point
			// replaces them; boundsR holds the left edge and boundsL the right edge despite their
			// names.
			var boundsR = this.GetActualWidth();
			var boundsT = this.GetActualHeight();
			var boundsL = 0.0;
			var boundsB = 0.0;

			// Sampling every whole degree of the arc gives the outer bounding box; angles are
			// truncated to int.
			var startAngle = (int)StartAngle;
			var endAngle = (int)(StartAngle + SweepAngle);

			if (startAngle > endAngle)
			{
				var tmp = endAngle;
				endAngle = startAngle;
				startAngle = tmp;
			}

			// Only the outer radius is sampled; the inner edge lies inside that outline.
			for (int angle = startAngle; angle <= endAngle; angle++)
			{
				double rangle = angle * Math.PI / 180;
				var pt = GetPoint(orgPt, rangle, orgRd);

				if (pt.X < boundsR) boundsR = (double)pt.X;
				if (pt.X > boundsL) boundsL = (double)pt.X;
				if (pt.Y < boundsT) boundsT = (double)pt.Y;
				if (pt.Y > boundsB) boundsB = (double)pt.Y;
			}

			var r = new CGRect(boundsR, boundsT, boundsL - boundsR, boundsB - boundsT);

			if (this.ShowText.ShowValue())
			{
				RenderEngine.SetFont(this.ValueFont);
				var size = RenderEngine.MeasureString(this.FormatDecimal(this.Value));
				r = RectEx.Union(r, new CGRect(
					orgPt.X - size.Width / 2, orgPt.Y - size.Height / 2,
					size.Width, size.Height));
			}

			if (this.ShowText.ShowMinMax())
			{
				var orgPtInnerRing = this.GetRadialOuter() * (1 - Thickness);
				var startRadPos = StartAngle * Math.PI / 180;
				var rangeRadPos = SweepAngle * Math.PI / 180;
				// The 10-degree gap puts the limit labels just beyond the arc ends, at mid-ring
				// radius, matching where CalculateMinMaxRect places them.
				var gap = 10 * Math.PI / 180.0;

				RenderEngine.SetFont(this.MinFont);
				RenderEngine.SetFill(this.MinTextColor);
				var text = this.FormatDecimal(this.Min);
				var size = RenderEngine.MeasureString(text);
				var spt = GetPoint(orgPt, startRadPos - gap, (orgRd + orgPtInnerRing) / 2);
				r = RectEx.Union(r, new CGRect(
					spt.X - size.Width / 2, spt.Y - size.Height / 2,
					size.Width, size.Height));

				RenderEngine.SetFont(this.MaxFont);
				RenderEngine.SetFill(this.MaxTextColor);
				text = this.FormatDecimal(this.Max);
				size = RenderEngine.MeasureString(text);
				spt = GetPoint(orgPt, startRadPos + rangeRadPos + gap, (orgRd + orgPtInnerRing) / 2);
				r = RectEx.Union(r, new CGRect(
					spt.X - size.Width / 2, spt.Y - size.Height / 2,
					size.Width, size.Height));
			}

			// The smaller ratio keeps the whole content visible; a 100x50 content box in a 200x200
			// view scales by 2.
			this._scaleFactor = Math.Min(this.GetActualWidth() / (double)r.Width, this.GetActualHeight() / (double)r.Height);

			var df = (double)r.Left + r.Width / 2;
			var de = (double)r.Top + r.Height / 2;

			// The pan moves the scaled content centre onto the view centre.
			this._panX = df * this._scaleFactor - (double)orgPt.X;
			this._panY = de * this._scaleFactor - (double)orgPt.Y;
		}

		/// <summary>
		/// Takes a point in device coordinates of the gauge and returns a value in gauge scale coordinates.
		/// </summary>
		/// <param name="point">The point to be converted.</param>
		/// <returns>Value in scale of the gauge.</returns>
		/// <remarks>
		/// Returns <see cref="double.NaN"/> if the given point is outside of the scale range.
		/// </remarks>
		protected override double GetValueFromPoint(CGPoint point)
		{
			// Undoes the pan and scale applied in DrawGauge so the point lines up with the
			// unscaled arc geometry.
			point = new CGPoint((((double)point.X + this._panX) / this._scaleFactor), (((double)point.Y + this._panY) / this._scaleFactor));

			var center = this.GetRadialCenter();

			var outerRadius = this.GetRadialOuter();
			var innerRadius = this.GetRadialInner();

			var x = (double)(point.X - center.X);
			var y = (double)(point.Y - center.Y);

			// Squared distances are compared, so no square root is needed; points off the ring
			// give NaN.
			var powerDistanceFromCenter = x * x + y * y;
			if (powerDistanceFromCenter > outerRadius * outerRadius || powerDistanceFromCenter < innerRadius * innerRadius)
			{
				// outside of the scale
				return double.NaN;
			}


			// Converts to degrees in 0..360 measured the same way as GetPoint, which subtracts cos
			// and sin from the centre.
			var angleFromCenter = ((Math.PI - Math.Atan2(-y, x)) * 180) / Math.PI;
			// A negative sweep is normalised so startAngle is always the lower bound.
			var startAngle = ((SweepAngle > 0) ? StartAngle : StartAngle + SweepAngle) % 720;
			var endAngle = ((SweepAngle > 0) ? StartAngle + SweepAngle : StartAngle) % 720;
			// Angles below the start are retried one turn later to cover arcs that cross 360.
			if (angleFromCenter < startAngle)
			{
				angleFromCenter += 360;
				if (angleFromCenter < startAngle)
				{
					// Outside the arc, a touch snaps to the nearest limit only when the current
					// value already lies within 10% of it, so a drag past the end holds there.
					if (SweepAngle < 0 && this.Value >= this.Max - (this.Max - this.Min) * 0.1)
					{
						return this.Max;
					}
					if (this.Value <= this.Min + (this.Max - this.Min) * 0.1)
					{
						return this.Min;
					}
					return double.NaN;
				}
			}

			if (angleFromCenter > endAngle && angleFromCenter - 360 >= startAngle)
			{
				angleFromCenter -= 360;
			}

			if (angleFromCenter > endAngle)
			{
				if (this.Value >= this.Max - (this.Max - this.Min) * 0.1)
				{
					return this.Max;
				}
				if (this.Value <= this.Min + (this.Max - this.Min) * 0.1)
				{
					return this.Min;
				}
				return double.NaN;
			}

			// Example: start 0, end 180, touch at 45 degrees gives 0.25 of the range.
			var relative = (angleFromCenter - startAngle) / (endAngle - startAngle);
			if (SweepAngle < 0)
			{
				relative = 1 - relative;
			}
			var value = this.Min + relative * (this.Max - this.Min);

			return MathEx.Between(this.Min, this.Max, value, true);
		}

		/// <summary>
		/// Returns the center point of the gauge based on the device bounds.
		/// </summary>
		protected CGPoint GetRadialCenter()
		{
			return new CGPoint(this.GetActualWidth() / 2, this.GetActualHeight() / 2);
		}

		/// <summary>
		/// Retrieves the radius of the gauge based on the device bounds.
		/// </summary>
		protected float GetRadialOuter()
		{
			return (float)Math.Min(this.GetActualWidth(), this.GetActualHeight()) / 2;
		}

		/// <summary>
		/// Returns the inner radius of the gauge based on the device bounds.
		/// </summary>
		protected float GetRadialInner()
		{
			// The inner radius is rounded and never below 0, so a Thickness above 1 gives a full
			// disc.
			return (float)Math.Max(0, Math.Round(this.GetRadialOuter() * (1 - this.Thickness)));
		}

		private void CalculateMinMaxRect()
		{
			var orgPt = this.GetRadialCenter();
			double orgRadius = this.GetRadialOuter();
			double orgPtInnerRing = this.GetRadialInner();

			var startRadPos = this.StartAngle * Math.PI / 180;
			var rangeRadPos = this.SweepAngle * Math.PI / 180;
			// The gap follows the sweep sign so the labels always sit outside the arc ends.
			var gap = ((this.SweepAngle < 0) ? -10 : 10) * Math.PI / 180.0;

			RenderEngine.SetFont(this.MinFont);
			_textMin = this.FormatDecimal(this.Min);
			var size = RenderEngine.MeasureString(_textMin);
			var pt = GetPoint(orgPt, startRadPos - gap, (orgRadius + orgPtInnerRing) / 2);
			pt.X = pt.X - size.Width / 2;
			pt.Y = pt.Y - size.Height / 2;
			this._textMinRect = new CGRect(pt.X, pt.Y, size.Width, size.Height);

			RenderEngine.SetFont(this.MaxFont);
			_textMax = this.FormatDecimal(this.Max);
			size = RenderEngine.MeasureString(_textMax);
			pt = GetPoint(orgPt, startRadPos + rangeRadPos + gap, (orgRadius + orgPtInnerRing) / 2);
			pt.X = pt.X - size.Width / 2;
			pt.Y = pt.Y - size.Height / 2;
			this._textMaxRect = new CGRect(pt.X, pt.Y, size.Width, size.Height);
		}

		/// <summary>
		/// Draw the min & max values on the gauge.
		/// </summary>
		protected override void DrawMinMaxText()
		{
			var sweepAngle = this.SweepAngle * Math.PI / 180;
			var sweepAngleLimit = 300 * Math.PI / 180;
			// Labels are also drawn whenever the sweep is wider than 300 degrees, even if ShowText
			// leaves out MinMax.
			if (this.ShowText.ShowMinMax() || Math.Abs(sweepAngle) > sweepAngleLimit)
			{
				this.CalculateMinMaxRect();

				// The previous fill is restored afterwards so later drawing is unaffected by the
				// label colours.
				var fill = this.RenderEngine.GetFill();
				// draw min value
				this.RenderEngine.SetFont(this.MinFont);
				this.RenderEngine.SetFill(this.MinTextColor);
				this.RenderEngine.DrawString(this._textMin, new CGPoint(this._textMinRect.Value.Left, this._textMinRect.Value.Top));

				// draw max value
				this.RenderEngine.SetFont(this.MaxFont);
				this.RenderEngine.SetFill(this.MaxTextColor);
				this.RenderEngine.DrawString(this._textMax, new CGPoint(this._textMaxRect.Value.Left, this._textMaxRect.Value.Top));
				this.RenderEngine.SetFill(fill);
			}
		}

		/// <summary>
		/// Get point of a circle given the <paramref name="center"/>, the <paramref name="angle"/> and the <paramref name="radius"/>
		/// </summary>
		/// <param name="center">The center of the circle</param>
		/// <param name="angle">The angle relative to x-axis</param>
		/// <param name="radius">The radius</param>
		/// <returns>The point on the circle.</returns>
		private CGPoint GetPoint(CGPoint center, double angle, double radius)
		{
			// Subtracting cos and sin makes angle 0 point left and positive angles turn up, so the
			// default 0..180 sweep is an upper half arc.
			var x = (double)center.X - radius * Math.Cos(angle);
			var y = (double)center.Y - radius * Math.Sin(angle);
			return new CGPoint(x, y);
		}

		/// <summary>Draw the gauge value text.</summary>
		/// <param name="value">Value of the gauge value to draw.</param>
		protected override void DrawValueText(double value)
		{
			this.CalculateValueRect(value);

			this.RenderEngine.SetFont(this.ValueFont);
			this.RenderEngine.SetFill(this.ValueTextColor);
			this.RenderEngine.DrawString(this._textValue, new CGPoint(this._textValueRect.Value.X, this._textValueRect.Value.Y));
		}

		private void CalculateValueRect()
		{
			this.CalculateValueRect(Value);
		}

		private void CalculateValueRect(double value)
		{
			this._textValue = this.FormatDecimal(value);
			this.RenderEngine.SetFont(this.ValueFont);
			var size = this.RenderEngine.MeasureString(this._textValue);
			// The value text is always centred in the view, whatever the value.
			var x = (double)this.GetActualWidth() / 2 - size.Width / 2;
			var y = (double)this.GetActualHeight() / 2 - size.Height / 2;

			var r = (double)this.GetActualWidth() / 2 + size.Width / 2;
			var b = (double)this.GetActualHeight() / 2 + size.Height / 2;
			this._textValueRect = new CGRect(x, y, r - x, b - y);
		}

		protected internal override void DrawGauge()
		{
			if (this.AutoScale)
			{
				this.DoAutoScale();
				// Pan and scale are applied before base.DrawGauge so everything drawn later uses
				// them.
				RenderEngine.SetPan(-this._panX, (-this._panY));
				RenderEngine.SetScale(_scaleFactor, _scaleFactor);
			}
			base.DrawGauge();
		}

		/// <summary>
		/// Draws the given <paramref name="range"/> segment of the <see cref="C1RadialGauge"/> gauge
		/// with the given <paramref name="value"/> for the pointer.
		/// </summary>
		/// <param name="range">The <see cref="GaugeRange"/> to draw</param>
		/// <param name="value">The <see cref="double"/> value (if any) to include in the <paramref name="range"/> length (for pointer, banding)</param>
		protected override void UpdateRangeElement(GaugeRange range, double value)
		{
			var orgPt = this.GetRadialCenter();
			var orgOuterRadius = this.GetRadialOuter();

			// A range band never grows past the face thickness and is centred within the face
			// ring; for example outer 100, Thickness 0.2 and range 0.5 give a band from 95 down to
			// 85.
			var innerRangeRadius = orgOuterRadius * this.Thickness;
			var rangeThickness = innerRangeRadius * (
				range.Thickness > this.Face.Thickness
				? this.Face.Thickness
				: range.Thickness);

			var outerRangeRadius = orgOuterRadius - (innerRangeRadius - rangeThickness) / 2;

			var innerRangeRadius2 = outerRangeRadius - rangeThickness;

			var orgStartAngle = this.StartAngle;
			var orgRangeAngle = this.SweepAngle;

			// relative position in new angle unit where 0 is start and 1 is end
			var start = this.GetPercent(range.Min); // relative angle
			// The pointer uses value as its end; other ranges are drawn with their own end value.
			var end = this.GetPercent(value); // relative angle

			// real angles
			var startAngle = orgStartAngle + orgRangeAngle * start;
			var rangeAngle = orgRangeAngle * (end - start);

			this.UpdateSegment(range, orgPt, outerRangeRadius, innerRangeRadius2, startAngle, rangeAngle, value);

			if (ReferenceEquals(range, this.Pointer) && this.ShowText.ShowValue())
			{
				// draw the value
				this.DrawValueText(value);
			}
		}

		private void UpdateSegment(GaugeRange range, CGPoint center, double outer, double inner, double start, double sweep, double value)
		{
			// we allow from -inf to +inf for this.SweepAngle however sweep angle should always be in range of -360 (exclude -360) to 360 (exclude 360)
			sweep = MathEx.Between(-359.99, 359.99, sweep, true);

			// A negative sweep is turned into a positive one starting at its far end.
			if (sweep < 0)
			{
				start += sweep;
				sweep *= -1;
			}
			//Convert to radians
			start = start * Math.PI / 180;
			sweep = sweep * Math.PI / 180;

			this.RenderEngine.SetStrokeThickness(range.BorderWidth);
			this.RenderEngine.SetStroke(range.BorderColor);
			this.RenderEngine.SetStrokePattern(range.BorderDashes);
			this.RenderEngine.SetFill(ReferenceEquals(range, this.Pointer) ? this.GetPointerColor(value) : range.Color);

			// Segments are drawn only when SweepAngle is non-zero, so a gauge with zero
			// SweepAngle shows no ranges.
			if (this.SweepAngle != 0)
			{
				this.RenderEngine.DrawDonutSegment(center.X, center.Y, outer, inner, start, sweep);
			}
		}
	}
}
