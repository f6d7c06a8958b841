using System;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides extension methods for <see cref="BooleanChecker&lt;T&gt;"/>.
    /// </summary>
    public static class BooleanCheckerExtension
    {
        #region Grid within type parameter
        /// <summary>
        /// Configures the <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;.Selector"/> property
        /// that gets the extender used to de-select rows that users check or un-check using a check-box cell.
        /// </summary>
        /// <typeparam name="T">The type of the model object.</typeparam>
        /// <param name="gridBuilder">The <see cref="C1.Web.Mvc.Fluent.FlexGridBuilder" /> to be configured.</param>
        /// <param name="booleanCheckerBuilder">The builder of <see cref="FlexGridBuilder&lt;T&gt;.BooleanChecker"/>.</param>
        /// <returns>The current builder.</returns>
        public static FlexGridBuilder<T> BooleanChecker<T>(this FlexGridBuilder<T> gridBuilder,
                                                     Action<BooleanCheckerBuilder<T>> booleanCheckerBuilder)
        {
            // The checker is bound to the grid, configured, and only then added. Each call adds
            // another extender, and nothing removes an earlier one.
            var obj = gridBuilder.Object;
            var ext = new BooleanChecker<T>(obj);
            booleanCheckerBuilder(new BooleanCheckerBuilder<T>(ext));
            obj.Extenders.Add(ext);
            return gridBuilder;
        }

        /// <summary>
        /// Configures the <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;.Selector"/> property
        /// that gets the extender used to de-select rows that users check or un-check using a check-box cell.
        /// </summary>
        /// <typeparam name="T">The type of the model object.</typeparam>
        /// <param name="gridBuilder">The <see cref="C1.Web.Mvc.Fluent.FlexGridBuilder" /> to be configured.</param>
        /// <returns>The current builder.</returns>
        public static FlexGridBuilder<T> BooleanChecker<T>(this FlexGridBuilder<T> gridBuilder)
        {
            // With no build action, the checker is added with its default settings.
            var obj = gridBuilder.Object;
            var ext = new BooleanChecker<T>(obj);
            obj.Extenders.Add(ext);
            return gridBuilder;
        }
        #endregion

        #region With No Type Parameter
        /// <summary>
        /// Configures the <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;.Selector"/> property
        /// that gets the extender used to de-select rows that users check or un-check using a check-box cell.
        /// </summary>
        /// <param name="gridBuilder">The <see cref="C1.Web.Mvc.Fluent.FlexGridBuilder" /> to be configured.</param>
        /// <returns>The current builder.</returns>
        public static FlexGridBuilder<object> BooleanChecker(this FlexGridBuilder<object> gridBuilder)
        {
            // For FlexGridBuilder<object>, C# picks this non-generic overload over
            // BooleanChecker<T>. The result is the same BooleanChecker<object>.
            var obj = gridBuilder.Object;
            var ext = new BooleanChecker<object>(obj);
            obj.Extenders.Add(ext);
            return gridBuilder;
        }

        /// <summary>
        /// Configures the <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;.Selector"/> property
        /// that gets the extender used to de-select rows that users check or un-check using a check-box cell.
        /// </summary>
        /// <param name="gridBuilder">The <see cref="C1.Web.Mvc.Fluent.FlexGridBuilder" /> to be configured.</param>
        /// <param name="booleanCheckerBuilder">The builder of <see cref="FlexGridBuilder&lt;T&gt;.BooleanChecker"/>.</param>
        /// <returns>The current builder.</returns>
        public static FlexGridBuilder<object> BooleanChecker(this FlexGridBuilder<object> gridBuilder,
                                                             Action<BooleanCheckerBuilder<object>> booleanCheckerBuilder)
        {
            // Same order as the generic overload: configure first, then add to Extenders.
            var obj = gridBuilder.Object;
            var ext = new BooleanChecker<object>(obj);
            booleanCheckerBuilder(new BooleanCheckerBuilder<object>(ext));
            obj.Extenders.Add(ext);
            return gridBuilder;
        }
        #endregion

    }
}
