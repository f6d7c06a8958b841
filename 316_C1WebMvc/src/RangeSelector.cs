using C1.JsonNet;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;
using System.ComponentModel;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents the range selector.
	/// </summary>
	public class RangeSelector<T> : Extender {
		/// <summary>
		/// Initializes a new instance of the <see cref="RangeSelector{T}"/> class.
		/// </summary>
		public RangeSelector(FlexChartCore<T> target) : base(target)
		{
			// Values set here mirror the DefaultValue attributes, including MinScale 0 and
			// MaxScale 1, so an untouched selector writes none of them out.
			this.Initialize();
		}
		private void Initialize()
		{
			IsVisible = true;
			Seamless = false;
			// MinScale and MaxScale span the full 0 - 1 zoom range by default, meaning no zoom
			// limit is applied.
			MinScale = 0;
			MaxScale = 1;
		}

		#region options

		/// <summary>
		/// Gets or sets the value whether the range selector is visible.
		/// </summary>
		[DefaultValue(true)]
		public bool IsVisible { get; set; }

		/// <summary>
		/// Gets or sets the lower range value when "stickyHandles" is set to false.
		/// </summary>
		public float? Min { get; set; }

		/// <summary>
		/// Gets or sets the higher of lower range value when "stickyHandles" is set to false.
		/// </summary>
		public float? Max { get; set; }

		/// <summary>
		/// Gets or sets the range selector  orientation.
		/// </summary>
		public Orientation Orientation { get; set; }

		/// <summary>
		/// Gets or sets the script to run on range changed.
		/// </summary>
		public string OnClientRangeChanged { get; set; }

		/// <summary>
		/// Gets or sets the whether sticky handles is used.
		/// </summary>
		[DefaultValue(false)]
		public bool Seamless { get; set; }
		#endregion

		#region object model

		/// <summary>
		/// Gets or sets the value defines the minimum zoom scale applied.
		/// </summary>
		[DefaultValue(0d)]
		[C1Ignore]
		public double MinScale { get; set; }

		/// <summary>
		/// Gets or sets the value defines the maximum zoom scale applied.
		/// </summary>
		[DefaultValue(1d)]
		[C1Ignore]
		public double MaxScale { get; set; }

		/// <summary>
		/// Not written to the options and hidden in the designer; it only records whether a
		/// range-changed handler is listened to.
		/// </summary>
		[Browsable(false)]
		[C1Ignore]
		public bool ListenRangeChangedEvent { get; set; }
		#endregion
	}
}
