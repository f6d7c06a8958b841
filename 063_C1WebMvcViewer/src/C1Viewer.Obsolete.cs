using C1.Web.Mvc.WebResources;
using C1.Web.Mvc.Viewer.WebResources;
using System;
using System.ComponentModel;

namespace C1.Web.Mvc.Viewer
{
    /// <summary>
    /// Represents the base class for all C1 Widget components.
    /// </summary>
    [Scripts(typeof(C1.Web.Mvc.Viewer.WebResources.Definitions.Viewer))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use ScriptsBuilder instead.")]
    public abstract class C1Viewer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1Viewer"/> class.
        /// </summary>
        protected C1Viewer() 
        {

        }

    }
}
