using System;
using System.ComponentModel;
using System.Linq;
using CoreGraphics;
using UIKit;
using Foundation;
using C1.iOS.Core;

namespace C1.iOS.Gauge
{
	/// <summary>
	/// Represents a linear gauge control.
	/// </summary>
	/// <remarks>
	/// <para><see cref="C1LinearGauge"/> can appear in horizontal or vertical orientation based on <see cref="Direction"/> property value.</para>
	///
	/// <para>A linear gauge is a gauge which indicates some value between the specified <see cref="Min"/>
	/// and <see cref="Max"/> values. For example, a linear gauge can be used to visualize the stock prices
	/// of a company.</para>
	///
	/// <para>All ranges have a thickness value. This value is relative to the size of the linear gauge.
	/// For example, if the thickness of the range is 50%, it means the thickness of the range will 
	/// be 50% of the linear gauge thickness (which depends on the height when its direction is horizontal or 
	/// on the width when the direction is vertical).</para>
	/// 
	/// <para>The following example shows how to configure a <see cref="C1.iOS.Gauge.C1LinearGauge"/> in code.</para>
	/// 
	/// <code language="Cs">
	/// GaugeRange range1 = new GaugeRange() { Min = 10, Max = 20, Color = UIColor.Red };
	/// GaugeRange range2 = new GaugeRange() { Min = 20, Max = 30, Color = UIColor.Yellow };
	/// GaugeRange range3 = new GaugeRange() { Min = 30, Max = 40, Color = UIColor.Green };
	/// C1LinearGauge linearGauge = new C1LinearGauge();
	/// linearGauge.Value = 35;
	/// linearGauge.Direction = LinearGaugeDirection.Right;
	/// linearGauge.Ranges.Add(range1);
	/// linearGauge.Ranges.Add(range2);
	/// linearGauge.Ranges.Add(range3);
	/// </code>
	/// </remarks>
	[Register("C1LinearGauge")]
	[DesignTimeVisible(true)]
	[C1LicensedControl]
	public class C1LinearGauge : C1Gauge
	{
		#region Constants

		/// <summary>
		/// A string representing the Direction property.
		/// </summary>
		public const string DirectionPropertyName = "Direction";

		/// <summary>
		/// Property identifier
		/// </summary>
		public static readonly DependencyProperty DirectionProperty = DependencyPropertyEx.Register<C1LinearGauge, LinearGaugeDirection>(
			p => p.Direction, LinearGaugeDirection.Right,
			null, (g, o, n) =>
			{
				g.OnPropertyChanged(DirectionPropertyName, o, n, true);
			});

		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.iOS.Gauge.C1LinearGauge"/> class.
		/// </summary>
		public C1LinearGauge()
		{
			this.Initialize();
		}

		/// <summary>
		/// Construct a peer for an unmanaged object,
		/// and assign an existing handle to the newly constructed peer.
		/// </summary>
		public C1LinearGauge(nint handle)
			: base(handle)
		{ }

		private void Initialize()
		{
			// The linear gauge starts with no labels, so no space is reserved for text until
			// ShowText is set.
			this.ShowText = GaugeShowText.None;
		}

		#endregion

		/// <summary>
		/// Gets or sets the <see cref="LinearGaugeDirection"/> value that indicates the direction
		/// in which the gauge extends.
		/// </summary>
		/// <remarks>
		/// <para><see cref="Direction"/> provides options for controlling the direction in which the
		/// linear gauge extends.</para>
		/// 
		/// <para>For example, when the direction is set to <see cref="LinearGaugeDirection.Left"/>, the gauge
		/// extends from its minimum value on the right up to its maximum value on the left.</para>
		/// </remarks>
		public LinearGaugeDirection Direction
		{
			get
			{
				return (LinearGaugeDirection)GetValue(DirectionProperty);
			}
			set
			{
				SetValue(DirectionProperty, value);
			}
		}

		/// <summary>
		/// Takes a point in device coordinates of the gauge and returns a value in gauge scale coordinates.
		/// </summary>
		/// <param name="point">The point to be converted.</param>
		/// <returns>Value in scale of the gauge.</returns>
		/// <remarks>
		/// Points outside of the scale are clamped to the scale range.
		/// </remarks>
		protected override double GetValueFromPoint(CGPoint point)
		{
			// The face rect drawn up to Face.Max is the full scale track; touch points are mapped
			// against it.
			var faceRect = this.GetRangeRect(this.Face, this.Face.Max);
			// Clamping the point into the face rect first keeps the relative position within 0..1
			// for every direction.
			point = new CGPoint(
				MathEx.Between((double)faceRect.Left, (double)faceRect.Right, (double)point.X, true),
				MathEx.Between((double)faceRect.Top, (double)faceRect.Bottom, (double)point.Y, true));
			double relative = 0;
			switch (this.Direction)
			{
				// Left and Up measure from the right or bottom edge because the minimum sits on
				// that side.
				case LinearGaugeDirection.Left:
					relative = (double)((faceRect.Right - point.X) / faceRect.Width);
					break;
				case LinearGaugeDirection.Up:
					relative = (double)((faceRect.Bottom - point.Y) / faceRect.Height);
					break;
				case LinearGaugeDirection.Right:
					relative = (double)((point.X - faceRect.Left) / faceRect.Width);
					break;
				case LinearGaugeDirection.Down:
					relative = (double)((point.Y - faceRect.Top) / faceRect.Height);
					break;
			}

			// Example: Min 0, Max 50, relative 0.4 gives 20.
			var value = this.Min + relative * (this.Max - this.Min);

			return MathEx.Between(this.Min, this.Max, value, true);
		}

		/// <summary>
		/// Gets the rect taken by the <paramref name="range"/> within the gauge bounds.
		/// </summary>
		/// <param name="range">The segment of the <see cref="C1LinearGauge"/>.</param>
		/// <param name="value">The value</param>
		/// <returns>The rect.</returns>
		protected virtual CGRect GetRangeRect(GaugeRange range, double value)
		{
			CGSize minSize = new CGSize(), maxSize = new CGSize();

			var wholeRect = new CGRect(0, 0, this.GetActualWidth(), this.GetActualHeight());

			// Min and Max text sizes are measured so the bar can be shortened to leave room at
			// both ends.
			if (this.ShowText.ShowMinMax())
			{
				// reserve space for Min&Max texts
				RenderEngine.SetFont(this.MinFont);
				minSize = RenderEngine.MeasureString(this.FormatDecimal(this.Min));
				RenderEngine.SetFont(this.MaxFont);
				maxSize = RenderEngine.MeasureString(this.FormatDecimal(this.Max));
			}

			if (this.ShowText.ShowValue())
			{
				// reserve space for Value text
				RenderEngine.SetFont(this.ValueFont);
				// The value bubble is a circle of radius half the text diagonal; for 30x20 text
				// that is sqrt(225+100), about 18, added as both width and height.
				var smin = RenderEngine.MeasureString(this.FormatDecimal(this.Min));
				var d = Math.Sqrt((double)(smin.Width * smin.Width / 4 + smin.Height * smin.Height / 4));
				smin.Width = smin.Height = (nfloat)d;
				var smax = RenderEngine.MeasureString(this.FormatDecimal(this.Max));
				d = Math.Sqrt((double)(smax.Width * smax.Width / 4 + smax.Height * smax.Height / 4));
				smax.Width = smax.Height = (nfloat)d;
				maxSize.Width += smax.Width;
				minSize.Width += smin.Width;
				maxSize.Height += smax.Height;
				minSize.Height += smin.Height;
			}

			// Padding is added only when some text was reserved, so a gauge with no labels keeps
			// its full length.
			if (!FloatEx.ApproximateEquals((float)minSize.Width, 0f))
			{
				// add padding
				minSize.Width += 4;
			}

			if (!FloatEx.ApproximateEquals((float)maxSize.Width, 0f))
			{
				// add padding
				maxSize.Width += 4;
			}

			try
			{
				switch (this.Direction)
				{
					case LinearGaugeDirection.Right:
						// Each end loses its text size plus 4 points; the Width line removes both
						// ends at once, so the bar narrows by both sizes plus 8.
						wholeRect.X += minSize.Width + 4;
						wholeRect.Width -= minSize.Width + maxSize.Width + 8;
						// The cross axis is shrunk to Thickness times range.Thickness of the size;
						// for example 100 high with 0.5 and 0.8 leaves 40, centred by inflating
						// -30 on each side.
						RectEx.Inflate(ref wholeRect, 0, (double)(-wholeRect.Height) * (1 - this.Thickness * range.Thickness) / 2);
						break;
					case LinearGaugeDirection.Left:
						wholeRect.X += maxSize.Width + 4;
						wholeRect.Width -= minSize.Width + maxSize.Width + 8;
						RectEx.Inflate(ref wholeRect, 0, (double)(-wholeRect.Height) * (1 - this.Thickness * range.Thickness) / 2);
						break;
					case LinearGaugeDirection.Up:
						wholeRect.Y += maxSize.Height + 4;
						wholeRect.Height -= minSize.Height + maxSize.Height + 8;
						RectEx.Inflate(ref wholeRect, (double)(-wholeRect.Width) * (1 - this.Thickness * range.Thickness) / 2, 0);
						break;
					case LinearGaugeDirection.Down:
						wholeRect.Y += minSize.Height + 4;
						wholeRect.Height -= minSize.Height + maxSize.Height + 8;
						RectEx.Inflate(ref wholeRect, (double)(-wholeRect.Width) * (1 - this.Thickness * range.Thickness) / 2, 0);
						break;
				}

				// Ordering the percents lets a value below range.Min still produce a positive
				// extent.
				float fromPercent = (float)this.GetPercent(range.Min);
				float toPercent = (float)this.GetPercent(value);
				if (toPercent < fromPercent)
				{
					var tmp = fromPercent;
					fromPercent = toPercent;
					toPercent = tmp;
				}

				switch (this.Direction)
				{
					case LinearGaugeDirection.Right:
						wholeRect.X += wholeRect.Width * (nfloat)fromPercent;
						wholeRect.Width *= (nfloat)(toPercent - fromPercent);
						break;
					case LinearGaugeDirection.Left:
						// For Left and Up the scale runs from the far edge back, so the origin is
						// measured from Right or Bottom using the larger percent.
						wholeRect.X = wholeRect.Right - wholeRect.Width * (nfloat)toPercent;
						wholeRect.Width *= (nfloat)(toPercent - fromPercent);
						break;
					case LinearGaugeDirection.Up:
						wholeRect.Y = wholeRect.Bottom - wholeRect.Height * (nfloat)toPercent;
						wholeRect.Height *= (nfloat)(toPercent - fromPercent);
						break;
					case LinearGaugeDirection.Down:
						wholeRect.Y += wholeRect.Height * (nfloat)fromPercent;
						wholeRect.Height *= (nfloat)(toPercent - fromPercent);
						break;
				}
			}
			catch (ArgumentException)
			{
				return default(CGRect);
			}

			return wholeRect;
		}

		/// <summary>
		/// Draw the min & max values on the gauge.
		/// </summary>
		protected override void DrawMinMaxText()
		{
			if (!this.ShowText.ShowMinMax())
			{
				return;
			}
			// The label rects are rebuilt on every draw so they follow the current size, fonts and
			// limits.
			this.CalculateMinMaxRect();

			// draw min value
			this.RenderEngine.SetFont(this.MinFont);
			this.RenderEngine.SetFill(this.MinTextColor);
			this.RenderEngine.DrawString(this._textMin, new CGPoint(this._textMinRect.Value.Left, this._textMinRect.Value.Top));

			// draw max value
			this.RenderEngine.SetFont(this.MaxFont);
			this.RenderEngine.SetFill(this.MaxTextColor);
			this.RenderEngine.DrawString(this._textMax, new CGPoint(this._textMaxRect.Value.Left, this._textMaxRect.Value.Top));
		}

		private void CalculateMinMaxRect()
		{
			var faceRect = this.GetRangeRect(this.Face, this.Face.Max);
			double minX = 0d, minY = 0d, maxX = 0d, maxY = 0d;

			this._textMin = this.FormatDecimal(this.Min);
			this._textMax = this.FormatDecimal(this.Max);

			this.RenderEngine.SetFont(this.MinFont);
			var minSize = this.RenderEngine.MeasureString(this._textMin);

			this.RenderEngine.SetFont(this.MaxFont);
			var maxSize = this.RenderEngine.MeasureString(this._textMax);

			CGSize valueSizeMin = new CGSize(), valueSizeMax = new CGSize();
			if (this.ShowText.ShowValue())
			{
				// reserve space for Value text
				this.RenderEngine.SetFont(this.ValueFont);
				valueSizeMin = this.RenderEngine.MeasureString(this.FormatDecimal(this.Min));
				var d = Math.Sqrt((double)(valueSizeMin.Width * valueSizeMin.Width / 4 + valueSizeMin.Height * valueSizeMin.Height / 4));
				valueSizeMin.Width = valueSizeMin.Height = (nfloat)d;
				valueSizeMax = this.RenderEngine.MeasureString(this.FormatDecimal(this.Max));
				d = Math.Sqrt((double)(valueSizeMax.Width * valueSizeMax.Width / 4 + valueSizeMax.Height * valueSizeMax.Height / 4));
				valueSizeMax.Width = valueSizeMax.Height = (nfloat)d;
			}

			switch (this.Direction)
			{
				case LinearGaugeDirection.Right:
					// Labels sit 2 points outside the face, past the space kept for the value
					// bubble, and are centred on the cross axis.
					minX = faceRect.Left - minSize.Width - 2 - valueSizeMin.Width;
					minY = faceRect.Top + faceRect.Height / 2 - minSize.Height / 2;
					maxX = faceRect.Right + 2 + valueSizeMax.Width;
					maxY = faceRect.Top + faceRect.Height / 2 - maxSize.Height / 2;
					break;
				case LinearGaugeDirection.Left:
					minX = faceRect.Right + 2 + valueSizeMin.Width;
					minY = faceRect.Top + faceRect.Height / 2 - minSize.Height / 2;
					maxX = faceRect.Left - maxSize.Width - 2 - valueSizeMax.Width;
					maxY = faceRect.Top + faceRect.Height / 2 - maxSize.Height / 2;
					break;
				case LinearGaugeDirection.Up:
					minX = faceRect.Left + faceRect.Width / 2 - minSize.Width / 2;
					// Vertical directions place the labels above or below the face, so the value
					// bubble's height is used in place of its width.
					minY = faceRect.Bottom + 2 + valueSizeMin.Height;
					maxX = faceRect.Left + faceRect.Width / 2 - maxSize.Width / 2;
					maxY = faceRect.Top - maxSize.Height - 2 - valueSizeMax.Height;
					break;
				case LinearGaugeDirection.Down:
					minX = faceRect.Left + faceRect.Width / 2 - minSize.Width / 2;
					minY = faceRect.Top - minSize.Height - 2 - valueSizeMin.Height;
					maxX = faceRect.Left + faceRect.Width / 2 - maxSize.Width / 2;
					maxY = faceRect.Bottom + 2 + valueSizeMax.Height;
					break;
			}

			this._textMinRect = new CGRect(minX, minY, minSize.Width, minSize.Height);
			this._textMaxRect = new CGRect(maxX, maxY, maxSize.Width, maxSize.Height);
		}

		/// <summary>Draw the gauge value text.</summary>
		/// <param name="value">Value of the gauge value to draw.</param>
		protected override void DrawValueText(double value)
		{
			// A NaN value has no position on the scale, so no bubble or text is drawn.
			if (double.IsNaN(value))
			{
				return;
			}

			this.CalculateValueRect(value);
			var r = this._textValueRect.Value;
			// The circle uses half the text diagonal as its radius, so it covers the text
			// rectangle's corners.
			var radius = Math.Sqrt((double)(r.Width * r.Width / 4 + r.Height * r.Height / 4));

			this.RenderEngine.SetStrokeThickness(0);
			// The bubble takes the pointer colour for this value; the text colour is applied
			// afterwards.
			this.RenderEngine.SetFill(this.GetPointerColor(value));

			this.RenderEngine.DrawEllipse((double)(r.X + r.Width / 2), (double)(r.Y + r.Height / 2), radius, radius);

			this.RenderEngine.SetFont(this.ValueFont);
			this.RenderEngine.SetFill(this.ValueTextColor);

			this.RenderEngine.DrawString(this._textValue, new CGPoint(r.X, r.Y));
		}

		private void CalculateValueRect()
		{
			this.CalculateValueRect(this.Value);
		}

		private void CalculateValueRect(double value)
		{
			var rng = this.GetRangeRect(this.Pointer, value);

			// The centre of the pointer rect is the start; the axis along the bar is then moved to
			// the pointer tip.
			double x = rng.Left + rng.Width / 2, y = rng.Top + rng.Height / 2;
			switch (this.Direction)
			{
				case LinearGaugeDirection.Left:
					// When value is not above Pointer.Min the pointer extends the other way, so
					// the opposite edge is its tip.
					x = value > this.Pointer.Min ? rng.Left : rng.Right;
					break;
				case LinearGaugeDirection.Up:
					y = value > this.Pointer.Min ? rng.Top : rng.Bottom;
					break;
				case LinearGaugeDirection.Right:
					x = value > this.Pointer.Min ? rng.Right : rng.Left;
					break;
				case LinearGaugeDirection.Down:
					y = value > this.Pointer.Min ? rng.Bottom : rng.Top;
					break;
			}
			this._textValue = this.FormatDecimal(value);
			this.RenderEngine.SetFont(this.ValueFont);
			var size = this.RenderEngine.MeasureString(this._textValue);
			this._textValueRect = new CGRect(x - size.Width / 2, y - size.Height / 2, size.Width, size.Height);
		}

		/// <summary>
		/// Draws the given <paramref name="range"/> segment of the <see cref="C1LinearGauge"/> gauge
		/// with the given <paramref name="value"/> for the pointer.
		/// </summary>
		/// <param name="range">The <see cref="GaugeRange"/> to draw</param>
		/// <param name="value">The <see cref="double"/> value (if any) to include in the <paramref name="range"/> length (for pointer, banding)</param>
		protected override void UpdateRangeElement(GaugeRange range, double value)
		{
			var r = this.GetRangeRect(range, value);
			var color = ReferenceEquals(range, this.Pointer) ? this.GetPointerColor(value) : range.Color;

			// The stroke is centred on the rect edge, so twice BorderWidth gives BorderWidth of
			// visible border around the fill.
			this.RenderEngine.SetStrokeThickness(range.BorderWidth * 2);
			this.RenderEngine.SetStroke(range.BorderColor);
			this.RenderEngine.SetStrokePattern(range.BorderDashes);
			this.RenderEngine.SetFill(color);

			this.RenderEngine.DrawRect(r.Left, r.Top, r.Width, r.Height);

			// Value text is drawn only after the pointer so the bubble lies on top of it.
			if (ReferenceEquals(range, this.Pointer) && this.ShowText.ShowValue())
			{
				this.DrawValueText(value);
			}
		}
		
		/// <summary>
		/// Converts a <see cref="GaugeRange"/> to device coordinates of the linear gauge.
		/// </summary>
		/// <param name="rng">The <see cref="GaugeRange"/> to be converted.</param>
		/// <returns>Returns the rect corresponding to the given <paramref name="rng"/>.</returns>
		public CGRect GetRangeRect(GaugeRange rng)
		{
			return this.GetRangeRect(rng, rng.Max);
		}
	}
}
