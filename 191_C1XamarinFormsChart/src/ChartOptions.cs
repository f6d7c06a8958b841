using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
	/// <summary>
	/// Defines chart options.
	/// </summary>
	public class ChartOptions : BindableObject
	{
		/// <summary>
		/// Null until the options are attached to a chart. Changes made before that point trigger
		/// no redraw.
		/// </summary>
		internal FlexChart Chart { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="T:C1.Xamarin.Forms.Chart.ChartOptions"/> class.
		/// </summary>
		public ChartOptions()
		{
		}

		/// <summary>
		/// Gets or sets a value indicating whether to interpolate nulls using adjacent values. Useful when
		/// rendering lines and scatter charts.
		/// </summary>
		/// <value>
		/// <c>true</c> if interpolate nulls; otherwise, <c>false</c>.
		/// </value>
		public bool InterpolateNulls
		{
			get
			{
				// Defaults to false.
				return (bool)GetValue(InterpolateNullsProperty);
			}
			set
			{
				SetValue(InterpolateNullsProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the element's size for clustered bar, column, bullet, and range charts.
		/// </summary>
		/// <value>
		/// The element's size for clustered bar, column, bullet, and range charts.
		/// </value>
		public ElementSize ClusterSize
		{
			get
			{
				// Defaults to a percentage size with value 70. The getter's cast assumes the
				// stored value is always an ElementSize.
				return (ElementSize)GetValue(ClusterSizeProperty);
			}
			set
			{
				SetValue(ClusterSizeProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the minimum size for a bubble chart.
		/// </summary>
		/// <value>
		/// The minimum size for a bubble chart.
		/// </value>
		public double BubbleMinSize
		{
			get
			{
				// Defaults to 5.
				return (double)GetValue(BubbleMinSizeProperty);
			}
			set
			{
				SetValue(BubbleMinSizeProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the maximum size for a bubble chart.
		/// </summary>
		/// <value>
		/// The maximum size for a bubble chart.
		/// </value>
		public double BubbleMaxSize
		{
			get
			{
				// Defaults to 30.
				return (double)GetValue(BubbleMaxSizeProperty);
			}
			set
			{
				SetValue(BubbleMaxSizeProperty, value);
			}
		}

		/// <summary>
		/// Called when [property changed].
		/// </summary>
		private void OnPropertyChanged()
		{
			// Every option change funnels through here. The null-conditional call makes changes on
			// detached options a no-op instead of throwing.
			Chart?.Invalidate();
		}

		/// <summary>
		/// Use InterpolateNullsProperty bindable property.
		/// </summary>
		public static readonly BindableProperty InterpolateNullsProperty = BindablePropertyEx.Register<ChartOptions, bool>("InterpolateNulls",
			defaultValue: false,
			propertyChanged: (s, o, n) => s.OnPropertyChanged());

		/// <summary>
		/// Use ClusterSizeProperty bindable property.
		/// </summary>
		public static readonly BindableProperty ClusterSizeProperty = BindablePropertyEx.Register<ChartOptions, ElementSize>("ClusterSize",
			defaultValue: new ElementSize { SizeType = ElementSizeType.Percentage, Value = 70d },
			propertyChanged: (s, o, n) => s.OnPropertyChanged());

		/// <summary>
		/// Use BubbleMinSizeProperty bindable property.
		/// </summary>
		public static readonly BindableProperty BubbleMinSizeProperty = BindablePropertyEx.Register<ChartOptions, double>("BubbleMinSize",
			defaultValue: 5d,
			propertyChanged: (s, o, n) => s.OnPropertyChanged());
		/// <summary>
		/// Use BubbleMaxSizeProperty bindable property.
		/// </summary>
		public static readonly BindableProperty BubbleMaxSizeProperty = BindablePropertyEx.Register<ChartOptions, double>("BubbleMaxSize",
			defaultValue: 30d,
			propertyChanged: (s, o, n) => s.OnPropertyChanged());
	}
}
