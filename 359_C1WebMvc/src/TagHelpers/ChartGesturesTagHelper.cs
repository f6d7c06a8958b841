using C1.Web.Mvc.Chart;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// The ChartGesturesTagHelper can decorated with FlexChart to allow zoom with gestures.
    /// </summary>
    [HtmlTargetElement("dorviro-gestures")]
    public class ChartGesturesTagHelper : ExtenderTagHelper<ChartGestures<object>>
    {
        /// <summary>
        /// Name of appropriate FlexChart collection.
        /// </summary>
        /// <value>Value of "Extenders".</value>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }

        /// <summary>
        /// Gestures are attached through the chart's "Extenders" collection.
        /// </summary>
        private string _collectionName = "Extenders";

        /// <summary>
        /// Gets or sets a value indicating whether enable to zoom and move the chart with gestures.
        /// </summary>
        public bool Enable
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(Enable), false);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Enable), value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating which axes can be moved and zoomed when using interactive features.
        /// </summary>
        public InteractiveAxes InteractiveAxes
        {
            get
            {
                // Only the X axis is interactive unless set otherwise.
                return InnerHelper.GetPropertyValue(nameof(InteractiveAxes), InteractiveAxes.X);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(InteractiveAxes), value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating which action will be performed by the mouse default.
        /// </summary>
        public MouseAction MouseAction
        {
            get
            {
                // Zoom is the reported mouse action when unset.
                return InnerHelper.GetPropertyValue(nameof(MouseAction), MouseAction.Zoom);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(MouseAction), value);
            }
        }

        /// <summary>
        /// Gets or sets the chart plot position.
        /// </summary>
        public float PosX
        {
            get
            {
                // Position values read as 0 when not set.
                return InnerHelper.GetPropertyValue(nameof(PosX), 0f);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(PosX), value);
            }
        }

        /// <summary>
        /// Gets or sets the chart plot position.
        /// </summary>
        public float PosY
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(PosY), 0f);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(PosY), value);
            }
        }

        /// <summary>
        /// Gets or sets the scale of the chart plot.
        /// </summary>
        public float ScaleX
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(ScaleX), 1f);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(ScaleX), value);
            }
        }

        /// <summary>
        /// Gets or sets the scale of the chart plot.
        /// </summary>
        public float ScaleY
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(ScaleY), 1f);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(ScaleY), value);
            }
        }
    }
}
