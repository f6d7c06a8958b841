using System.ComponentModel;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.ChartExDefinitions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides configuration options for mouse over detection over a
    /// line along with visual tooltip (callout) for inspecting the
    /// value at which point the mouse intersected line, will be
    /// shown when mouse over the detection area. 
    /// </summary>
    [Scripts(typeof(LineMarker))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Obsolete("Please use ScriptsBuilder instead.")]
    public abstract class C1LineMarker
    {
        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected C1LineMarker()
        {
        }
    }
}
