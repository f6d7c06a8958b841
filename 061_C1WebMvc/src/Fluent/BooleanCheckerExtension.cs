using System;
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines methods that extend the <see cref="FlexGridBuilder{T}"/> class.
    /// </summary>
    public static class BooleanCheckerExtension
    {
        /// <summary>
        /// Adds the Boolean Checker extender.
        /// </summary>
        /// <typeparam name="T">Type of the FlexGrid items.</typeparam>
        /// <param name="gridBuilder">The grid builder.</param>
        /// <param name="booleanCheckerBuilder">The Boolean Checker builder</param>
        /// <returns>The grid builder.</returns>
        public static FlexGridBuilder<T> BooleanChecker<T>(this FlexGridBuilder<T> gridBuilder, Action<BooleanCheckerBuilder<T>> booleanCheckerBuilder)
        {
            // The callback runs before the extender is added to grid.Extenders, so if the callback
            // throws, the grid never holds a half-configured checker.
            var grid = gridBuilder.Object;
            var selector = new BooleanChecker<T>(grid);
            var builder = new BooleanCheckerBuilder<T>(selector);
            booleanCheckerBuilder(builder);
            grid.Extenders.Add(selector);
            return gridBuilder;
        }

        /// <summary>
        /// Adds the Boolean Checker extender without additional props.
        /// </summary>
        /// <typeparam name="T">Type of the FlexGrid items.</typeparam>
        /// <param name="gridBuilder">The grid builder.</param>
        /// <returns>The grid builder.</returns>
        public static FlexGridBuilder<T> BooleanChecker<T>(this FlexGridBuilder<T> gridBuilder)
        {
            // Same as the overload above but without a configuration step. Each call adds another
            // extender, and nothing here checks whether one is already present.
            var grid = gridBuilder.Object;
            var selector = new BooleanChecker<T>(grid);
            grid.Extenders.Add(selector);
            return gridBuilder;
        }

        /// <summary>
        /// Adds the Boolean Checker extender without additional props tot the grid configured for non-generic type items - using the 'object' type.
        /// </summary>
        public static FlexGridBuilder<object> BooleanChecker(this FlexGridBuilder<object> gridBuilder)
        {
            // Lets grids typed as object skip the explicit type argument; it forwards to the
            // generic overload unchanged.
            return gridBuilder.BooleanChecker<object>();
        }

        /// <summary>
        /// Adds the Boolean Checker extender tot the grid configured for non-generic type items - using the 'object' type.
        /// </summary>
        public static FlexGridBuilder<object> BooleanChecker(this FlexGridBuilder<object> gridBuilder, Action<BooleanCheckerBuilder<object>> booleanCheckerBuilder)
        {
            // Forwards the callback to the generic overload, so ordering and failure behave
            // exactly as they do there.
            return gridBuilder.BooleanChecker<object>(booleanCheckerBuilder);
        }
    }
}
