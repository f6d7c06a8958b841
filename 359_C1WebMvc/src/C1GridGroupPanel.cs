using System;
using System.ComponentModel;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.GridExDefinitions;

namespace C1.Web.Mvc
{
    ///<summary>
    /// Defines how Grid data can be grouped by the user of the application.
    ///</summary>
    [Scripts(typeof(GroupPanel))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use ScriptsBuilder instead.")]
    public abstract class C1GridGroupPanel
    {
        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected C1GridGroupPanel()
        {
        }
    }
}
