using System;
using System.ComponentModel;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;
using static C1.Web.Mvc.WebResources.ChartExDefinitions;

namespace C1.Web.Mvc
{
    ///<summary>
    /// Base class of the C1 MVC controls which implement chart controls.
    ///</summary>
    [Scripts(typeof(Definitions.Chart), typeof(LineMarker), typeof(ChartInteraction))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use ScriptsBuilder instead.")]
    public abstract class DorviRo
    {
        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected DorviRo()
        {
        }
    }
}
