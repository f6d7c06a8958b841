using C1.Web.Mvc.Chart;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Represents additional chart series that displays error values as error bars.
    /// Error bars can be added to series displayed in bar, bubble, candlestick,
    /// column, line, line symbols, scatter, spline, or spline symbols charts.
    /// </summary>
    /// <remarks>
    /// Error bars are values associated with an amount of error or uncertainty. 
    /// The statistical, measured, or calculated error values are based on the type 
    /// of error displayed.
    /// </remarks>
    [HtmlTargetElement("c1-flex-chart-error-bar")]
    public class ErrorBarTagHelper: ExtraSeriesTagHelper<object, ErrorBar<object>>
    {
        /// <summary>
        /// Gets the name of the corresponding collection member in parent object via Reflection.
        /// It's used to instantiate the corresponding ComponentTagHelper via reflection.
        /// </summary>
        protected override string CollectionName => _collectionName;
        /// <summary>
        /// Error bars go into the parent's Series member, not a separate collection. This replaces
        /// the ExtraSeriess name of the base helper.
        /// </summary>
        private string _collectionName = "Series";

        /// <summary>
        /// Gets or sets the direction of the chart error bars.
        /// </summary>
        public ErrorBarDirection Direction
        {
            // Both is the fallback when no direction attribute is given.
            get { return this.InnerHelper.GetPropertyValue<ErrorBarDirection>(@"Direction", ErrorBarDirection.Both); }
            set { this.InnerHelper.SetPropertyValue(@"Direction", value); }
        }
        /// <summary>
        /// Gets or sets the error amount type of the error bars.
        /// </summary>
        public ErrorAmount ErrorAmount
        {
            // FixedValue is the fallback. How Value is read depends on this setting, so the two
            // should be set together.
            get { return this.InnerHelper.GetPropertyValue<ErrorAmount>(@"ErrorAmount", ErrorAmount.FixedValue); }
            set { this.InnerHelper.SetPropertyValue(@"ErrorAmount", value); }
        }
        /// <summary>
        /// Gets or sets the style of the error bars.
        /// </summary>
        public SVGStyle ErrorBarStyle
        {
            // Null means no style was given.
            get { return this.InnerHelper.GetPropertyValue<SVGStyle>(@"ErrorBarStyle", null); }
            set { this.InnerHelper.SetPropertyValue(@"ErrorBarStyle", value); }
        }
        /// <summary>
        /// Gets or sets the amount of error measured in values against each of the 
        /// data points.
        /// </summary>
        /// <remarks>
        /// In Standard Error (StdErr), this property represents the amount 
        /// multiplied by the standard error. In a Cusom error bar, set this 
        /// to the single number value. To set different positive and negative 
        /// values, use the <see cref="PositiveValue"/> and
        /// <see cref="NegativeValue"/> properties.
        /// </remarks>
        public object Value
        {
            // Typed object so a single number or another form can be forwarded. No check against
            // ErrorAmount is made here.
            get { return this.InnerHelper.GetPropertyValue<object>(@"Value", null); }
            set { this.InnerHelper.SetPropertyValue(@"Value", value); }
        }
        /// <summary>
        /// Gets or sets the end style of the error bars.
        /// </summary>
        public ErrorBarEndStyle EndStyle
        {
            // Cap is the fallback end style.
            get { return this.InnerHelper.GetPropertyValue<ErrorBarEndStyle>(@"EndStyle", ErrorBarEndStyle.Cap); }
            set { this.InnerHelper.SetPropertyValue(@"EndStyle", value); }
        }
    }
}
