using System;
using System.ComponentModel;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;
using static C1.Web.Mvc.WebResources.GridExDefinitions;

namespace C1.Web.Mvc
{
    ///<summary>
    /// Represents a FlexGrid filter which enables filtering on a data column.
    ///</summary>
    [Scripts(typeof(Filter))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use ScriptsBuilder instead.")]
    public abstract class C1GridFilter
    {
        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected C1GridFilter()
        {
        }
    }
}
