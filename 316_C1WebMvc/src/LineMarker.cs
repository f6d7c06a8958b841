using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;
using System.ComponentModel;

namespace C1.Web.Mvc
{
	/// <summary>
	/// The line marker adds an interactive vertical or horizontal line to the chart.
	/// </summary>
	public class LineMarker<T> : Extender, ISupportUpdater
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LineMarker{T}"/> class.
		/// </summary>
		public LineMarker(FlexChartCore<T> target) : base(target)
		{
			// Defaults set here must match the DefaultValue attributes on IsVisible, Alignment and
			// DragThreshold so untouched options count as default.
			this.Initialize();
		}

		private void Initialize()
		{
			IsVisible = true;
			Alignment = LineMarkerAlignment.Auto;
			// Distance the pointer must move before a drag starts; 15 also appears in
			// DefaultValue(15), and changing one without the other makes every marker look
			// modified.
			DragThreshold = 15;
		}

		#region options

		/// <summary>
		/// Gets or sets the value whether the marker is visible. 
		/// </summary>
		[DefaultValue(true)]
		public bool IsVisible { get; set; }

		/// <summary>
		/// Gets or sets the index of a Series object to which this content should be attached. 
		/// </summary>
		public int? SeriesIndex { get; set; }

		/// <summary>
		/// Gets or sets the value that defines the horizontal position of the marker. 
		/// </summary>
		public float? HorizontalPosition { get; set; }

		/// <summary>
		/// Gets or sets the marker's content.
		/// </summary>
		/// <remarks>Html syntax and CSS styles are valid for the content.</remarks>
		[C1HtmlHelperConverter(typeof(ChartFunctionConverter), new object[] { "hitInfo,pt", "return '<div>x:'+pt.x+',y:'+pt.y+'</div>';" })]
		[C1TagHelperConverter(typeof(ChartFunctionConverter), new object[] { "hitInfo,pt", "return '<div>x:'+pt.x+',y:'+pt.y+'</div>';" })]
		public string Content { get; set; }

		/// <summary>
		/// Gets or sets the value that defines the vertical position of the marker. 
		/// </summary>
		public float? VerticalPosition { get; set; }

		/// <summary>
		/// Gets or sets the marker alignment.
		/// </summary>
		[DefaultValue(C1.Web.Mvc.Chart.LineMarkerAlignment.Auto)]
		public C1.Web.Mvc.Chart.LineMarkerAlignment Alignment { get; set; }

		/// <summary>
		/// Gets or sets the marker lines visibility options.
		/// </summary>
		public C1.Web.Mvc.Chart.LineMarkerLines Lines { get; set; }

		/// <summary>
		/// Gets or sets the marker interaction mode.
		/// </summary>
		public C1.Web.Mvc.Chart.LineMarkerInteraction Interaction { get; set; }

		/// <summary>
		/// JavaScript function to be invoked when the position changed.
		/// </summary>
		public string OnClientPositionChanged { get; set; }

		/// <summary>
		/// Gets or sets the drag threshold that starts the dragging action.
		/// </summary>
		[DefaultValue(15)]
		public int DragThreshold { get; set; }

		/// <summary>
		/// Gets or sets whether to enable dragging the content.
		/// </summary>
		public bool DragContent { get; set; }

		/// <summary>
		/// Gets or sets whether to enable dragging the lines.
		/// </summary>
		public bool DragLines { get; set; }

		#endregion
		#region object model

		/// <summary>
		/// Gets a value indicating whether the marker content visible.
		/// </summary>
		[C1Ignore]
		public bool ShowContent { get; set; }

		/// <summary>
		/// Flag used by the object model only; C1Ignore keeps it out of the written options and
		/// Browsable(false) hides it in the property grid.
		/// </summary>
		[Browsable(false)]
		[C1Ignore]
		public bool ListenPositionChangedEvent { get; set; }
		#endregion

		#region for cshtml
		/// <summary>
		/// Gets an object containing setting for LineMarker extended FlexChart to render in webpage.
		/// </summary>
		[C1Ignore]
		[Browsable(false)]
		public MVCControl ParsedSetting { get; set; }
		#endregion
	}
}
