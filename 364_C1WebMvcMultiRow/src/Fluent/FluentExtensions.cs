using System.Collections.Generic;
using C1.Web.Mvc.Fluent;
using C1.Web.Mvc.Grid;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc.MultiRow.Fluent
{
    public static class ControlBuilderFactoryExtension
    {
        /// <summary>
        /// Defines a MultiRowBuilder to configure <see cref="MultiRow{T}"/> object.
        /// </summary>
        /// <param name="controlBuilderFactory">
        /// The component factory object.
        /// </param>
        /// <param name="selector">
        /// A selector to locate the <see cref="MultiRow{T}"/> control html element.
        /// </param>
        /// <returns>
        /// A <see cref="MultiRowBuilder{T}"/> object.
        /// </returns>
        public static MultiRowBuilder<T> MultiRow<T>(this ControlBuilderFactory controlBuilderFactory, string selector = null)
        {
            // The factory's helper is handed to the grid so that groups and cells made later share
            // it.
            var multiRow = new MultiRow<T>(controlBuilderFactory._helper, selector);
			return new MultiRowBuilder<T>(multiRow);
        }
    }

    /// <summary>
    /// Lets a scripts builder include the MultiRow client resources.
    /// </summary>
    public static class ScriptsBuilderExtension
    {
        /// <summary>
        /// Add related extenders scripts using <see cref="MultiRow{T}"/>.
        /// </summary>
        /// <param name="scriptsBuilder">
        /// The Scripts builder object.
        /// </param>
        /// <returns>
        /// The Scripts builder object.
        /// </returns>
        public static ScriptsBuilder MultiRow(this ScriptsBuilder scriptsBuilder)
        {
            // Adds to the list rather than replacing it; calling this twice adds the owner types
            // twice.
            scriptsBuilder.OwnerTypes.AddRange(MultiRowWebResourcesHelper.AllScriptOwnerTypes.Value);
            return scriptsBuilder;
        }
    }
}
