using System;
using System.ComponentModel;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Base class of the C1 MVC controls which implement gauge controls.
    /// </summary>
    [Scripts(typeof(Gauge))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use ScriptsBuilder instead.")]
    public abstract class C1Gauge
    {
        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected C1Gauge()
        {
        }
    }
}
