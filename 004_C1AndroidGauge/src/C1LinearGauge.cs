/*
 * Implements two Android gauge controls on top of C1Gauge: a straight bar (C1LinearGauge) and an
 * arc (C1RadialGauge). Both work out their geometry from the view's actual size, Min, Max,
 * Thickness and the ShowText flags. Render precomputes the text rectangles and, for the radial
 * gauge, an auto-scale factor and pan, then invalidates the view. The UpdateRangeElement,
 * DrawMinMaxText and DrawValueText overrides draw each range, the pointer and the labels.
 * GetValueFromPoint maps a touch back to a value. The _text* fields are filled by the Calculate*
 * helpers and read by the Draw* methods, so the calculation has to run before the drawing.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

using C1.Android.Core;
using Math = System.Math;

using Android.Content.Res;

using System.Reflection;
using System.Linq.Expressions;
using System.Linq;

namespace C1.Android.Gauge
{
	/// <summary>
	/// The All flag turns on both checks below, and None turns on neither.
	/// </summary>
	internal static class GaugeShowTextEx
	{
		public static bool ShowMinMax(this GaugeShowText showText)
		{
			return showText == GaugeShowText.MinMax || showText == GaugeShowText.All;
		}

		public static bool ShowValue(this GaugeShowText showText)
		{
			return showText == GaugeShowText.Value || showText == GaugeShowText.All;
		}
	}

	/// <summary>
	/// The C1LinearGauge control is a flat rectangular bar that displays the measured value as an increasingly filled portion of a bar.
	/// </summary>
	[C1LicensedControl]
	public class C1LinearGauge : C1Gauge
	{
		/// <summary>
		/// The direction of the linear gauge.  Possible values include: Left, Right, Up, Down.
		/// </summary>
		public LinearGaugeDirection Direction
		{
			get { return (LinearGaugeDirection)GetValue(DirectionProperty); }
			set { SetValue(DirectionProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Direction"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DirectionProperty = DependencyPropertyEx.Register(
			nameof(Direction),
			LinearGaugeDirection.Right,
			(C1LinearGauge g, LinearGaugeDirection o, LinearGaugeDirection n) => g.OnPropertyChanged(nameof(Direction), o, n));

		/// <summary>
		/// Identifies the <see cref="Direction"/> property name.
		/// </summary>
		public const string DirectionPropertyName = "Direction";

		/// <summary>
		/// Creates an instance of the C1LinearGauge control.
		/// </summary>
		public C1LinearGauge(Context context) : this(context, null)
		{
		}
		/// <summary>
		/// Creates an instance of the C1LinearGauge control.
		/// </summary>
		public C1LinearGauge(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			// ShowText is set to None before the XML attributes are read, so a gauge created from
			// a layout starts with no text.
			Initialize();

			// Puts this view on a software layer, so Android does not draw it with hardware
			// acceleration.
			SetLayerType(LayerType.Software, null);

			if (attrs != null)
			{
				// Styled attributes must be recycled once read; the finally block runs Recycle
				// even if reading throws.
				var a = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.C1LinearGauge, 0, 0);
				try
				{
					// An absent attribute falls back to Right, which is also the property's
					// registered default.
					this.Direction = (LinearGaugeDirection)a.GetInt(Resource.Styleable.C1LinearGauge_c1_linearGaugeDirection, (int)LinearGaugeDirection.Right);
				}
				finally
				{
					a.Recycle();
				}
			}
		}

		private void Initialize()
		{
			ShowText = GaugeShowText.None; // Linear Gauge not support ShowText in design time
		}

		// Get value from coordinate
		protected override double GetValueFromPoint(C1Point point)
		{
			// The Face range drawn up to Face.Max is the whole track. Clamping the point into it
			// makes a drag beyond either end saturate at Min or Max.
			var rectMax = GetRangeRect(Face, Face.Max);
			point = new C1Point(
				MathEx.Between(rectMax.Left, rectMax.Right, point.X, true),
				MathEx.Between(rectMax.Top, rectMax.Bottom, point.Y, true));

			double percent = 0;
			// The fraction is measured from the Min end, which depends on direction. Example:
			// Direction Right, track X from 100 to 300, point X 150 gives 0.25, and with Min 0 and
			// Max 100 that yields 25.
			switch (Direction)
			{
				case LinearGaugeDirection.Left:
					percent = (rectMax.Right - point.X) / rectMax.Width;
					break;
				case LinearGaugeDirection.Up:
					percent = (rectMax.Bottom - point.Y) / rectMax.Height;
					break;
				case LinearGaugeDirection.Right:
					percent = (point.X - rectMax.Left) / rectMax.Width;
					break;
				case LinearGaugeDirection.Down:
					percent = (point.Y - rectMax.Top) / rectMax.Height;
					break;
			}
			var value = Min + percent * (Max - Min);
			// The clamp keeps the result inside Min..Max after the floating-point arithmetic.
			return MathEx.Between(Min, Max, value, true);
		}

		// Rect for Renage or Pointer
		protected virtual C1Rect GetRangeRect(GaugeRange range, double value)
		{
			// These sizes reserve room at each end of the track for labels; with no text shown
			// they stay empty and the track fills the view.
			C1Size textMinSize = new C1Size(), textMaxSize = new C1Size();
			var rect = new C1Rect(0, 0, this.GetActualWidth(), this.GetActualHeight());
			if (ShowText.ShowMinMax())
			{
				RenderEngine.SetFont(MinFont);
				textMinSize = RenderEngine.MeasureString(FormatDecimal(Min));
				RenderEngine.SetFont(MaxFont);
				textMaxSize = RenderEngine.MeasureString(FormatDecimal(Max));
			}

			if (ShowText.ShowValue())
			{
				RenderEngine.SetFont(ValueFont);
				var textValueMinSize = RenderEngine.MeasureString(FormatDecimal(Min));
				// The value bubble is reserved as a square whose side is half the diagonal of the
				// text box, the same figure DrawValueText uses for its circle. Example: text 30 by
				// 40 gives sqrt(225 + 400) = 25.
				double textValueMinDiamater = Math.Sqrt(textValueMinSize.Width * textValueMinSize.Width / 4 + textValueMinSize.Height * textValueMinSize.Height / 4);
				textValueMinSize.Width = textValueMinSize.Height = (float)textValueMinDiamater;
				var textValueMaxSize = RenderEngine.MeasureString(FormatDecimal(Max));
				double textValueMaxDiamater = Math.Sqrt(textValueMaxSize.Width * textValueMaxSize.Width / 4 + textValueMaxSize.Height * textValueMaxSize.Height / 4);
				textValueMaxSize.Width = textValueMaxSize.Height = (float)textValueMaxDiamater;

				// Width and height are both increased because the direction, chosen later, decides
				// which one is actually used.
				textMaxSize.Width += textValueMaxSize.Width;
				textMinSize.Width += textValueMinSize.Width;

				textMaxSize.Height += textValueMaxSize.Height;
				textMinSize.Height += textValueMinSize.Height;
			}

			// The 4-pixel gap is added only at an end that carries text.
			if (!FloatEx.ApproximateEquals((float)textMinSize.Width, 0))
			{
				textMinSize.Width += 4;
			}

			if (!FloatEx.ApproximateEquals((float)textMaxSize.Width, 0))
			{
				textMaxSize.Width += 4;
			}

			try
			{
				// Along the axis the track loses both text sizes plus 8 (4 per side). Right and
				// Down put the min text first, Left and Up put the max text first. Across the
				// axis, a negative Inflate centres the bar at Thickness * range.Thickness of the
				// full size. Example: height 80, Thickness 0.5 and range.Thickness 1 inflate by
				// -20 per side, leaving 40.
				switch (Direction)
				{
					case LinearGaugeDirection.Right:
						rect.X += textMinSize.Width + 4;
						rect.Width -= textMinSize.Width + textMaxSize.Width + 8;

						RectEx.Inflate(ref rect, 0, -rect.Height * (1 - Thickness * range.Thickness) / 2);
						break;
					case LinearGaugeDirection.Left:
						rect.X += textMaxSize.Width + 4;
						rect.Width -= textMinSize.Width + textMaxSize.Width + 8;
						RectEx.Inflate(ref rect, 0, -rect.Height * (1 - Thickness * range.Thickness) / 2);
						break;
					case LinearGaugeDirection.Up:
						rect.Y += textMaxSize.Height + 4;
						rect.Height -= textMinSize.Height + textMaxSize.Height + 8;
						RectEx.Inflate(ref rect, -rect.Width * (1 - Thickness * range.Thickness) / 2, 0);
						break;
					case LinearGaugeDirection.Down:
						rect.Y += textMinSize.Height + 4;
						rect.Height -= textMinSize.Height + textMaxSize.Height + 8;
						RectEx.Inflate(ref rect, -rect.Width * (1 - Thickness * range.Thickness) / 2, 0);
						break;
				}

				// calculate range and pointer rect
				var percentStart = (float)GetPercent(range.Min);
				var percentEnd = (float)GetPercent(value);

				if (percentEnd < percentStart)
				{
					var tmp = percentStart;
					percentStart = percentEnd;
					percentEnd = tmp;
				}

				// Left and Up grow toward smaller coordinates, so their rectangles are measured
				// back from the Right or Bottom edge.
				switch (Direction)
				{
					case LinearGaugeDirection.Right:
						rect.X = rect.X + (rect.Width * percentStart);
						rect.Width = rect.Width * (percentEnd - percentStart);
						break;
					case LinearGaugeDirection.Left:
						rect.X = rect.Right - (rect.Width * percentEnd);
						rect.Width = rect.Width * (percentEnd - percentStart);
						break;
					case LinearGaugeDirection.Up:
						rect.Y = rect.Bottom - (rect.Height * percentEnd);
						rect.Height = rect.Height * (percentEnd - percentStart);
						break;
					case LinearGaugeDirection.Down:
						rect.Y = rect.Y + (rect.Height * percentStart);
						rect.Height = rect.Height * (percentEnd - percentStart);
						break;
				}

				return rect;
			}
			catch (ArgumentException ex)
			{
				// An ArgumentException raised while building the rectangle is written to the
				// trace, and an empty rectangle is returned instead.
				System.Diagnostics.Trace.WriteLine(ex.Message);
			}
			return new C1Rect();
		}

		// Draw Min and Max text
		protected override void DrawMinMaxText()
		{
			// Uses _textMinRect and _textMaxRect as left by CalculateMinMaxRect, which Render
			// calls only when ShowMinMax holds.
			if (!ShowText.ShowMinMax())
			{
				return;
			}
			RenderEngine.SetFont(MinFont);
			RenderEngine.SetFill(MinTextColor);
			RenderEngine.DrawString(_textMin, new C1Point(_textMinRect.Value.Left, _textMinRect.Value.Top));
			RenderEngine.SetFont(MaxFont);
			RenderEngine.SetFill(MaxTextColor);
			RenderEngine.DrawString(_textMax, new C1Point(_textMaxRect.Value.Left, _textMaxRect.Value.Top));
		}

		// Calculate Min and Max text rectangle, only calculate when set a different value
		private void CalculateMinMaxRect()
		{
			// Labels sit just outside the ends of the full track, separated by a 2-pixel gap plus
			// the value-bubble size. They are centred across the bar.
			var rect = GetRangeRect(Face, Face.Max);

			var minRectLeft = 0.0;
			var minRectTop = 0.0;

			var maxRectLeft = 0.0;
			var maxRectTop = 0.0;

			_textMin = FormatDecimal(Min);
			_textMax = FormatDecimal(Max);

			RenderEngine.SetFont(MinFont);
			var textMinSize = RenderEngine.MeasureString(_textMin);
			RenderEngine.SetFont(MaxFont);
			var textMaxSize = RenderEngine.MeasureString(_textMax);

			C1Size textValueMinSize = new C1Size(), textValueMaxSize = new C1Size();
			if (ShowText.ShowValue())
			{
				RenderEngine.SetFont(ValueFont);
				textValueMinSize = RenderEngine.MeasureString(FormatDecimal(Min));
				var textValueMinDiamater = Math.Sqrt(textValueMinSize.Width * textValueMinSize.Width / 4 + textValueMinSize.Height * textValueMinSize.Height / 4);
				textValueMinSize.Width = textValueMinSize.Height = (float)textValueMinDiamater;
				textValueMaxSize = RenderEngine.MeasureString(FormatDecimal(Max));
				var textValueMaxDiamater = Math.Sqrt(textValueMaxSize.Width * textValueMaxSize.Width / 4 + textValueMaxSize.Height * textValueMaxSize.Height / 4);
				textValueMaxSize.Width = textValueMaxSize.Height = (float)textValueMaxDiamater;
			}

			// Example, Direction Right with no value text: track Left 50 and min text width 20
			// place the min label at 50 - 20 - 2 = 28.
			switch (Direction)
			{
				case LinearGaugeDirection.Right:
					minRectLeft = rect.Left - textMinSize.Width - 2 - textValueMinSize.Width;
					minRectTop = rect.Top + rect.Height / 2 - textMinSize.Height / 2;

					maxRectLeft = rect.Right + 2 + textValueMaxSize.Width;
					maxRectTop = rect.Top + rect.Height / 2 - textMaxSize.Height / 2;
					break;
				case LinearGaugeDirection.Left:
					minRectLeft = rect.Right + 2 + textValueMinSize.Width;
					minRectTop = rect.Top + rect.Height / 2 - textMinSize.Height / 2;

					maxRectLeft = rect.Left - textMaxSize.Width - 2 - textValueMaxSize.Width;
					maxRectTop = rect.Top + rect.Height / 2 - textMaxSize.Height / 2;
					break;
				case LinearGaugeDirection.Up:
					minRectLeft = rect.Left + rect.Width / 2 - textMinSize.Width / 2;
					minRectTop = rect.Bottom + 2 + textValueMinSize.Height;

					maxRectLeft = rect.Left + rect.Width / 2 - textMaxSize.Width / 2;
					maxRectTop = rect.Top - textMaxSize.Height - 2 - textValueMaxSize.Height;
					break;
				case LinearGaugeDirection.Down:
					minRectLeft = rect.Left + rect.Width / 2 - textMinSize.Width / 2;
					minRectTop = rect.Top - textMinSize.Height - 2 - textValueMinSize.Height;

					maxRectLeft = rect.Left + rect.Width / 2 - textMaxSize.Width / 2;
					maxRectTop = rect.Bottom + 2 + textValueMaxSize.Height;
					break;
			}

			_textMinRect = new C1Rect(minRectLeft, minRectTop, textMinSize.Width, textMinSize.Height);
			_textMaxRect = new C1Rect(maxRectLeft, maxRectTop, textMaxSize.Width, textMaxSize.Height);
		}

		// Draw value text
		protected override void DrawValueText(double value)
		{
			// A NaN value draws neither bubble nor text.
			if (double.IsNaN(value))
			{
				return;
			}
			// The rectangle is recomputed on every draw. A circle in the pointer's colour is drawn
			// centred on it, using the half-diagonal as its size, and the text goes on top.
			CalculateValueRect(value);
			var rect = _textValueRect.Value;
			var diameter = Math.Sqrt(rect.Width * rect.Width / 4 + rect.Height * rect.Height / 4);
			RenderEngine.SetStrokeThickness(0);
			RenderEngine.SetFill(GetPointerColor(value));
			RenderEngine.DrawEllipse(rect.X + rect.Width / 2, rect.Y + rect.Height / 2, diameter, diameter);
			RenderEngine.SetFont(ValueFont);
			RenderEngine.SetFill(ValueTextColor);
			RenderEngine.DrawString(_textValue, new C1Point(rect.X, rect.Y));
		}

		// Calculate value rectangle, only calculate when set a different value
		private void CalculateValueRect()
		{
			CalculateValueRect(Value);
		}

		// Calculate value rectangle, only calculate when set a different value
		private void CalculateValueRect(double value)
		{
			// The rectangle spans Pointer.Min to the value, and the label is anchored at its
			// moving end. For Right, a value above Pointer.Min uses the right edge; otherwise the
			// rectangle was swapped and the left edge is the moving end.
			var rect = GetRangeRect(Pointer, value);
			var centerX = rect.Left + rect.Width / 2;
			var centerY = rect.Top + rect.Height / 2;

			switch (Direction)
			{
				case LinearGaugeDirection.Left:
					centerX = value > Pointer.Min ? rect.Left : rect.Right;
					break;
				case LinearGaugeDirection.Up:
					centerY = value > Pointer.Min ? rect.Top : rect.Bottom;
					break;
				case LinearGaugeDirection.Right:
					centerX = value > Pointer.Min ? rect.Right : rect.Left;
					break;
				case LinearGaugeDirection.Down:
					centerY = value > Pointer.Min ? rect.Bottom : rect.Top;
					break;
			}

			_textValue = FormatDecimal(value);
			RenderEngine.SetFont(ValueFont);
			var textSize = RenderEngine.MeasureString(_textValue);
			// The text box is centred on that anchor point.
			_textValueRect = new C1Rect(centerX - textSize.Width / 2, centerY - textSize.Height / 2, textSize.Width, textSize.Height);
		}

		// Draw Range and Pointer
		protected override void UpdateRangeElement(GaugeRange range, double value)
		{
			var rect = GetRangeRect(range, value);
			// The pointer's fill comes from GetPointerColor for the current value; every other
			// range uses its fixed Color.
			var fill = range == Pointer ? GetPointerColor(value) : range.Color;
			RenderEngine.SetStrokeThickness(range.BorderWidth * 2);
			RenderEngine.SetStroke(range.BorderColor);
			RenderEngine.SetStrokePattern(range.BorderDashes);
			RenderEngine.SetFill(fill);
			RenderEngine.DrawRect(rect.Left, rect.Top, rect.Width, rect.Height);

			// The value text is drawn after the pointer bar so it lies on top of it.
			if (range == Pointer && ShowText.ShowValue())
			{
				this.DrawValueText(value);
			}
		}

		/// <summary>
		/// Measures the range over its whole span, from its Min to its Max.
		/// </summary>
		public C1Rect GetRangeRect(GaugeRange rng)
		{
			return GetRangeRect(rng, rng.Max);
		}

		/// <summary>
		/// 80 dimension units are converted to pixels once, when the class is first used.
		/// </summary>
		private static readonly int DefaultLinearSize = (int)Math.Round(Core.RenderEngine.GetDimensionSize(80));

		/// <summary>
		/// Exactly returns specSize, and AtMost caps the default at specSize. Unspecified reuses
		/// the current Width if one is set. In landscape, a horizontal gauge gets the default size
		/// and a vertical one gets Width. In portrait, only the width of a horizontal gauge reuses
		/// Width.
		/// </summary>
		protected override int MeasureControlSize(MeasureSpecMode mode, int specSize, bool isWidth)
		{
			int size;
			var isHorizontalDirection = this.Direction.IsHorizontal();
			if (mode == MeasureSpecMode.Exactly)
			{
				size = specSize;
			}
			else if (mode == MeasureSpecMode.AtMost)
			{
				size = Math.Min(DefaultLinearSize, specSize);
			}
			else
			{
				if (Width > 0)
				{
					if (DeviceEx.DeviceOrientation == Core.DeviceOrientation.Landscape)
					{
						size = this.Direction.IsHorizontal() ? DefaultLinearSize : Width;
					}
					else
					{
						size = this.Direction.IsHorizontal() && isWidth ? Width : DefaultLinearSize;
					}
				}
				else
				{
					size = DefaultLinearSize;
				}
			}

			return size;
		}

		protected override void Render(bool refreshAll)
		{
			// Does nothing until RefreshImmediately is set and a RenderEngine exists. Text
			// rectangles are refreshed before Invalidate so the next draw sees current values.
			if (this.RefreshImmediately && this.RenderEngine != null)
			{
				if (ShowText.ShowMinMax())
				{
					CalculateMinMaxRect();
				}

				if (ShowText.ShowValue())
				{
					CalculateValueRect();
				}

				if (refreshAll)
				{
					this.Invalidate();
				}
			}
		}
	}

	/// <summary>
	/// Left and Right count as horizontal; Up and Down do not.
	/// </summary>
	internal static class LinearGaugeDirectionEx
	{
		public static bool IsHorizontal(this LinearGaugeDirection direction)
		{
			return direction == LinearGaugeDirection.Left || direction == LinearGaugeDirection.Right;
		}
	}

	/// <summary>
	/// The C1RadialGauge control is a flat radial bar that displays the measured value as an increasingly filled portion of ball.
	/// </summary>
	[C1LicensedControl]
	public class C1RadialGauge : C1Gauge
	{
		/// <summary>
		/// Gets or sets whether the gauge automatically calculated to scale, in order to it is drawn to the maximum size depending on the range of displayed elements.
		/// </summary>
		public bool AutoScale
		{
			get { return (bool)GetValue(AutoScaleProperty); }
			set { SetValue(AutoScaleProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="AutoScale"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AutoScaleProperty = DependencyPropertyEx.Register(
			nameof(AutoScale), 
			false, 
			(C1RadialGauge g, bool o, bool n) => g.OnPropertyChanged(nameof(AutoScale), o, n));

		/// <summary>
		/// Identifies the <see cref="AutoScale"/> property name.
		/// </summary>
		public const string AutoScalePropertyName = "AutoScale";
		/// <summary>
		/// Gets or sets the default value for the AutoScale property.
		/// </summary>
		public const bool DefaultAutoScale = false;

		/// <summary>
		/// Gets or sets the start angle of the range on the radial gauge, in degrees.
		/// </summary>
		public double StartAngle
		{
			get { return (double)GetValue(StartAngleProperty); }
			set { SetValue(StartAngleProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="StartAngle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StartAngleProperty = DependencyPropertyEx.Register(
			nameof(StartAngle),
			0d,
			(C1RadialGauge g, double o, double n) => g.OnPropertyChanged(nameof(StartAngle), o, n));

		/// <summary>
		/// Identifies the <see cref="StartAngle"/> property name.
		/// </summary>
		public const string StartAnglePropertyName = "StartAngle";
		/// <summary>
		/// Identifies the default value for the <see cref="StartAngle"/> property.
		/// </summary>
		public const double DefaultStartAngle = 0;

		/// <summary>
		/// Gets or sets the sweep angle of the range of the radial gauge, in degrees. Valid values range from -360 to 360 degrees.
		/// </summary>
		public double SweepAngle
		{
			get { return (double)GetValue(SweepAngleProperty); }
			set { SetValue(SweepAngleProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="SweepAngle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SweepAngleProperty = DependencyPropertyEx.Register(
			nameof(SweepAngle),
			DefaultSweepAngle,
			(C1RadialGauge g, double o, double n) => g.OnPropertyChanged(nameof(SweepAngle), o, n));

		/// <summary>
		/// Identifies the <see cref="SweepAngle"/> property name.
		/// </summary>
		public const string SweepAnglePropertyName = "SweepAngle";
		/// <summary>
		/// Identifies the default value for the <see cref="SweepAngle"/> property.
		/// </summary>
		public const double DefaultSweepAngle = 180;

		/// <summary>
		/// Gets or sets whether the gauge uses clock-wise positive angles.
		/// </summary>
		public bool IsReversed
		{
			get { return (bool)GetValue(IsReversedProperty); }
			set { SetValue(IsReversedProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="IsReversed"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsReversedProperty = DependencyPropertyEx.Register(
			nameof(IsReversed),
			false,
			(C1RadialGauge g, bool o, bool n) => g.OnPropertyChanged(nameof(IsReversed), o, n));

		/// <summary>
		/// Identifies the <see cref="IsReversed"/> property name.
		/// </summary>
		public const string IsReversedPropertyName = "IsReversed";

		/// <summary>
		/// Creates an instance of the C1RadialGauge control.
		/// </summary>
		public C1RadialGauge(Context context) : this(context, null)
		{
		}
		/// <summary>
		/// Creates an instance of the C1RadialGauge control.
		/// </summary>
		public C1RadialGauge(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();

			if (attrs != null)
			{
				var a = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.C1RadialGauge, 0, 0);
				try
				{
					// The fallbacks false, 0 and 180 match the defaults registered for these
					// properties.
					AutoScale = a.GetBoolean(Resource.Styleable.C1RadialGauge_c1_autoScale, false);
					StartAngle = a.GetFloat(Resource.Styleable.C1RadialGauge_c1_startAngle, 0);
					SweepAngle = a.GetFloat(Resource.Styleable.C1RadialGauge_c1_sweepAngle, 180);
				}
				finally
				{
					a.Recycle();
				}
			}
		}

		protected System.Collections.Generic.IDictionary<GaugeRange, global::Android.Graphics.Path> _rangePathes = new System.Collections.Generic.Dictionary<GaugeRange, global::Android.Graphics.Path>();
		/// <summary>
		/// DoAutoScale sets these three fields when AutoScale is on, and Render resets them to
		/// scale 1 with no pan when it is off. DrawGauge and GetValueFromPoint both read them.
		/// </summary>
		private double _scaleFactor = 1;
		private double _panX, _panY;

		private void Initialize()
		{

		}

		/// <summary>
		/// Samples the outer circle at each whole degree from the start to the end angle to bound
		/// the arc. It then adds the centred value text and the min/max labels, takes the largest
		/// scale that fits the view, and pans the box's centre onto the view centre. Example: 200
		/// by 200 view, Start 0, Sweep 180 gives a box 200 wide and 100 high, so the scale is 1 and
		/// _panY is 50 - 100 = -50.
		/// </summary>
		private void DoAutoScale()
		{
			var center = this.GetCenterPoint();
			var outer = GetRadialOuter();

			var left = (double)this.GetActualWidth();
			var right = 0.0;
			var top = (double)this.GetActualHeight();
			var bottom = 0.0;

			// Angles are truncated to whole degrees and swapped so the loop runs upward when the
			// sweep is negative.
			int start = (int)StartAngle, end = (int)(StartAngle + SweepAngle);
			if (start > end)
			{
				var temp = end;
				end = start;
				start = temp;
			}

			for (int i = start; i <= end; i++)
			{
				// DefaultSweepAngle is 180, so i * PI / 180 converts degrees to radians.
				var angle = i * Math.PI / DefaultSweepAngle;
				var pt = GetPoint(center, angle, outer);
				if (pt.X < left)
				{
					left = pt.X;
				}

				if (pt.X > right)
				{
					right = pt.X;
				}

				if (pt.Y < top)
				{
					top = pt.Y;
				}

				if (pt.Y > bottom)
				{
					bottom = pt.Y;
				}
			}
			var rect = new C1Rect(left, top, right - left, bottom - top);

			if (ShowText.ShowValue())
			{
				RenderEngine.SetFont(ValueFont);
				var textValueSize = RenderEngine.MeasureString(FormatDecimal(Value));
				rect = RectEx.Union(rect, new C1Rect(center.X - textValueSize.Width / 2, center.Y - textValueSize.Height / 2, textValueSize.Width, textValueSize.Height));
			}

			if (ShowText.ShowMinMax())
			{
				var innerR = outer * (1 - Thickness);
				var startRadian = StartAngle * Math.PI / DefaultSweepAngle;
				var radianAngle = SweepAngle * Math.PI / DefaultSweepAngle;
				// 2 * PI / 36 is 10 degrees, so each label is placed 10 degrees past its end of
				// the arc at the middle of the band.
				var adjustAngle = 2 * Math.PI / 36;

				RenderEngine.SetFont(MinFont);
				RenderEngine.SetFill(MinTextColor);

				var s = FormatDecimal(Min);
				var ts = RenderEngine.MeasureString(s);
				var textPos = GetPoint(center, startRadian - adjustAngle, (outer + innerR) / 2);
				rect = RectEx.Union(rect, new C1Rect(textPos.X - ts.Width / 2, textPos.Y - ts.Height / 2, ts.Width, ts.Height));

				RenderEngine.SetFont(MaxFont);
				RenderEngine.SetFill(MaxTextColor);
				s = FormatDecimal(Max);
				ts = RenderEngine.MeasureString(s);
				textPos = GetPoint(center, startRadian + radianAngle + adjustAngle, (outer + innerR) / 2);
				rect = RectEx.Union(rect, new C1Rect(textPos.X - ts.Width / 2, textPos.Y - ts.Height / 2, ts.Width, ts.Height));
			}

			_scaleFactor = Math.Min((double)this.GetActualWidth() / rect.Width, (double)this.GetActualHeight() / rect.Height);

			var rectScaleCenterX = rect.Left + rect.Width / 2;
			var rectScaleCenterY = rect.Top + rect.Height / 2;

			_panX = rectScaleCenterX * _scaleFactor - center.X;
			_panY = rectScaleCenterY * _scaleFactor - center.Y;
		}

		/// <summary>
		/// GetPoint multiplies the sine term by this, so IsReversed mirrors every angle across the
		/// horizontal axis.
		/// </summary>
		int _sign => IsReversed ? -1 : 1;

		// Get value from coordinate
		protected override double GetValueFromPoint(C1Point point)
		{
			// Maps the touch point back into unscaled gauge coordinates using the current pan and
			// scale.
			point = new C1Point(((point.X + _panX) / _scaleFactor), ((point.Y + _panY) / _scaleFactor));

			var center = GetCenterPoint();
			var outer = GetRadialOuter();
			var inner = GetRadialInner();

			var valuesX = point.X - center.X;
			var valuesY = point.Y - center.Y;
			var distanceFromCenter = valuesX * valuesX + valuesY * valuesY;
			// Squared distance is compared with squared radii to avoid a square root; a point
			// outside the band yields NaN.
			if (distanceFromCenter > outer * outer || distanceFromCenter < inner * inner)
			{
				return double.NaN;
			}

			// format the angle, and make all positive! its important when using a
			// start angle of 0 -360
			var angle = (Math.PI - Math.Atan2(Math.Abs(-valuesY), valuesX)) * DefaultSweepAngle / Math.PI;

			// start and end are ordered low to high whatever the sign of the sweep.
			var start = (SweepAngle > 0 ? StartAngle : StartAngle + SweepAngle) % 720;
			var end = (SweepAngle > 0 ? StartAngle + SweepAngle : StartAngle) % 720;
			// An angle below start is tried 360 degrees higher. If it is still below start, or
			// lies past end, it snaps to Max or Min when the current Value is within 10% of that
			// end, and otherwise gives NaN. Example: Min 0, Max 100 and Value 95 snap to 100.
			if (angle < start)
			{
				angle += 360;
				if (angle < start)
				{
					if (SweepAngle < 0 && Value >= Max - (Max - Min) * 0.1)
					{
						return Max;
					}

					if (Value <= Min + (Max - Min) * 0.1)
					{
						return Min;
					}

					if (Value <= Min + (Max - Min) * 0.1)
					{
						return Min;
					}
					else
					{
						return double.NaN;
					}
				}
			}

			if (angle > end)
			{
				if (Value >= Max - (Max - Min) * 0.1)
				{
					return Max;
				}
				else if (Value <= Min + (Max - Min) * 0.1)
				{
					return Min;
				}
				else
				{
					return double.NaN;
				}
			}

			// Interpolates along the arc, and a negative sweep counts from the other end. Example:
			// start 0, end 180 and angle 45 give 0.25, which is 25 for Min 0 and Max 100.
			var percent = (angle - start) / (end - start);
			if (SweepAngle < 0)
			{
				percent = 1 - percent;
			}
			var value = Min + percent * (Max - Min);
			return MathEx.Between(Min, Max, value, true);
		}

		// Get Center point
		protected C1Point GetCenterPoint()
		{
			return new C1Point(this.GetActualWidth() / 2d, this.GetActualHeight() / 2d);
		}

		// Get Radious value(width)
		protected float GetRadialOuter()
		{
			// The outer radius is half the view's shorter side.
			return (float)Math.Min(this.GetActualWidth(), this.GetActualHeight()) / 2;
		}

		// Gauge Inner = Gauge Outer * (1-thickness) or 0, the bigger one
		protected float GetRadialInner()
		{
			// Rounded to whole pixels and kept at zero or above when Thickness exceeds 1.
			return (float)Math.Max(0, Math.Round(GetRadialOuter() * (1 - Thickness)));
		}

		// Calculate Min and Max text rectangle, only calculate when set a different value
		private void CalculateMinMaxRect()
		{
			var center = GetCenterPoint();
			var outer = GetRadialOuter();
			var inner = GetRadialInner();

			var startRadian = StartAngle * Math.PI / DefaultSweepAngle;
			var radianAngle = SweepAngle * Math.PI / DefaultSweepAngle;
			// The 10-degree offset follows the sign of the sweep, so each label falls past its end
			// of the arc. Labels are centred on the middle of the band.
			var adjustAngle = ((SweepAngle < 0 ? -10 : 10)) * Math.PI / DefaultSweepAngle;

			RenderEngine.SetFont(MinFont);
			_textMin = FormatDecimal(Min);
			var textMinSize = RenderEngine.MeasureString(_textMin);
			var minTextCenter = GetPoint(center, startRadian - adjustAngle, (outer + inner) / 2);
			minTextCenter.X -= textMinSize.Width / 2;
			minTextCenter.Y -= textMinSize.Height / 2;
			_textMinRect = new C1Rect(minTextCenter.X, minTextCenter.Y, textMinSize.Width, textMinSize.Height);

			RenderEngine.SetFont(MaxFont);
			_textMax = FormatDecimal(Max);
			var textMaxSize = RenderEngine.MeasureString(_textMax);
			var maxTextCenter = GetPoint(center, startRadian + radianAngle + adjustAngle, (outer + inner) / 2);
			maxTextCenter.X -= textMaxSize.Width / 2;
			maxTextCenter.Y -= textMaxSize.Height / 2;
			_textMaxRect = new C1Rect(maxTextCenter.X, maxTextCenter.Y, textMaxSize.Width, textMaxSize.Height);
		}

		// Draw Min and Max text
		protected override void DrawMinMaxText()
		{
			var radianAngle = SweepAngle * Math.PI / DefaultSweepAngle;
			const double navigateSweepAngle = 300 * Math.PI / DefaultSweepAngle;
			// The 300-degree threshold is converted to radians. Labels are drawn when ShowMinMax
			// is set or the sweep exceeds 300 degrees, and their rectangles are recomputed here
			// either way.
			if (ShowText.ShowMinMax() || Math.Abs(radianAngle) > navigateSweepAngle)
			{
				CalculateMinMaxRect();

				// The current fill is saved and restored afterward, so the text colours do not
				// carry over to later drawing.
				var fill = RenderEngine.GetFill();

				RenderEngine.SetFont(MinFont);
				RenderEngine.SetFill(MinTextColor);
				RenderEngine.DrawString(_textMin, new C1Point(_textMinRect.Value.Left, _textMinRect.Value.Top));
				RenderEngine.SetFont(MaxFont);
				RenderEngine.SetFill(MaxTextColor);
				RenderEngine.DrawString(_textMax, new C1Point(_textMaxRect.Value.Left, _textMaxRect.Value.Top));

				RenderEngine.SetFill(fill);
			}
		}

		// Get x and y from C1Point, angle(angle: Pi) and radius
		private C1Point GetPoint(C1Point center, double angle, double radius)
		{
			// Angle 0 lands left of the centre; PI / 2 lands above it, or below it when
			// IsReversed.
			return new C1Point(center.X - radius * Math.Cos(angle), center.Y - _sign * radius * Math.Sin(angle));
		}

		// Draw value text
		protected override void DrawValueText(double value)
		{
			// Radial value text is centred on the view, with no bubble behind it.
			CalculateValueRect(value);
			RenderEngine.SetFont(ValueFont);
			RenderEngine.SetFill(ValueTextColor);
			RenderEngine.DrawString(_textValue,
				new C1Point(_textValueRect.Value.X, _textValueRect.Value.Y));
		}

		// Calculate value rectangle, only calculate when set a different value
		private void CalculateValueRect()
		{
			CalculateValueRect(Value);
		}

		// Calculate value rectangle, only calculate when set a different value
		private void CalculateValueRect(double value)
		{
			// calculate rect to at center
			_textValue = FormatDecimal(value);
			RenderEngine.SetFont(ValueFont);
			var textSize = RenderEngine.MeasureString(_textValue);

			var centerPoint = GetCenterPoint();
			double left, top, right, bottom;

			left = centerPoint.X - textSize.Width / 2;
			top = centerPoint.Y - textSize.Height / 2;
			right = centerPoint.X + textSize.Width / 2;
			bottom = centerPoint.Y + textSize.Height / 2;
			_textValueRect = new C1Rect(left, top, right - left, bottom - top);
		}

		protected internal override void DrawGauge()
		{
			// Pan and scale are applied before the base drawing runs, so every element is drawn
			// with the transform that DoAutoScale computed in the last Render.
			if (AutoScale)
			{
				RenderEngineEx.SetPan(this.RenderEngine, -_panX, -_panY);
				RenderEngineEx.SetScale(this.RenderEngine, _scaleFactor, _scaleFactor);
			}
			base.DrawGauge();
		}

		// Draw Range and Pointer
		protected override void UpdateRangeElement(GaugeRange range, double value)
		{
			// The band is outerRadius * Thickness wide. Each range takes range.Thickness of it,
			// capped at Face.Thickness, centred in the band. Example: outer 100 and Thickness 0.4
			// give a band of 40; range.Thickness 0.5 gives width 20, outer 90 and inner 70.
			var center = GetCenterPoint();
			var outerRadius = GetRadialOuter();
			var thickness = outerRadius * Thickness;
			var width = thickness * (range.Thickness > Face.Thickness ? Face.Thickness : range.Thickness);
			var outer = outerRadius - (thickness - width) / 2;
			var inner = outer - width;

			var start = StartAngle;
			var sweep = SweepAngle;
			// Example: Start 0, Sweep 180, Min 0, Max 100, range.Min 20 and value 60 give a
			// segment starting at 36 degrees that sweeps 72.
			var startPercent = GetPercent(range.Min);
			var endPercent = GetPercent(value);
			var startAdj = start + sweep * startPercent;
			var sweepAdj = sweep * (endPercent - startPercent);

			UpdateSegment(range, center, outer, inner, startAdj, sweepAdj, value);

			if (range == Pointer && ShowText.ShowValue())
			{
				this.DrawValueText(value);
			}
		}

		// Update Segment: range fill, border, stroke thickness,...
		private void UpdateSegment(GaugeRange range, C1Point center, double outer, double inner, double start, double sweep, double value)
		{
			// The sweep is kept just under a full turn, and a negative sweep becomes a positive
			// one by moving start back.
			sweep = MathEx.Between(-359.99, 359.99, sweep, true);

			// update Sweep angle once again after adjust it
			if (sweep < 0)
			{
				start += sweep;
				sweep *= -1;
			}

			// because we draw segment from 180 degree so we need to add 180 degree
			// and convert degree measure to radian measure
			start = (start + DefaultSweepAngle) * Math.PI / DefaultSweepAngle;
			sweep = sweep * Math.PI / DefaultSweepAngle;
			var pos = GetPoint(center, start, outer);

			RenderEngine.SetStrokeThickness(range.BorderWidth);
			RenderEngine.SetStroke(range.BorderColor);
			RenderEngine.SetStrokePattern(range.BorderDashes);
			RenderEngine.SetFill(range == Pointer ? GetPointerColor(value) : range.Color);
			// This tests the control's SweepAngle, not the sweep of this segment. With SweepAngle
			// at 0, no segment is drawn.
			if (SweepAngle != 0)
			{
				RenderEngine.DrawDonutSegment(center.X, center.Y, outer, inner, start, sweep, IsReversed);
			}
		}

		/// <summary>
		/// 250 dimension units are converted to pixels once.
		/// </summary>
		private static int DefaultRadialSize = (int)Math.Round(Core.RenderEngine.GetDimensionSize(250));

		/// <summary>
		/// Exactly returns specSize and AtMost caps the default. Unspecified uses the current
		/// Width, if set, for both dimensions.
		/// </summary>
		protected override int MeasureControlSize(MeasureSpecMode mode, int specSize, bool isWidth)
		{
			int size;

			if (mode == MeasureSpecMode.Exactly)
			{
				size = specSize;
			}
			else if (mode == MeasureSpecMode.AtMost)
			{
				size = Math.Min(DefaultRadialSize, specSize);
			}
			else // if Unspecified, measure and return the unconstrained size
			{
				size = Width > 0 ? Width : DefaultRadialSize;
			}

			return size;
		}



		protected override void Render(bool refreshAll)
		{
			if (this.RefreshImmediately && this.RenderEngine != null)
			{
				// With AutoScale off, the identity values make GetValueFromPoint's reverse mapping
				// leave points unchanged.
				if (AutoScale)
				{
					DoAutoScale();
				}
				else
				{
					_scaleFactor = 1;
					_panX = 0;
					_panY = 0;
				}

				// Min/max rectangles are precomputed only for sweeps up to 300 degrees.
				if (ShowText.ShowMinMax() && Math.Abs(SweepAngle) <= 300)
				{
					CalculateMinMaxRect();
				}

				if (ShowText.ShowValue())
				{
					CalculateValueRect();
				}

				if (refreshAll)
				{
					this.Invalidate();
				}
			}
		}
	}
}
