using C1.Web.Mvc.TagHelpers;

namespace C1.Web.Mvc.Finance.TagHelpers
{
    /// <summary>
    /// Abstract class that serves as the base class for tag helpers for <see cref="WilliamsR{T}"/> class.
    /// </summary>
    public abstract class SingleOverlayIndicatorBaseTagHelper<T, TControl> : ExtraSeriesTagHelper<T, TControl>
            where TControl : SingleOverlayIndicatorBase<T>
    {
        private string _collectionName = "Series";
        /// <summary>
        /// The helper is registered under this collection name, so a value that differs from the
        /// chart's series collection would keep the indicator from being added to the chart.
        /// </summary>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }

        /// <summary>
        /// Gets or sets the period to calculate the indicator over.
        /// </summary>
        public double Period
        {
            get
            {
                // When no period has been set, the getter returns 0 instead of failing.
                return InnerHelper.GetPropertyValue("Period", 0d);
            }
            set
            {
                // The value is stored under the key "Period", so it must match the property name
                // on the indicator.
                InnerHelper.SetPropertyValue("Period", value);
            }
        }
    }
}
