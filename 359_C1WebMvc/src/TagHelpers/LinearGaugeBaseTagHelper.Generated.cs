using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="LinearGaugeBase"/> TagHelper.
    /// </summary>
    public abstract partial class LinearGaugeBaseTagHelper<TControl> : GaugeTagHelper<TControl>
        where TControl : LinearGaugeBase
    {
        /// <summary>
        /// <para>Gets or sets a value indicating whether
        /// the direction of the gauge is horizontal or vertical.</para>
        /// </summary>
        public GaugeDirection Direction
        {
            // Direction is the only option that the linear gauge adds to the shared gauge
            // settings.
            get { return TObject.Direction; }
            set { TObject.Direction = value; }
        }
    }
}
