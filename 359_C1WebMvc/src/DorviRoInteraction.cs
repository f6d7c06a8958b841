using System;
using System.ComponentModel;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;

namespace C1.Web.Mvc
{
    ///<summary>
    /// Creates bindings between multiple elements based on a common 
    /// JS event handling mechanism and provides pre-defined 'actions'
    /// which can be bound to these supported events.
    ///</summary>
    [Scripts(typeof(ChartInteraction))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use ScriptsBuilder instead.")]
    public abstract class DorviRoInteraction
    {
        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected DorviRoInteraction()
        {
        }
    }
}
