using C1.Web.Mvc.WebResources;
using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides extension methods for <see cref="FlexGridFilter&lt;T&gt;"/>.
    /// </summary>
    public static class FlexGridFilterExtension
    {

        /// <summary>
        /// Configures the <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;.Filter"/> property
        /// that gets the extender used to provide filtering.
        /// </summary>
        /// <typeparam name="T">The type of the model object.</typeparam>
        /// <param name="gridBuilder">The <see cref="C1.Web.Mvc.Fluent.FlexGridBuilder"/>to be configured.</param>
        /// <param name="gridFilterBuilder">The builder of <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;.Filter"/>.</param>
        /// <returns>The current builder.</returns>
        public static FlexGridBuilder<T> Filterable<T>(this FlexGridBuilder<T> gridBuilder, Action<FlexGridFilterBuilder<T>> gridFilterBuilder)
        {
            // The filter is bound to the grid, configured by the action, and only then added. An
            // action that throws leaves the grid unchanged.
            var obj = gridBuilder.Object;
            var ext = new FlexGridFilter<T>(obj);
            gridFilterBuilder(new FlexGridFilterBuilder<T>(ext));
            // Each call adds a new filter extender, so calling Filterable twice puts two filters
            // on the grid.
            obj.Extenders.Add(ext);
            return gridBuilder;
        }

        /// <summary>
        /// Configures the <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;.Filter"/> property
        /// that gets the extender used to provide filtering.
        /// </summary>
        /// <typeparam name="T">The type of the model object.</typeparam>
        /// <param name="gridBuilder">The <see cref="C1.Web.Mvc.Fluent.FlexGridBuilder" /> to be configured.</param>
        /// <returns>The current builder.</returns>
        public static FlexGridBuilder<T> Filterable<T>(this FlexGridBuilder<T> gridBuilder)
        {
            // With no build action, the filter is added with its default settings.
            var obj = gridBuilder.Object;
            var ext = new FlexGridFilter<T>(obj);
            obj.Extenders.Add(ext);
            return gridBuilder;
        }

        /// <summary>
        /// Configures the <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;.Filter"/> property
        /// that gets the extender used to provide filtering.
        /// </summary>
        /// <param name="gridBuilder">The <see cref="C1.Web.Mvc.Fluent.FlexGridBuilder" /> to be configured.</param>
        /// <returns>The current builder.</returns>
        public static FlexGridBuilder<object> Filterable(this FlexGridBuilder<object> gridBuilder)
        {
            // For FlexGridBuilder<object>, C# prefers this non-generic overload over Filterable<T>
            // when both apply. The result is the same FlexGridFilter<object>.
            var obj = gridBuilder.Object;
            var ext = new FlexGridFilter<object>(obj);
            obj.Extenders.Add(ext);
            return gridBuilder;
        }

        /// <summary>
        /// Configures the <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;.Filter"/> property
        /// that gets the extender used to provide filtering.
        /// </summary>
        /// <param name="gridBuilder">The <see cref="FlexGridBuilder" /> to be configured.</param>
        /// <param name="gridFilterBuilder">The builder of <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;.Filter"/>.</param>
        /// <returns>The current builder.</returns>
        public static FlexGridBuilder<object> Filterable(this FlexGridBuilder<object> gridBuilder, 
            Action<FlexGridFilterBuilder<object>> gridFilterBuilder)
        {
            // Follows the same order as the generic overload: configure first, then add.
            var obj = gridBuilder.Object;
            var ext = new FlexGridFilter<object>(obj);
            gridFilterBuilder(new FlexGridFilterBuilder<object>(ext));
            obj.Extenders.Add(ext);
            return gridBuilder;
        }
    }
}
