/*
 * Builds a bullet graph on top of the linear gauge. Three private GaugeRange objects, for the good
 * band, the bad band and the target marker, are added to the gauge's Ranges at construction. The
 * public Good, Bad, Target and colour properties are dependency properties whose change callbacks
 * route through OnPropertyChanged, which copies each new value onto the matching range before
 * passing the change to the base gauge. Layout attributes are read after Initialize, so they
 * override its defaults. GetRangeRect then narrows the target range to a thin strip.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Animation;
using Android.Graphics;
using C1.Android.Core;

namespace C1.Android.Gauge
{
	[C1LicensedControl]
	public class C1BulletGraph : C1LinearGauge
	{
		/// <summary>
		/// The bad and good defaults differ only in alpha (77 versus 39), so the bad band is more
		/// opaque than the good band.
		/// </summary>
		public static readonly Color? DefaultBadColor = ColorEx.FromARGB(77, 0, 0, 0);

		public static readonly Color? DefaultGoodColor = ColorEx.FromARGB(39, 0, 0, 0);

		public static readonly Color? DefaultTargetColor = ColorEx.FromARGB(255, 0, 0, 0);

		public static readonly Color? DefaultPointerColor = ColorEx.FromARGB(255, 0, 0, 0);

		public static readonly Color? DefaultValueTextColor = ColorEx.FromARGB(255, 255, 255, 255);

		/// <summary>
		/// Target thickness 0.8 and pointer thickness 0.35 are given to the target range and the
		/// pointer. GaugeRange's own registered thickness default is 1.
		/// </summary>
		public const double DefaultTargetThickness = 0.8;

		public const double DefaultPointerThickness = 0.35;

		/// <summary>
		/// Each of the six registrations pairs a default with a change callback. The callback
		/// forwards the old and new values to OnPropertyChanged with needRefresh set to true. The
		/// name constant declared after each registration is the key that OnPropertyChanged
		/// switches on.
		/// </summary>
		public static readonly DependencyProperty GoodProperty = DependencyPropertyEx.Register<C1BulletGraph, double>(
			nameof(Good), 0, default(Action<C1BulletGraph, double, double>), (g, o, n) =>
			{
				g.OnPropertyChanged(GoodPropertyName, o, n, true);
			});

		public const string GoodPropertyName = nameof(Good);

		public static readonly DependencyProperty BadProperty = DependencyPropertyEx.Register<C1BulletGraph, double>(
			nameof(Bad), 0, default(Action<C1BulletGraph, double, double>), (g, o, n) =>
			{
				g.OnPropertyChanged(BadPropertyName, o, n, true);
			});

		public const string BadPropertyName = nameof(Bad);

		public static readonly DependencyProperty TargetProperty = DependencyPropertyEx.Register<C1BulletGraph, double>(
			nameof(Target), 0, default(Action<C1BulletGraph, double, double>), (g, o, n) =>
			{
				g.OnPropertyChanged(TargetPropertyName, o, n, true);
			});

		public const string TargetPropertyName = nameof(Target);

		public static readonly DependencyProperty GoodRangeColorProperty = DependencyPropertyEx.Register<C1BulletGraph, Color?>(
			nameof(GoodRangeColor), DefaultGoodColor, default(Action<C1BulletGraph, Color?, Color?>), (g, o, n) =>
			{
				g.OnPropertyChanged(GoodRangeColorPropertyName, o, n, true);
			});

		public const string GoodRangeColorPropertyName = nameof(GoodRangeColor);

		public static readonly DependencyProperty BadRangeColorProperty = DependencyPropertyEx.Register<C1BulletGraph, Color?>(
			nameof(BadRangeColor), DefaultBadColor, default(Action<C1BulletGraph, Color?, Color?>), (g, o, n) =>
			{
				g.OnPropertyChanged(BadRangeColorPropertyName, o, n, true);
			});

		public const string BadRangeColorPropertyName = nameof(BadRangeColor);

		public static readonly DependencyProperty TargetColorProperty = DependencyPropertyEx.Register<C1BulletGraph, Color?>(
			nameof(TargetColor), DefaultTargetColor, default(Action<C1BulletGraph, Color?, Color?>), (g, o, n) =>
			{
				g.OnPropertyChanged(TargetRangeColorPropertyName, o, n, true);
			});

		public const string TargetRangeColorPropertyName = nameof(TargetColor);

		/// <summary>
		/// Backing ranges for the graph. Their Min stays at the GaugeRange default of 0, so each
		/// spans from 0 up to the Max copied in from Good, Bad or Target.
		/// </summary>
		private GaugeRange _rangeTarget = new GaugeRange { Color = DefaultTargetColor, Thickness = DefaultTargetThickness};

		private GaugeRange _rangeGood = new GaugeRange { Color = DefaultGoodColor };

		private GaugeRange _rangeBad = new GaugeRange { Color = DefaultBadColor };

		/// <summary>
		/// Switches on the name constants to mirror the new value onto the private range: a number
		/// goes into Max and a colour goes into Color. This happens before the base call, so the
		/// base refresh sees the updated range. Names not listed, such as base gauge properties,
		/// pass straight through. Example: setting Good to 60 runs its callback, which sets
		/// _rangeGood.Max to 60 here.
		/// </summary>
		protected override void OnPropertyChanged(string propertyName, object oldValue, object newValue, bool needRefresh)
		{
			switch (propertyName)
			{
				case GoodPropertyName:
					_rangeGood.Max = (double)newValue; break;
				case BadPropertyName:
					_rangeBad.Max = (double)newValue; break;
				case TargetPropertyName:
					_rangeTarget.Max = (double)newValue; break;
				case GoodRangeColorPropertyName:
					_rangeGood.Color = (Color?)newValue; break;
				case BadRangeColorPropertyName:
					_rangeBad.Color = (Color?)newValue; break;
				case TargetRangeColorPropertyName:
					_rangeTarget.Color = (Color?)newValue; break;
			}

			base.OnPropertyChanged(propertyName, oldValue, newValue, needRefresh);
		}

		public C1BulletGraph(Context context)
			: this(context, null)
		{ }

		public C1BulletGraph(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			// Initialize runs before the attributes are read, so any value or colour given in
			// layout XML replaces the defaults it sets.
			Initialize();

			if (attrs != null)
			{
				var array = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.C1BulletGraph, 0, 0);

				// Fallback marker for GetColor. A result equal to it means the attribute was
				// absent, and the current colour is kept.
				var invalid = new Color(-123456);

				try
				{
					// Missing numeric attributes fall back to 0, which matches the registered
					// defaults.
					Good = array.GetFloat(Resource.Styleable.C1BulletGraph_c1_good, 0);
					Bad = array.GetFloat(Resource.Styleable.C1BulletGraph_c1_bad, 0);
					Target = array.GetFloat(Resource.Styleable.C1BulletGraph_c1_target, 0);

					var goodRangeColor = array.GetColor(Resource.Styleable.C1BulletGraph_c1_goodRange, invalid);
					if (goodRangeColor != invalid)
						GoodRangeColor = goodRangeColor;

					var badRangeColor = array.GetColor(Resource.Styleable.C1BulletGraph_c1_badRange, invalid);
					if (badRangeColor != invalid)
						BadRangeColor = badRangeColor;

					var targetColor = array.GetColor(Resource.Styleable.C1BulletGraph_c1_targetColor, invalid);
					if (targetColor != invalid)
						TargetColor = targetColor;
				}
				finally
				{
					// Recycle sits in finally so the styled attribute array is released even if a
					// setter throws.
					array.Recycle();
				}
			}
		}

		/// <summary>
		/// Adds the ranges in the order good, bad, target. It then sets the pointer colour, value
		/// text colour and pointer thickness for the bullet-graph look. ShowRanges is switched on
		/// so the bands are drawn.
		/// </summary>
		void Initialize()
		{
			Ranges.Add(_rangeGood);
			Ranges.Add(_rangeBad);
			Ranges.Add(_rangeTarget);

			_rangeTarget.Thickness = DefaultTargetThickness;

			PointerColor = DefaultPointerColor;
			ValueTextColor = DefaultValueTextColor;

			Pointer.Thickness = DefaultPointerThickness;

			ShowRanges = true;
		}

		public double Good
		{
			get { return (double)GetValue(GoodProperty); }
			set { SetValue(GoodProperty, value); }
		}

		public double Bad
		{
			get { return (double)GetValue(BadProperty); }
			set { SetValue(BadProperty, value); }
		}

		public double Target
		{
			get { return (double)GetValue(TargetProperty); }
			set { SetValue(TargetProperty, value); }
		}

		public Color? BadRangeColor
		{
			get { return (Color?)GetValue(BadRangeColorProperty); }
			set { SetValue(BadRangeColorProperty, value); }
		}

		public Color? GoodRangeColor
		{
			get { return (Color?)GetValue(GoodRangeColorProperty); }
			set { SetValue(GoodRangeColorProperty, value); }
		}

		public Color? TargetColor
		{
			get { return (Color?)GetValue(TargetColorProperty); }
			set { SetValue(TargetColorProperty, value); }
		}

		/// <summary>
		/// Takes the base rectangle for each range and, only for the target range, shrinks it to a
		/// strip 3 units thick along the gauge direction. For Up and Left the strip keeps the
		/// rectangle's Y or X. For Down and Right it is moved to start one unit before the far
		/// edge, and Bottom or Right is read before Height or Width is changed. Example for Right:
		/// if Right is 60, X becomes 59 and Width becomes 3. Other ranges are returned unchanged.
		/// </summary>
		protected override C1Rect GetRangeRect(GaugeRange range, double value)
		{
			var rect = base.GetRangeRect(range, value);

			if (range == _rangeTarget)
			{
				switch (Direction)
				{
					case LinearGaugeDirection.Up:
						rect.Height = 3;
						break;
					case LinearGaugeDirection.Down:
						rect.Y = rect.Bottom - 1;
						rect.Height = 3;
						break;
					case LinearGaugeDirection.Left:
						rect.Width = 3;
						break;
					case LinearGaugeDirection.Right:
						rect.X = rect.Right - 1;
						rect.Width = 3;
						break;
				}
			}

			return rect;
		}
	}
}
