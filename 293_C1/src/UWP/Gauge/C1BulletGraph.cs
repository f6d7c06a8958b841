using System.Linq.Expressions;
using C1.UWP.Core;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

/// <summary>
/// A bullet graph is a variation of a bar graph.
/// </summary>
/// <remarks>
/// A bullet graph is a variation of a bar graph. Seemingly inspired by 
/// the traditional thermometer charts and progress bars found in many dashboards, the bullet graph 
/// serves as a replacement for dashboard gauges and meters. The bullet graph features a single 
/// primary measure (for example, current year-to-date revenue), compares that measure to one or more 
/// other measures (for example, a target) to enrich its meaning, and displays it in the context of 
/// defined performance metrics (for example, compared against a scale of ranges or what constitutes 
/// good, fair, or poor performance).
/// </remarks>
namespace C1.UWP.Gauge
{
	/// <summary>
	/// Represents bullet graph.
	/// </summary>
	[C1LicensedControl]
	public class C1BulletGraph : C1LinearGauge
	{
		#region constants

		/// <summary>Constant indicating the name of the <see cref="Good"/> property.</summary>
		public const string GoodPropertyName = "Good";
		/// <summary>Constant indicating the name of the <see cref="Bad"/> property.</summary>
		public const string BadPropertyName = "Bad";
		/// <summary>Constant indicating the name of the <see cref="Target"/> property.</summary>
		public const string TargetPropertyName = "Target";

		/// <summary>Constant indicating the name of the <see cref="GoodRangeColor"/> property.</summary>
		public const string GoodRangeColorPropertyName = "GoodRangeColor";
		/// <summary>Constant indicating the name of the <see cref="BadRangeColor"/> property.</summary>
		public const string BadRangeColorPropertyName = "BadRangeColor";
		/// <summary>Constant indicating the name of the <see cref="TargetColor"/> property.</summary>
		public const string TargetRangeColorPropertyName = "TargetColor";

		#endregion

		#region fields

		/// <summary>
		/// Identifies the <see cref="Good"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty GoodProperty;
		/// <summary>
		/// Identifies the <see cref="Bad"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BadProperty;
		/// <summary>
		/// Identifies the <see cref="Target"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TargetProperty;

		/// <summary>
		/// Identifies the <see cref="GoodRangeColor"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty GoodRangeColorProperty;

		/// <summary>
		/// Identifies the <see cref="BadRangeColor"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BadRangeColorProperty;

		/// <summary>
		/// Identifies the <see cref="TargetColor"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TargetColorProperty;

		/// <summary>Specifies default bad range color.</summary>
		public static readonly Brush DefaultBadColor = ColorEx.FromARGB(77, 0, 0, 0);
		/// <summary>Specifies default good range color.</summary>
		public static readonly Brush DefaultGoodColor = ColorEx.FromARGB(39, 0, 0, 0);
		/// <summary>Specifies default target color.</summary>
		public static readonly Brush DefaultTargetColor = ColorEx.FromARGB(255, 0, 0, 0);
		/// <summary>Specifies default pointer color.</summary>
		public static readonly Brush DefaultPointerColor = ColorEx.FromARGB(255, 0, 0, 0);
		/// <summary>Specifies default value text color.</summary>
		public static readonly Brush DefaultValueTextColor = ColorEx.FromARGB(255, 255, 255, 255);

		/// <summary>Specifies default relative target thickness.</summary>
		public const double DefaultTargetThickness = 0.8;
		/// <summary>Specifies default relative pointer thickness.</summary>
		public const double DefaultPointerThickness = 0.35;

		#endregion

		#region construction

		static C1BulletGraph()
		{
			// Every property registered here passes needRefresh as true, so each change also asks
			// the gauge to refresh its appearance.
			GoodProperty = DependencyPropertyEx.Register((C1BulletGraph p) => p.Good, 0d, null, (g, o, n) => g.OnPropertyChanged(GoodPropertyName, o, n, true));

			BadProperty = DependencyPropertyEx.Register((C1BulletGraph p) => p.Bad, 0d, null, (g, o, n) => g.OnPropertyChanged(BadPropertyName, o, n, true));

			TargetProperty = DependencyPropertyEx.Register((C1BulletGraph p) => p.Target, 0d, null, (g, o, n) => g.OnPropertyChanged(TargetPropertyName, o, n, true));

			GoodRangeColorProperty = DependencyPropertyEx.Register((C1BulletGraph p) => p.GoodRangeColor, DefaultGoodColor, null, (g, o, n) => g.OnPropertyChanged(GoodRangeColorPropertyName, o, n, true));

			BadRangeColorProperty = DependencyPropertyEx.Register((C1BulletGraph p) => p.BadRangeColor, DefaultBadColor, null, (g, o, n) => g.OnPropertyChanged(BadRangeColorPropertyName, o, n, true));
			
			TargetColorProperty = DependencyPropertyEx.Register((C1BulletGraph p) => p.TargetColor, DefaultTargetColor, null, (g, o, n) => g.OnPropertyChanged(TargetRangeColorPropertyName, o, n, true));
		}
		#endregion

		#region overrides

		/// <summary>
		/// Occurs when dependency property changes.
		/// </summary>
		/// <param name="propertyName">The name of changed property.</param>
		/// <param name="oldValue">The old value of property.</param>
		/// <param name="newValue">The new value of property.</param>
		/// <param name="needRefresh">A value that shows if gauge appearance needs refreshing.</param>
		protected override void OnPropertyChanged(string propertyName, object oldValue, object newValue, bool needRefresh)
		{
			// Good, Bad and Target set only Max on their private ranges. Min stays at
			// GaugeRange.DefaultMin of 0, so each band starts at 0. With Bad = 40 and Good = 70,
			// the bands are 0 to 40 and 0 to 70, and they overlap on 0 to 40.
			switch (propertyName)
			{
				case GoodPropertyName:
					_rangeGood.Max = (double)newValue;
					break;
				case BadPropertyName:
					_rangeBad.Max = (double)newValue;
					break;
				case TargetPropertyName:
					_rangeTarget.Max = (double)newValue;
					break;
				case GoodRangeColorPropertyName:
					_rangeGood.Color = (Brush)newValue;
					break;
				case BadRangeColorPropertyName:
					_rangeBad.Color = (Brush)newValue;
					break;
				case TargetRangeColorPropertyName:
					_rangeTarget.Color = (Brush)newValue;
					break;
			}
			// The ranges are updated before the base call, so the refresh requested through
			// needRefresh sees the new Max and Color.
			base.OnPropertyChanged(propertyName, oldValue, newValue, needRefresh);
		}
		#endregion

		/// <summary>
		/// Instance field initializers run before any constructor body, including the base
		/// constructor's, so the three ranges exist before Initialize or any property callback uses
		/// them.
		/// </summary>
		private GaugeRange _rangeTarget = new GaugeRange
		{
			Color = DefaultTargetColor,
			Thickness = DefaultTargetThickness,
			Max = 0d
		};

		/// <summary>
		/// Each range starts with a Max of 0, matching the default value of Good, Bad or Target.
		/// </summary>
		private GaugeRange _rangeGood = new GaugeRange
		{
			Color = DefaultGoodColor,
			Max = 0d,
		};
		private GaugeRange _rangeBad = new GaugeRange
		{
			Color = DefaultBadColor,
			Max = 0d,
		};

		/// <summary>
		/// Initializes a new instance of the <see cref="C1BulletGraph"/> class.
		/// </summary>
		public C1BulletGraph()
		{
			Initialize();
		}

		/// <summary>
		/// Initializes the bullet graph.
		/// </summary>
		private void Initialize()
		{
			// Ranges must not be read-only here, or Add throws InvalidOperationException. The
			// collection order is Good, Bad, then Target.
			Ranges.Add(_rangeGood);
			Ranges.Add(_rangeBad);
			Ranges.Add(_rangeTarget);

			_rangeTarget.Thickness = DefaultTargetThickness;
			PointerColor = DefaultPointerColor;
			ValueTextColor = DefaultValueTextColor;
			// The pointer, at a relative thickness of 0.35, is thinner than the target marker at
			// 0.8.
			Pointer.Thickness = DefaultPointerThickness;

			ShowRanges = true;
			// This makes the control look up the default style keyed by the C1BulletGraph type.
			DefaultStyleKey = typeof(C1BulletGraph);
		}
		#region object model

		/// <summary>
		/// Gets or sets the value of good range.
		/// </summary>
		public double Good
		{
			get { return (double)GetValue(GoodProperty); }
			set { SetValue(GoodProperty, value); }
		}

		/// <summary>
		/// Gets or sets the value of bad range.
		/// </summary>
		public double Bad
		{
			get { return (double)GetValue(BadProperty); }
			set { SetValue(BadProperty, value); }
		}


		/// <summary>
		/// Gets or sets the value of target.
		/// </summary>
		public double Target
		{
			get { return (double)GetValue(TargetProperty); }
			set { SetValue(TargetProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="Brush"/> that specifies color of range from <see cref="Bad"/>
		/// to the actual value.
		/// </summary>
		public Brush BadRangeColor
		{
			get { return (Brush)GetValue(BadRangeColorProperty); }
			set { SetValue(BadRangeColorProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="Brush"/> that specifies color of range from <see cref="Good"/>
		/// to the actual value.
		/// </summary>
		public Brush GoodRangeColor
		{
			get { return (Brush)GetValue(GoodRangeColorProperty); }
			set { SetValue(GoodRangeColorProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="Brush"/> that specifies color of target.
		/// </summary>
		public Brush TargetColor
		{
			get { return (Brush)GetValue(TargetColorProperty); }
			set { SetValue(TargetColorProperty, value); }
		}
		#endregion

		/// <summary>
		/// Gets the size and position of gauge range.
		/// </summary>
		/// <param name="range"><see cref="GaugeRange"/> to get size.</param>
		/// <param name="value">Relative value from 0 to 1 to measure range size.</param>
		/// <returns>The rectangle occupied by the range.</returns>
		protected override Rect GetRangeRect(GaugeRange range, double value)
		{
			var r = base.GetRangeRect(range, value);
			// Only the target range is reshaped: its rectangle becomes a 3-unit marker. With
			// Direction Right, X = 10 and Width = 50, Right is 60, so the marker covers 59 to 62.
			// Left and Up keep the base X or Y and only narrow the rectangle to 3 units.
			if (range == _rangeTarget)
			{
				switch (Direction)
				{
					case LinearGaugeDirection.Right:
						r.X = r.Right - 1;
						r.Width = 3;
						break;
					case LinearGaugeDirection.Left:
						r.Width = 3;
						break;
					case LinearGaugeDirection.Up:
						r.Height = 3;
						break;
					case LinearGaugeDirection.Down:
						r.Y = r.Bottom - 1;
						r.Height = 3;
						break;
				}
			}
			return r;
		}
	}
}
