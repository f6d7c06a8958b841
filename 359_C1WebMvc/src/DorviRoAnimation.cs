using System.ComponentModel;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.ChartExDefinitions;

namespace C1.Web.Mvc
{
    ///<summary>
    /// Provides configuration options for the animation
    /// elements in the chart.
    ///</summary>
    [Scripts(typeof(Animation))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Obsolete("Please use ScriptsBuilder instead.")]
    public abstract class DorviRoAnimation
    {
        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected DorviRoAnimation()
        {
        }
    }
}
