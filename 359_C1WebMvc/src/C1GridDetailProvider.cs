using System;
using System.ComponentModel;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.GridExDefinitions;

namespace C1.Web.Mvc
{
    ///<summary>
    /// Enables "hierarchical rows" feature, providing a way to display additional data 
    /// for each row of a grid.
    ///</summary>
    [Scripts(typeof(Detail))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use ScriptsBuilder instead.")]
    public abstract class C1GridDetailProvider
    {
        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected C1GridDetailProvider()
        {
        }
    }
}
