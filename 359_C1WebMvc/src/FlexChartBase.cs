using System.Collections.Generic;
using System.IO;

using Microsoft.AspNetCore.Mvc.Rendering;
using C1.Web.Mvc.WebResources;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Serialization;

using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Controls.Chart;
using System.ComponentModel;


namespace C1.Web.Mvc
{
	/// <summary>
	/// <c>FlexChartBase</c> contains properties and methods common to C1FlexChart and C1FlexPie.
	/// </summary>
	/// <typeparam name="T">
	/// Specifies type of mapping object.
	/// </typeparam>
	[Scripts(new object[] { typeof(C1.Web.Mvc.WebResources.Definitions.Chart) })]
	public abstract class FlexChartBase<T> : ItemsBoundControl<T>, IExtendable
	{
		#region Fields

		// Helper objects are created lazily by their getters, so these fields are null until first
		// read.
		private ChartLegend _legend;
		private TitleStyle _headerStyle;
		private TitleStyle _footerStyle;
		private ChartTooltip _tooltip;
		private IList<Extender> _extenders;

		#endregion

		// Client namespace suffix for chart controls; derived charts override it with a deeper
		// namespace.
		internal override string ClientSubModule
		{
			get { return "chart."; }
		}

		/// <summary>
		/// Send script or style section to client.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void RegisterStartupScript(TextWriter writer)
		{
			// The control's own scripts come first so that extenders, written afterwards, can
			// refer to the host component.
			base.RegisterStartupScript(writer);

			foreach (var extender in Extenders)
			{
				// False writes each extender's script inline into this writer instead of wrapping
				// it in its own script tag.
				extender.RenderScripts(writer, false);
			}
		}

		#region Serialization

		// The getter always returns a legend, so ShouldSerializeLegend can read IsDefault without
		// a null check.
		private ChartLegend _GetLegend()
		{
			return this._legend ?? (this._legend = new ChartLegend());
		}

		private bool _ShouldSerializeLegend()
		{
			// Reading Legend here creates the legend if it does not exist yet; only a non-default
			// legend is sent.
			return !Legend.IsDefault;
		}

		private TitleStyle _GetHeaderStyle()
		{
			return this._headerStyle ?? (this._headerStyle = new TitleStyle());
		}

		private TitleStyle _GetFooterStyle()
		{
			return this._footerStyle ?? (this._footerStyle = new TitleStyle());
		}

		private ChartTooltip _GetTooltip()
		{
			return this._tooltip ?? (this._tooltip = new ChartTooltip());
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets name of color palette used , 
		/// or an array of strings that define the colors, for example: ['red', 'green', 'blue'] .
		/// </summary>
		public virtual IEnumerable<string> Palette
		{
			get;
			set;
		}

		/// <summary>
		/// List of the <see cref="Extender" /> associated with this <see cref="FlexChartBase{T}"/> object. <br/>
		/// Set the value features should interact with of the host component.
		/// </summary>
		[Ignore]
		public IList<Extender> Extenders
		{
			get
			{
				// Created on first read, so RegisterStartupScript can loop over it even when no
				// extender was added.
				return this._extenders ?? (this._extenders = new List<Extender>());
			}
		}

		#endregion

		#region ** constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexChartBase{T}"/> class, which wraps the MVC extension method.
		/// </summary>
		/// <param name="helper">The <see cref="IHtmlHelper"/> object.</param>
		/// <param name="selector">The jQuery selector string.</param>
		protected FlexChartBase(IHtmlHelper helper, string selector = null)
			: base(helper, selector)
		{
			// Initialize has an empty body and sets nothing.
			Initialize();
		}

		void Initialize()
		{
		}
		#endregion

		/// <summary>
		/// Gets or sets the text to display below the chart.
		/// </summary>
		public string Footer
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the text to display above the chart.
		/// </summary>
		public string Header
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the function to customize data label and tooltip content for series or datapoint. Similar to the ItemFormatter property on <see cref="FlexChart{T}" />.
		/// 
		/// <para>Ex.</para>
		/// @(Html.C1().FlexChart&lt;SalesData&gt;()
		/// .Bind(Model)
		/// .BindingX("Country")
		/// .DataLabel(label=>label.Content("itemFormaterFunction"))
		/// .Series(s =&gt; s.Add(new Chart.ChartSeries&lt;SalesData&gt;() {Binding = "Sales", Name = "Sales"})).
		/// Series(s =&gt; s.Add(new Chart.ChartSeries&lt;SalesData&gt;() {Binding = "Expenses", Name = "Expenses"}))
		/// 
		/// </summary>
		[JsonConverter(typeof(FunctionConverter))]
		public virtual string ItemFormatter
		{
			get; set;
		}

		/// <summary>
		/// Gets the <see cref="ChartLegend"/> object that represents the chart legend.
		/// </summary>
		public virtual ChartLegend Legend
		{
			get
			{
				return this._GetLegend();
			}
		}

		/// <summary>
		/// This method is intended for internal use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeLegend()
		{
			return this._ShouldSerializeLegend();
		}

		/// <summary>
		/// Gets or sets the expression used to determine the space around the plot area. 
		/// 
		/// Ex.
		/// @(Html.C1().FlexChart&lt;SalesData&gt;()  
		/// .PlotMargin("10, '10%', '10%', 10")
		/// .Bind(Model)
		/// .BindingX("Date")
		/// .Series(s =&gt; s.Add(new Chart.ChartSeries&lt;SalesData&gt;() {Binding = "Sales", Name = "Sales"})).
		/// Series(s =&gt; s.Add(new Chart.ChartSeries&lt;SalesData&gt;() {Binding = "Expenses", Name = "Expenses"}))
		/// 
		/// </summary>
		[JsonConverter(typeof(PlotMarginConverter))]
		public string PlotMargin
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets a value that determines how series are selected when clicked.
		/// </summary>
		public virtual SelectionMode SelectionMode
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the client event handler called after all rendering is completed.
		/// The actual event handler JavaScript function must take Event argument: function onRendered(e){ }
		/// </summary>
		public string OnClientRendered
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the client event handler called before rendering begins.
		/// The actual event handler JavaScript function must take Event argument: function onRendering(e){ }
		/// </summary>
		public string OnClientRendering
		{
			get; set;
		}

		/// <summary>
		/// Gets the style of the header element.
		/// </summary>
		public TitleStyle HeaderStyle
		{
			get
			{
				return this._GetHeaderStyle();
			}
		}

		/// <summary>
		/// Gets the style of the footer element.
		/// </summary>
		public TitleStyle FooterStyle
		{
			get
			{
				return this._GetFooterStyle();
			}
		}

		/// <summary>
		/// Gets or sets the client event handler called after the selection has changed.
		/// The actual event handler JavaScript function must take two parameters: the sender and event arguments: function onSelectionChanged(sender, e){ }
		/// </summary>
		public virtual string OnClientSelectionChanged
		{
			get; set;
		}


		/// <summary>
		/// Gets the <see cref="ChartTooltip"/> object, which represents the chart data tooltip.
		/// </summary>
		public ChartTooltip Tooltip
		{
			get
			{
				return this._GetTooltip();
			}
		}
	}
}
