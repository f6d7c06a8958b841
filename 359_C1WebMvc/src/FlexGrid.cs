using Microsoft.AspNetCore.Mvc.Rendering;
using C1.Web.Mvc.WebResources;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides support for FlexGrid.
    /// </summary>
    [Scripts(typeof(Definitions.Grid))]
    public class FlexGrid<T> : FlexGridBase<T>
    {

        /// <summary>
        /// The client module prefix used for this control's scripts.
        /// </summary>
        internal override string ClientSubModule
        {
            get
            {
                return "grid.";
            }
        }

        /// <summary>
        /// Turns on unobtrusive validation attributes for this grid, which makes
        /// ValidationAttributesMap build from model metadata.
        /// </summary>
        internal override bool SupportsUnobtrusiveValidation
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Initializes a new instance of the FlexGrid class.
        /// </summary>
		/// <param name="helper">
        /// An HtmlHelper instance used while rendering the control.
        /// </param>
        /// <param name="selector">
        /// The selector used to individualize the HTML tag when rendering the control.
        /// </param>
        public FlexGrid(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Calls this class's own empty private Initialize. The base defaults have already been
            // applied by the base constructor.
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
