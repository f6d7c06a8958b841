using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Tag Helper class for BreakEven.
    /// </summary>
    [HtmlTargetElement("c1-flex-chart-breakeven")]
    public class BreakEvenTagHelper : ExtraSeriesTagHelper<object, BreakEven<object>>
    {
        /// <summary>
        /// Name of appropriate FlexChart collection.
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
        /// Break-even is registered as a series in the chart's "Series" collection.
        /// </summary>
        private string _collectionName = "Series";

        /// <summary>
        /// Gets or sets the total amount of product in the break-even point.
        /// </summary>
        public int FixedCost
        {
            get
            {
                // Costs and price are whole numbers; fractional amounts cannot be expressed
                // through these attributes.
                return InnerHelper.GetPropertyValue(nameof(FixedCost), 0);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(FixedCost), value);
            }
        }

        /// <summary>
        /// Gets or sets the cost per product unit in the break-even point.
        /// </summary>
        public int VariableCost
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(VariableCost), 0);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(VariableCost), value);
            }
        }

        /// <summary>
        /// Gets or sets the sales price of a product unit in the break-even point.
        /// </summary>
        public int SalesPrice
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(SalesPrice), 0);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(SalesPrice), value);
            }
        }

        /// <summary>
        /// Gets or sets the objects that define style for area above and below the break point,
        /// </summary>
        /// <value>
        /// By default this property is set to an instance of <see cref="BreakEvenStyles"/> class.
        /// Set the <see cref="AboveStyle"/> and <see cref="BelowStyle"/> properties of this object to style the area
        /// above and below the break point, respectively.
        /// </value>
        public BreakEvenStyles Styles
        {
            get
            {
                // Returns null until Styles is assigned, since no default instance is supplied
                // here.
                return InnerHelper.GetPropertyValue<BreakEvenStyles>(nameof(Styles));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Styles), value);
            }
        }
    }
}
