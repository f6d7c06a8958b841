using C1.Web.Mvc.Chart;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Text.Encodings.Web;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// The ChartTooltipTagHelper visualizes Tooltip in flex chart.
    /// </summary>
    [HtmlTargetElement("c1-flex-chart-tooltip")]
    public class ChartTooltipTagHelper : TooltipBaseTagHelper<ChartTooltip>
    {
        /// <summary>
        /// Name of appropriate <see cref="FlexChart{T}" /> collection.
        /// </summary>
        /// <value>Value of "ChartTooltips".</value>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }

        /// <summary>
        /// Tooltip settings go into the "ChartTooltips" collection.
        /// </summary>
        private string _collectionName = "ChartTooltips";

        /// <summary>
        /// Gets or sets the content to place within the tooltip (you can reference property values
        /// using curly braces syntax).
        /// Default value is also a particular property name, within curly braces: {y}.
        /// </summary>
        /// <value>
        /// Value of Content.
        /// </value>
        /// <remarks>
        /// Content values: 
        /// x - Value of series' x axis content.
        /// y - Value of series' y axis content.
        /// name - Name of series.name or x axis. If item value name is null then the name is "Series".
        ///
        /// If use &lt;br/> it will split all to values in a new row.
        /// e.g
        /// <code language="html">
        ///     &lt;c1-flex-chart-tooltip content="&lt;b&gt;{name}&lt;/b&gt;&lt;br/&gt; &lt;b&gt;X &lt;/b&gt; : {x}&lt;br/&gt;&lt;b&gt;Y(formated) &lt;/b&gt; : {y:N2} " /&gt;
        /// </code>
        /// the output will the specific format in four rows.
        /// </remarks>
        public string Content
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(Content));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Content), value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating a threshold value to determine if tooltips are shared or Individual to point.
        /// </summary>
        public int Threshold
        {
            get
            {
                // Threshold reads as 0 when unset.
                return InnerHelper.GetPropertyValue<int>(nameof(Threshold));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Threshold), value);
            }
        }

        /// <summary>
        /// Tells children the name of the class's instance when attached to
        /// an 'owner' property.
        /// </summary>
        protected override string CustomDefaultPropertyName
        {
            get
            {
                // Nested child elements attach to this instance through the owner's "Tooltip"
                // property.
                return "Tooltip";
            }
        }
    }
}
