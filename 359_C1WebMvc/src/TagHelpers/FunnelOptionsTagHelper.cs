using C1.Web.Mvc.Chart;
using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Contains logic for FunnelOptionsTagHelper
    /// </summary>
    [HtmlTargetElement("c1-funnel-options")]
    public class FunnelOptionsTagHelper : SettingTagHelper<FunnelOptions>
    {
        private string _collectionName = "FunnelOptionss";
        protected override string CollectionName
        {
            get { return _collectionName; }
        }

        /// <summary>
        /// Gets or sets the relative width of the funnel neck from 1% to 99%.
        /// The neck is a short cylinder at the bottom of the funnel.
        /// </summary>
        public float NeckWidth
        {
            // No range check is made here. A value outside 1 to 99 is stored as written, and so is
            // the fallback of 0 used when the attribute is unset.
            get { return InnerHelper.GetPropertyValue<float>(nameof(NeckWidth), 0); }
            set { InnerHelper.SetPropertyValue(nameof(NeckWidth), value); }
        }

        /// <summary>
        /// Gets or sets the relative height of the funnel neck from 1% to 99%.
        /// The neck is a short cylinder at the bottom of the funnel.
        /// </summary>
        public float NeckHeight
        {
            // NeckHeight follows the same rule as NeckWidth: the value is stored without clamping.
            get { return InnerHelper.GetPropertyValue<float>(nameof(NeckHeight), 0); }
            set { InnerHelper.SetPropertyValue(nameof(NeckHeight), value); }
        }

        /// <summary>
        /// Gets or sets the type of the funnel.
        /// </summary>
        /// <remarks>There are two available types of funnel: Default and Inverted.</remarks>
        public FunnelType Type
        {
            // Default is the funnel type read back when none was set.
            get { return InnerHelper.GetPropertyValue<FunnelType>(nameof(Type), FunnelType.Default); }
            set { InnerHelper.SetPropertyValue(nameof(Type), value); }
        }

        /// <summary>
        /// Rather than joining a collection, this helper gives the base class the fixed name
        /// Funnel, so the options are placed on the parent under that name.
        /// </summary>
        public override string C1Property
        {
            get { return "Funnel"; }
        }
    }

}
