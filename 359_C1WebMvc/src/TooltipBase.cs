using Microsoft.AspNetCore.Mvc.Rendering;
using SmartAssembly.Attributes;
using C1.Web.Mvc;
using Microsoft.AspNetCore.Html;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// BaseClass for chart tooltip and error tooltip.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    public partial class TooltipBase
    {
        #region ** ctor
        /// <summary>
        /// Internal, so only ChartTooltip and ErrorTooltip here derive it.
        /// </summary>
        internal TooltipBase()
        {
            Initialize();
        }

        private void Initialize()
        {
            // HTML content and Above position must match the DefaultValue attributes; Gap and the
            // delays stay 0 here.
            this.IsContentHtml = true;
            this.Position = PopupPosition.Above;
        }
        #endregion

        #region ** object models
        /// <summary>
        /// Gets or sets how much space to leave visible between the mouse pointer and the tooltip. 
        /// Defaults to 12 pixels.
        /// </summary>
        public int Gap { get; set; }

        /// <summary>
        /// Gets or sets how long to keep the popup visible before hiding it (in milliseconds).
        /// </summary>
        public int HideDelay { get; set; }

        /// <summary>
        /// Gets or sets whether the content of tooltip is an HTML fragment. Defaults to true.
        /// </summary>
        /// <remarks>
        /// By default TooltipBase tag helper will generate the markup content as the HTML,
        /// if developers want to change the generated markup with the First tag "<". In this
        /// condition developers need to change the <see cref="TooltipBase.IsContentHtml"/> to indicate
        /// the markup should be encoded or not.
        /// </remarks>
        [DefaultValue(true)]
        public bool IsContentHtml { get; set; }

        /// <summary>
        /// Gets or sets how long to wait before showing the popup (in milliseconds).
        /// </summary>
        public int ShowDelay { get; set; }

        /// <summary>
        /// Gets or sets the event handler which will be invoked before tooltip is shown.
        /// </summary>
        public string OnClientPopup { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show tooltip at the current mouse position.
        /// </summary>
        public bool ShowAtMouse { get; set; }

        /// <summary>
        /// Gets or sets a css class for tooltip that can be defined by users to customize the tooltip style.
        /// </summary>
        public string CssClass { get; set; }

        /// <summary>
        /// Gets or sets the position of the tooltip. 
        /// </summary>
        [DefaultValue(PopupPosition.Above)]
        public PopupPosition Position { get; set; }

        #endregion
    }
}
