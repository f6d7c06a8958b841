using System;
using System.ComponentModel;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;
using static C1.Web.Mvc.WebResources.GridExDefinitions;

namespace C1.Web.Mvc
{
    ///<summary>
    /// Base class of the C1 MVC controls which implement grid controls.
    ///</summary>
    [Scripts(typeof(Definitions.Grid), typeof(Detail))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use ScriptsBuilder instead.")]
    public abstract class C1Grid
    {
        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected C1Grid()
        {
        }
    }
}
