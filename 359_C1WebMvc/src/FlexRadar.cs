using Microsoft.AspNetCore.Mvc.Rendering;

using C1.Web.Mvc.Serialization;

using C1.Web.Mvc.Chart;
using System.ComponentModel;

namespace C1.Web.Mvc
{
	/// <summary>
	/// The C1RadarBase class represents a generic control that wraps a flexible Spider/Radar Chart control to view and analyze data.
	/// </summary>
	/// <typeparam name="T">
	/// Specifies type of mapping object.
	/// </typeparam>
	public class FlexRadar<T> : FlexChartCore<T>
	{
		/// <summary>
		/// Points the client script to the radar namespace instead of the base "chart." namespace.
		/// </summary>
		internal override string ClientSubModule
		{
			get { return "chart.radar."; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexRadar{T}"/> class, which wraps the MVC extension method.
		/// </summary>
		/// <param name="helper">The <see cref="IHtmlHelper"/> object.</param>
		/// <param name="selector">The jQuery selector string.</param>
		public FlexRadar(IHtmlHelper helper, string selector = null)
			: base(helper, selector)
		{
			Initialize();
		}

		private void Initialize()
		{
			// Sets ChartType and TotalAngle to match their DefaultValue attributes, which do not
			// assign anything.
			this.ChartType = Chart.RadarChartType.Line;
			// 360 degrees makes a full circle; a smaller total draws only part of the polar area.
			this.TotalAngle = 360;
		}

		#region Properties

		/// <summary>
		/// Gets or sets the chart type.
		/// </summary>
		[DefaultValue(RadarChartType.Line)]
		public RadarChartType ChartType
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to reverse axis or not.
		/// </summary>
		public bool Reversed
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets a value that determines whether and how to stack series.
		/// </summary>
		public C1.Web.Mvc.Chart.Stacking Stacking
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the start angle of the polar axis.
		/// </summary>
		public int StartAngle
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the total angle.
		/// </summary>
		[DefaultValue(360)]
		public int TotalAngle
		{
			get; set;
		}

		#endregion
	}
}
