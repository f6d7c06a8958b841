using System;
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines methods that extend the <see cref="FlexGridBuilder{T}"/> class.
    /// </summary>
    public static class SelectorExtension
    {
        /// <summary>
        /// Adds the selector column extender.
        /// </summary>
        /// <typeparam name="T">Type of the FlexGrid items.</typeparam>
        /// <param name="gridBuilder">The grid builder.</param>
        /// <param name="selectorBuilder">The <see cref="SelectorBuilder<T>"/> component used to configure the extender instance.</param>
        /// <returns>The grid builder.</returns>
        public static FlexGridBuilder<T> Selector<T>(this FlexGridBuilder<T> gridBuilder, Action<SelectorBuilder<T>> selectorBuilder)
        {
            // The callback configures the selector before it joins grid.Extenders, so an exception
            // in the callback leaves the grid without this extender.
            var grid = gridBuilder.Object;
            var selector = new Selector<T>(grid);
            var builder = new SelectorBuilder<T>(selector);
            selectorBuilder(builder);
            grid.Extenders.Add(selector);
            return gridBuilder;
        }

        /// <summary>
        /// Adds the selector column extender.
        /// </summary>
        /// <typeparam name="T">Type of the FlexGrid items.</typeparam>
        /// <param name="gridBuilder">The grid builder.</param>
        /// <returns>The grid builder.</returns>
        public static FlexGridBuilder<T> Selector<T>(this FlexGridBuilder<T> gridBuilder)
        {
            // No configuration step here. Repeated calls add one more selector each time, and
            // nothing in this method looks for an existing one.
            var grid = gridBuilder.Object;
            var selector = new Selector<T>(grid);
            grid.Extenders.Add(selector);
            return gridBuilder;
        }
        
        /// <summary>
        /// Adds the selector column extender to the grid configured for non-generic type items - using the 'object' type.
        /// </summary>
        public static FlexGridBuilder<object> Selector(this FlexGridBuilder<object> gridBuilder)
        {
            // Shortcut for object-typed grids, so callers need no type argument; it forwards to
            // the generic overload.
            return gridBuilder.Selector<object>();
        }

        /// <summary>
        /// Adds the selector column extender to the grid configured for non-generic type items - using the 'object' type.
        /// </summary>
        public static FlexGridBuilder<object> Selector(this FlexGridBuilder<object> gridBuilder, Action<SelectorBuilder<object>> selectorBuilder)
        {
            // Forwards to the generic overload, so the callback still runs before the selector is
            // registered.
            return gridBuilder.Selector<object>(selectorBuilder);
        }
    }
}
