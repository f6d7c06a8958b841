/*
 * Binds the c1-flex-chart-movingaverage element to a moving-average trend line over object-typed
 * data. Its data may come from an items, OData or OData virtual source child, and each attribute
 * is read and written by name through InnerHelper.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-flex-chart-movingaverage")]
    [RestrictChildren("c1-flex-chart-axis", new[] { "c1-items-source", "c1-odata-source", "c1-odata-virtual-source" })]
    public class MovingAverageTagHelper : TrendLineBaseTagHelper<object, MovingAverage<object>>
    {
        private string _collectionName = "Series";
        protected override string CollectionName => _collectionName;

        public MovingAverageType Type
        {
            get { return InnerHelper.GetPropertyValue<MovingAverageType>("Type", C1.Web.Mvc.Chart.MovingAverageType.Simple); }
            set { InnerHelper.SetPropertyValue("Type", value); }
        }

        public int Period
        {
            // Period passes 0 as its default argument, and Type passes Simple.
            get { return InnerHelper.GetPropertyValue<int>("Period", 0); }
            set { InnerHelper.SetPropertyValue("Period", value); }
        }
    }
}
