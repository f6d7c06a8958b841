using Microsoft.AspNetCore.Mvc.Rendering;
using SmartAssembly.Attributes;
using C1.Web.Mvc;
using Microsoft.AspNetCore.Html;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the tooltip for target chart.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    public partial class ChartTooltip : TooltipBase
    {
        #region ** ctor
        /// <summary>
        /// Internal, so tooltips are created inside the assembly; defaults come from TooltipBase.
        /// </summary>
        internal ChartTooltip()
        {
            Initialize();
        }

        /// <summary>
        /// No defaults of its own, so Threshold stays 0 unless set.
        /// </summary>
        private void Initialize()
        {
        }
        #endregion
        #region ** object models
        /// <summary>
        /// Gets or sets the content for tooltip. 
        /// </summary>
        /// <remarks>
        /// The content can has special syntax to show different values as part of the tooltip.
        /// </remarks>
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets the concerned radius of the cursor.
        /// If the cursor hits a point or bar, the tooltip will be shown.
        /// </summary>
        public int Threshold { get; set; }

        #endregion
    }
}
