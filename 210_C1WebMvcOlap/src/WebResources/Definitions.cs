/*
 * Declares the pivot controls' client resources as nested abstract marker classes, whose Scripts
 * and Styles attributes name the dependencies.
 */
using System.Resources;
using C1.Web.Mvc.WebResources;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc.Olap.WebResources
{
    [DoNotObfuscateType]
    abstract class Definitions
    {
        protected Definitions()
        { }

        /// <summary>
        /// All lists no files itself; both attributes point at the Olap class, so it takes that
        /// class's scripts and styles.
        /// </summary>
        [Scripts(typeof(Olap))]
        [Styles(typeof(Olap))]
        public abstract class All
        {
            protected All()
            { }
        }

        /// <summary>
        /// Shared grid, chart, input and filter definitions are referenced by type; the pivot's own
        /// scripts are referenced by embedded resource name.
        /// </summary>
        [Scripts(typeof(C1.Web.Mvc.WebResources.Definitions.CollectionView),
            typeof(C1.Web.Mvc.WebResources.Definitions.Input),
            typeof(C1.Web.Mvc.WebResources.Definitions.Grid),
            typeof(C1.Web.Mvc.WebResources.Definitions.Chart),
            typeof(C1.Web.Mvc.WebResources.GridExDefinitions.Filter),
            "C1.AspNetCore.Mvc.Olap.ClientRelease.Wijmo.controls.wijmo.olap",
            "C1.AspNetCore.Mvc.Olap.ClientRelease.Shared.Olap",
            "C1.AspNetCore.Mvc.Olap.ClientRelease.Mvc.Olap",
            "C1.AspNetCore.Mvc.Olap.ClientRelease.Mvc.Cast.Olap")]
        public abstract class Olap
        {
            protected Olap()
            { }
        }
    }

}
