using System;
using System.ComponentModel;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Base class of the C1 MVC controls which implement <see cref="IC1CollectionView" />.
    /// </summary>
    [Scripts(typeof(Definitions.CollectionView))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use ScriptsBuilder instead.")]
    public abstract class C1CollectionView
    {
        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected C1CollectionView()
        {
        }
    }
}
