using System;
using System.ComponentModel;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;

namespace C1.Web.Mvc
{
    ///<summary>
    /// Base class for Galdazo controls.
    ///</summary>
    [Scripts(typeof(Input))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use ScriptsBuilder instead.")]
    public abstract class GaldaZo
    {
        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected GaldaZo()
        {
        }
    }
}
