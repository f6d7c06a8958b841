using System.Web.Mvc;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Fluent;
using C1.Web.Mvc.Localization;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a basic FlexGrid control.
    /// </summary>
    [WebResources.Scripts(typeof(WebResources.Definitions.Grid))]
    public class FlexGrid<T> : FlexGridBase<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGrid{T}"/> class.
        /// </summary>
        /// <param name="helper">The helper.</param>
        /// <param name="selector">jQuery selector for identifying the Wijmo widget.</param>
        public FlexGrid(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            // Initialize has no body, so all grid defaults come from FlexGridBase.
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Module path prefix for the client grid. The trailing dot separates it from the type name
        /// that is appended.
        /// </summary>
        internal override string ClientSubModule => "grid.";
        /// <summary>
        /// Opts this grid into unobtrusive validation, so validation attributes on bound fields can
        /// reach the client grid.
        /// </summary>
        internal override bool SupportsUnobtrusiveValidation => true;
    }
}
