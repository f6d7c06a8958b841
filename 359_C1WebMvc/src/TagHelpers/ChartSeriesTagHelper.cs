using System;
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Chart;
using System.Text.Encodings.Web;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// The DorviRoSeriesTagHelper visualizes <see cref="ChartSeries" /> in flex chart.
    /// </summary>
    [HtmlTargetElement("c1-flex-chart-series")]
    [RestrictChildren("c1-flex-chart-axis", "c1-items-source", "c1-odata-source", "c1-odata-virtual-source")]
    public class ChartSeriesTagHelper : ChartSeriesBaseTagHelper<object, ChartSeries<object>>
    {
        /// <summary>
        /// Name of appropriate <see cref="FlexChart{T}" /> collection.
        /// </summary>
        /// <value>Value of "Series".</value>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }

        /// <summary>
        /// Series are added to the chart's "Series" collection.
        /// </summary>
        private string _collectionName = "Series";

        /// <summary>
        ///  Gets or sets the chart type to be displayed.
        /// </summary>
        public ChartType ChartType
        {
            get
            {
                // Column is the chart type reported when unset.
                return InnerHelper.GetPropertyValue(nameof(ChartType), ChartType.Column);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(ChartType), value);
            }
        }
    }

    /// <summary>
    /// Base helper class to support <see cref="ChartSeriesTagHelper"/> and <see cref="ChartRadarSeriesTagHelper"/> classes.
    /// </summary>
    public class ChartSeriesBaseTagHelper<T, TControl> : SettingTagHelper<TControl> where TControl : ChartSeriesBase<T>
    {
        /// <summary>
        /// Name of appropriate <see cref="FlexChart{T}" /> collection.
        /// </summary>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }

        /// <summary>
        /// Default collection key for derived series helpers that don't override it.
        /// </summary>
        private string _collectionName = "ChartSeriesBases";

        /// <summary>
        /// Gets or sets the size of the symbol in pixels. Default value is 0, which causes FlexChart to calculate it based on the Chart's size (0.02 * Math.Min(Width, Height)).
        /// </summary>
        public int SymbolSize
        {
            get
            {
                // 0 means the size is computed from the chart: a 400x300 chart gives 0.02 * 300 =
                // 6 pixels.
                return InnerHelper.GetPropertyValue<int>(nameof(SymbolSize));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(SymbolSize), value);
            }
        }

        /// <summary>
        /// Gets or sets the shapes in the chart.
        /// </summary>
        public Marker SymbolMarker
        {
            get
            {
                // Dot is the marker reported when unset.
                return InnerHelper.GetPropertyValue<Marker>(nameof(SymbolMarker), Marker.Dot);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(SymbolMarker), value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the property that contains X values for this <see cref="ChartSeriesBase"/>.
        /// </summary>
        public string BindingX
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(BindingX));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(BindingX), value);
            }
        }

        /// <summary>
        /// Gets or sets the binding for this element.
        /// </summary>
        public string Binding
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(Binding));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Binding), value);
            }
        }

        /// <summary>
        /// Gets or sets the series name to show in the legend. By default this property is set to the value of the
        /// Binding property. If present, the ChartName property will take precedence over the binding name.
        /// </summary>
        public string Name
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(Name));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Name), value);
            }
        }

        /// <summary>
        /// Gets or sets css class of the series.
        /// </summary>
        [HtmlAttributeName("class")]
        public string CssClass
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(CssClass));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(CssClass), value);
            }
        }

        /// <summary>
        /// Gets or sets a value that determines if the series should be kept out of bounds.
        /// </summary>
        public SeriesVisibility Visibility
        {
            get
            {
                // Visible is the default visibility.
                return InnerHelper.GetPropertyValue<SeriesVisibility>(nameof(Visibility), SeriesVisibility.Visible);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Visibility), value);
            }
        }


        /// <summary>
        /// Gets or sets the axis x.
        /// </summary>
        public ChartAxis<T> AxisX
        {
            get
            {
                return InnerHelper.GetPropertyValue<ChartAxis<T>>(nameof(AxisX));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(AxisX), value);
            }
        }

        /// <summary>
        /// Gets or sets the axis y.
        /// </summary>
        public ChartAxis<T> AxisY
        {
            get
            {
                return InnerHelper.GetPropertyValue<ChartAxis<T>>(nameof(AxisY));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(AxisY), value);
            }
        }

        /// <summary>
        /// Gets or sets a SVGStyle object that defines the style of the series.
        /// You can set modifications to this value.
        /// </summary>
        public SVGStyle Style
        {
            get
            {
                return InnerHelper.GetPropertyValue<SVGStyle>(nameof(Style));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Style), value);
            }
        }

        /// <summary>
        /// Gets or sets a SVGStyle object that defines the style of the symbols in the series.
        /// You can set modifications to this value.
        /// </summary>
        public SVGStyle SymbolStyle
        {
            get
            {
                return InnerHelper.GetPropertyValue<SVGStyle>(nameof(SymbolStyle));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(SymbolStyle), value);
            }
        }

        /// <summary>
        /// Gets or sets a handler to run before a series is rendered.
        /// </summary>
        /// <value>
        /// The handler.
        /// </value>
        public string Rendering
        {
            get
            {
                // Stored under "OnClientRendering" to bind to the client rendering event.
                return InnerHelper.GetPropertyValue<string>("OnClientRendering");
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientRendering", value);
            }
        }

        /// <summary>
        /// Gets the style of the series.
        /// </summary>
        public SVGStyle AltStyle
        {
            get
            {
                return InnerHelper.GetPropertyValue<SVGStyle>(nameof(AltStyle));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(AltStyle), value);
            }
        }

        /// <summary>
        /// Gets or sets a handler to run after a series is rendered.
        /// </summary>
        public string Rendered
        {
            get
            {
                // Stored under "OnClientRendered".
                return InnerHelper.GetPropertyValue<string>("OnClientRendered");
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientRendered", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether missing x or y values should be replaced with zero or extrapolated from the available values.
        /// </summary>
        public bool InterpolateNulls
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(InterpolateNulls), false);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(InterpolateNulls), value);
            }
        }

        /// <summary>
        /// Gets or sets the content template to display as the tooltip of the series.
        /// </summary>
        /// <remarks>
        /// See <see cref="ItemFormatter"/> for more details of formatting options.
        ///
        /// The series' formatters have the following parameters:
        ///
        /// <code language="javascript">
        ///         function(hitTestInfo) { }
        /// </code>
        ///
        /// Property <c>hitTestInfo</c> contains all requested information about that element (e.g. values for example) that is located at this position.
        /// </remarks>
        public string TooltipContent
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(TooltipContent));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(TooltipContent), value);
            }
        }

        /// <summary>
        /// Gets or sets a JavaScript function to customize the appearance of the data points in the series.
        /// </summary>
        /// <remarks>
        /// If defined item fomatter need to return IDictionary&lt;string, string>.
        ///
        /// Keys of returned dictionary should be one of the following:
        ///
        /// 'label' - Optional. Controls the content of the label. If not set, the label shows the text of the axis label.
        /// 'text' - Optional. Controls the content of text. If not set, it shows the text of the axis label.
        /// 'style-name' - Optional. Set of standard .NET CSS class names to add to the element.
        /// 'chart-element-name' - Set of standard .NET CSS class names to add to the element.
        /// 'color' - Optional. Color's value can be a standard .NET CSS color names or RGB values (0x...). This changes the default symbol color.
        /// 'symbol-type' - Optional. Supported values are standard .NET CSS class names, and the elements transform-translate-x and transform-translate-y.
        /// 'rotation' - Optional. Rotation takes effect only to the text element.
        /// 
        /// e.g
        /// <code language="html">
        ///         function(hitTestInfo)
        ///         {
        ///             return {
        ///                 'text':'Item #' + hitTestInfo.dataIndex,
        ///                 'chart-element-name':helper.unquotedString('qwqw-white'),
        ///                 'transform-translate-y':helper.unquotedString('6'),
        ///                 'transform-translate-x':helper.unquotedString('6'),
        ///                 'style-name':helper.unquotedString('+alchart-symbol dorviro-clr-7'),
        ///             };
        ///         };
        /// </code>
        /// </remarks>
        public string ItemFormatter
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(ItemFormatter));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(ItemFormatter), value);
            }
        }

        /// <summary>
        /// Gets an object instance for populating with value from the HTML markup, or to be bound to nested HTML elements.
        /// </summary>
        /// <param name="parent">The object being attached to.</param>
        /// <returns>
        /// The property value to be assigned to, if different than the current value.
        /// May be the same value if assignment not required.
        /// </returns>
        protected override TControl GetObjectInstance(object parent)
        {
            // The series is tied to its chart only if it has no owner yet, so an owner set earlier
            // is kept.
            TControl o = base.GetObjectInstance(parent);

            if (o._owner == null)
            {
                // If the parent is not a FlexChartCore, the cast gives null and the owner stays
                // unset.
                o._owner = parent as FlexChartCore<T>;
            }

            return o;
        }

        /// <summary>
        /// Processes the attributes.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parent">The parent.</param>
        protected override void ProcessAttributes(TagHelperContext context, object parent)
        {
            // Add the Chart reference to the Axis
            if (AxisX != null)
                AxisX._owner = parent as FlexChart<T>;
            // An axis set as an attribute gets the parent chart as its owner before processing; a
            // parent that is not a FlexChart leaves it null.
            if (AxisY != null)
                AxisY._owner = parent as FlexChart<T>;

            // Owners are set first so the axes are linked to the chart when base processing uses
            // them.
            base.ProcessAttributes(context, parent);
        }
    }
}
