using C1.Web.Mvc.WebResources;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc.MultiRow.WebResources
{
    /// <summary>
    /// Defines and groups all web resources (wijmo css, js, other js...) to certain structure based on logical and/or dependency requirements. 
    /// </summary>
    [DoNotObfuscateType]
    internal abstract class Definitions
    {
        /// <summary>
        /// Defines a class contains all web resources.
        /// </summary>
        [Scripts(typeof(MultiRow))]
        [Styles(typeof(MultiRow))]
        public abstract class All
        {
        }
                
        /// <summary>
        /// Defines a class contains all related web resources for <see cref="MultiRow{T}"/> control.
        /// </summary>
        /// <example>
        /// <code language="all">
        /// <c1-scripts>
        ///		<c1-basic-scripts style="Owners"/>
        ///		<c1-multi-row-scripts style="Owners"/>
        /// </c1-scripts>
        /// </code>
        /// </example>
        [Scripts("C1.AspNetCore.Mvc.MultiRow.ClientRelease.Wijmo.controls.wijmo.grid.multirow",
            "C1.AspNetCore.Mvc.MultiRow.ClientRelease.Shared.Grid.MultiRow",
            "C1.AspNetCore.Mvc.MultiRow.ClientRelease.Mvc.Grid.MultiRow",
            "C1.AspNetCore.Mvc.MultiRow.ClientRelease.Mvc.Cast.MultiRow")]
        public abstract class MultiRow : global::C1.Web.Mvc.WebResources.Definitions.Grid
        {
        }
    }
}
