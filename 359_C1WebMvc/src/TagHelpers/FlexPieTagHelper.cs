using System;
using System.Linq;
using C1.Web.Mvc.Chart;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Taghelper for <see cref="FlexPie{T}"/> control.
    /// </summary>
    [HtmlTargetElement("c1-flex-pie")]
    [RestrictChildren("c1-items-source", "c1-odata-source", "c1-odata-virtual-source", "c1-flex-chart-title-style",
        "c1-flex-pie-datalabel", "c1-flex-chart-tooltip", "dorviro-animation", "dorviro-legend")]
    public class FlexPieTagHelper : FlexPieBaseTagHelper<object, FlexPie<object>>
    {
    }
    /// <summary>
    /// Tag helper for the <see cref="FlexPieBase{T}"/> control.
    /// </summary>
    /// <typeparam name="T">The type of objects in <see cref="FlexPieBase{T}.ItemsSource"/> collection.</typeparam>
    /// <typeparam name="TControl">Type of the target element control that inherits FlexPieBase.</typeparam>
    public abstract class FlexPieBaseTagHelper<T, TControl> : FlexChartBaseTagHelper<T, TControl> where TControl : FlexPieBase<T>
    {
        #region ** options

        /// <summary>
        /// Gets or sets the name of the property that the pie data comes from.
        /// </summary>
        public virtual string BindingName
        {
            // Names the item property that supplies each slice's value.
            get { return TObject.BindingName; }
            set { TObject.BindingName = value; }
        }

        /// <summary>
        /// Gets or sets thickness of the doghnut ring. Set <see cref="InnerRadius"/> to 0 for a pie chart.
        /// </summary>
        public float InnerRadius
        {
            // Zero draws a full pie. A larger value cuts a hole in the middle and turns it into a
            // donut.
            get { return TObject.InnerRadius; }
            set { TObject.InnerRadius = value; }
        }

        /// <summary>
        /// Gets or sets if the pie should animate to its starting position.
        /// </summary>
        public bool IsAnimated
        {
            get { return TObject.IsAnimated; }
            set { TObject.IsAnimated = value; }
        }

        /// <summary>
        /// Gets or sets the pie offset from the center as a percentage of the default offset.
        /// </summary>
        public float Offset
        {
            // Given as a percentage of the default offset, so it is relative, not a pixel
            // distance.
            get { return TObject.Offset; }
            set { TObject.Offset = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the direction of pie slices is reversed.
        /// </summary>
        public bool Reversed
        {
            get { return TObject.Reversed; }
            set { TObject.Reversed = value; }
        }

        /// <summary>
        /// Gets or sets the selected item offset from the center as a percentage of the default offset.
        /// </summary>
        public float SelectedItemOffset
        {
            // Also a percentage of the default offset. It applies only to the selected slice.
            get { return TObject.SelectedItemOffset; }
            set { TObject.SelectedItemOffset = value; }
        }

        /// <summary>
        /// Gets or sets the position of the selected item within the Pie. When a pie chart's SelectedItemOffset property is also set then it takes precedence.
        /// </summary>
        public Chart.Position SelectedItemPosition
        {
            // The summary says SelectedItemOffset takes precedence when both are set. Nothing in
            // this property enforces that.
            get { return TObject.SelectedItemPosition; }
            set { TObject.SelectedItemPosition = value; }
        }

        /// <summary>
        /// Gets or sets the start angle of the first pie slice.
        /// </summary>
        public float StartAngle
        {
            get { return TObject.StartAngle; }
            set { TObject.StartAngle = value; }
        }

        /// <summary>
        /// Gets or sets the index of the selected pie slice.
        /// </summary>
        public int SelectedIndex
        {
            // An index into the slices, which come from the items source in order.
            get { return TObject.SelectedIndex; }
            set { TObject.SelectedIndex = value; }
        }

        /// <summary>
        /// Gets or sets the comma-seperated names of the properties used to provide the X, Y,... values of the chart.
        /// </summary>
        public string Binding
        {
            // A comma-separated list of property names, passed through as one string without being
            // split here.
            get { return TObject.Binding; }
            set { TObject.Binding = value; }
        }

        /// <summary>
        /// Gets or sets the text to show inside the donut, when applicable.
        /// </summary>
        public string InnerText
        {
            // Has an effect only when InnerRadius leaves room for a donut hole.
            get { return TObject.InnerText; }
            set { TObject.InnerText = value; }
        }

        /// <summary>
        /// Gets or sets the style to use for the text inside the donut, when applicable.
        /// </summary>
        public SVGStyle InnerTextStyle
        {
            get { return TObject.InnerTextStyle; }
            set { TObject.InnerTextStyle = value; }
        }

        /// <summary>
        /// Gets or sets the maxmium number of charts on a horizontal line before wrapping at next line occurs.
        /// </summary>
        public int ChartsPerLine
        {
            // Sets how many pies go on each horizontal line before the rest wrap onto the next
            // line.
            get { return TObject.ChartsPerLine; }
            set { TObject.ChartsPerLine = value; }
        }

        /// <summary>
        /// Gets or sets the comma seperated title corresponding to the individual Pie Charts.
        /// </summary>
        public virtual string Titles
        {
            get
            {
                // Stored as a single comma-separated string, one title per pie, and passed through
                // without being split.
                return TObject.Titles;
            }
            set
            {
                TObject.Titles = value;
            }
        }
        #endregion
    }
}
