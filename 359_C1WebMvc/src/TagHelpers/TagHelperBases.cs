// Written from their callers (the chart and error tooltip tags, the function series and moving average tags, the extra
// map layer tags derive from them): the tag helper bases of the tooltips, the trend lines and the map layers, each
// taking its control's own attributes through the tag's property bag as the series tag helper does.
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// The base of the tag helpers of the tooltips.
    /// </summary>
    public abstract class TooltipBaseTagHelper<TControl> : SettingTagHelper<TControl> where TControl : TooltipBase
    {
        /// <summary>
        /// Gets or sets the distance between the tooltip and its target, in pixels.
        /// </summary>
        public int Gap
        {
            get { return InnerHelper.GetPropertyValue<int>(nameof(Gap)); }
            set { InnerHelper.SetPropertyValue(nameof(Gap), value); }
        }

        /// <summary>
        /// Gets or sets the delay before the tooltip hides, in milliseconds.
        /// </summary>
        public int HideDelay
        {
            get { return InnerHelper.GetPropertyValue<int>(nameof(HideDelay)); }
            set { InnerHelper.SetPropertyValue(nameof(HideDelay), value); }
        }

        /// <summary>
        /// Gets or sets the delay before the tooltip shows, in milliseconds.
        /// </summary>
        public int ShowDelay
        {
            get { return InnerHelper.GetPropertyValue<int>(nameof(ShowDelay)); }
            set { InnerHelper.SetPropertyValue(nameof(ShowDelay), value); }
        }

        /// <summary>
        /// Gets or sets whether the tooltip shows at the mouse position.
        /// </summary>
        public bool ShowAtMouse
        {
            get { return InnerHelper.GetPropertyValue<bool>(nameof(ShowAtMouse)); }
            set { InnerHelper.SetPropertyValue(nameof(ShowAtMouse), value); }
        }

        /// <summary>
        /// Gets or sets the CSS class of the tooltip.
        /// </summary>
        [HtmlAttributeName("class")]
        public string CssClass
        {
            get { return InnerHelper.GetPropertyValue<string>(nameof(CssClass)); }
            set { InnerHelper.SetPropertyValue(nameof(CssClass), value); }
        }

        /// <summary>
        /// Gets or sets the client event handler called before the tooltip shows.
        /// </summary>
        public string Popup
        {
            get { return InnerHelper.GetPropertyValue<string>("OnClientPopup"); }
            set { InnerHelper.SetPropertyValue("OnClientPopup", value); }
        }
    }

    /// <summary>
    /// The base of the tag helpers of the trend lines.
    /// </summary>
    public abstract class TrendLineBaseTagHelper<T, TControl> : ChartSeriesBaseTagHelper<T, TControl> where TControl : TrendLineBase<T>
    {
        /// <summary>
        /// Gets or sets the number of points the trend line is drawn with.
        /// </summary>
        public int SampleCount
        {
            get { return InnerHelper.GetPropertyValue<int>(nameof(SampleCount)); }
            set { InnerHelper.SetPropertyValue(nameof(SampleCount), value); }
        }
    }

    /// <summary>
    /// The base of the tag helpers of the map layers.
    /// </summary>
    public abstract class MapLayerBaseTagHelper<T, TControl> : SettingTagHelper<TControl> where TControl : MapLayerBase<T>
    {
        /// <summary>
        /// Gets or sets the URL of the layer's data.
        /// </summary>
        public string Url
        {
            get { return InnerHelper.GetPropertyValue<string>(nameof(Url)); }
            set { InnerHelper.SetPropertyValue(nameof(Url), value); }
        }

        /// <summary>
        /// Gets or sets the client event handler called when the layer's items source has changed.
        /// </summary>
        public string ItemsSourceChanged
        {
            get { return InnerHelper.GetPropertyValue<string>("OnClientItemsSourceChanged"); }
            set { InnerHelper.SetPropertyValue("OnClientItemsSourceChanged", value); }
        }
    }
}
