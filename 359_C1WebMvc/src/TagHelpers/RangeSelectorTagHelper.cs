/*
 * Binds the c1-range-selector element to a range selector extender over object-typed data, kept in
 * the Extenders collection. Each attribute is read and written through InnerHelper under a
 * property name. Most names match the attribute, but RangeChanged is stored as
 * OnClientRangeChanged.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-range-selector")]
    public class RangeSelectorTagHelper : ExtenderTagHelper<RangeSelector<object>>
    {
        private string _collectionName = "Extenders";
        protected override string CollectionName => _collectionName;

        public bool IsVisible
        {
            get { return InnerHelper.GetPropertyValue<bool>("IsVisible", false); }
            set { InnerHelper.SetPropertyValue("IsVisible", value); }
        }

        /// <summary>
        /// Min and Max are nullable floats whose default argument is null, which lets an unset
        /// bound differ from an explicit 0.
        /// </summary>
        public float? Min
        {
            get { return InnerHelper.GetPropertyValue<float?>("Min", null); }
            set { InnerHelper.SetPropertyValue("Min", value); }
        }

        public float? Max
        {
            get { return InnerHelper.GetPropertyValue<float?>("Max", null); }
            set { InnerHelper.SetPropertyValue("Max", value); }
        }

        public Orientation Orientation
        {
            get { return InnerHelper.GetPropertyValue<Orientation>("Orientation", C1.Web.Mvc.Chart.Orientation.X); }
            set { InnerHelper.SetPropertyValue("Orientation", value); }
        }

        /// <summary>
        /// The attribute name and the stored name differ here, so any lookup by property name must
        /// use OnClientRangeChanged rather than RangeChanged.
        /// </summary>
        public string RangeChanged
        {
            get { return InnerHelper.GetPropertyValue<string>("OnClientRangeChanged", null); }
            set { InnerHelper.SetPropertyValue("OnClientRangeChanged", value); }
        }

        public bool Seamless
        {
            get { return InnerHelper.GetPropertyValue<bool>("Seamless", false); }
            set { InnerHelper.SetPropertyValue("Seamless", value); }
        }

        /// <summary>
        /// Unlike Min and Max, MinScale and MaxScale are non-nullable doubles with 0.0 as the
        /// default argument.
        /// </summary>
        public double MinScale
        {
            get { return InnerHelper.GetPropertyValue<double>("MinScale", 0.0d); }
            set { InnerHelper.SetPropertyValue("MinScale", value); }
        }

        public double MaxScale
        {
            get { return InnerHelper.GetPropertyValue<double>("MaxScale", 0.0d); }
            set { InnerHelper.SetPropertyValue("MaxScale", value); }
        }
    }
}
