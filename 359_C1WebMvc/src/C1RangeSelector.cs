using System;
using System.ComponentModel;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Class facilitates chart type based selections.
    /// </summary>
    [Scripts(typeof(ChartInteraction))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use ScriptsBuilder instead.")]
    public abstract class C1RangeSelector
    {
        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected C1RangeSelector()
        {
        }
    }
}
