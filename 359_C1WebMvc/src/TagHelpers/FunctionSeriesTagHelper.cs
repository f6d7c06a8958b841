using C1.Web.Mvc.Chart;
using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Contains logic for FunctionSeriesTagHelper
    /// </summary>
    public class FunctionSeriesTagHelper<T, TControl> : TrendLineBaseTagHelper<T, TControl> where TControl : FunctionSeries<T>
    {
        /// <summary>
        /// Because this class is generic, it is not matched to any element itself. A closed
        /// subclass with a target element is needed before it can be used in markup.
        /// </summary>
        private string _collectionName = "FunctionSeriess";
        protected override string CollectionName
        {
            get { return _collectionName; }
        }

        /// <summary>
        /// Gets or sets the minimum value for the equation evaluation.
        /// </summary>
        public double? Min
        {
            // Null leaves the lower bound unset. Min and Max are not checked against each other
            // here, so Min greater than Max is stored as given.
            get { return InnerHelper.GetPropertyValue<double?>(nameof(Min), null); }
            set { InnerHelper.SetPropertyValue(nameof(Min), value); }
        }

        /// <summary>
        /// Gets or sets the maximum value for the equation evaluation.
        /// </summary>
        public double? Max
        {
            get { return InnerHelper.GetPropertyValue<double?>(nameof(Max), null); }
            set { InnerHelper.SetPropertyValue(nameof(Max), value); }
        }
    }
}
