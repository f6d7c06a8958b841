using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.Extensions.Options;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Tag helper for the <see cref="FlexMap{T}"/> control.
    /// </summary>
    [HtmlTargetElement("c1-flex-map")]
    public class FlexMapTagHelper : FlexChartBaseTagHelper<object, FlexMap<object>>
    {
        #region ** options

        /// <summary>
        /// Gets or sets the initial zoom level for the map control.
        /// </summary>
        public float Zoom
        {
            // Sets only the starting zoom. The user can change the zoom afterwards.
            get { return TObject.Zoom; }
            set { TObject.Zoom = value; }
        }

        /// <summary>
		/// Gets or sets the center location for the map control.
        /// </summary>
        public DataPoint Center
        {
            // A DataPoint gives the starting map center.
            get { return TObject.Center; }
            set { TObject.Center = value; }
        }
        #endregion
    }
}
